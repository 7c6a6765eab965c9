/*
 * Runs two database cleanups from this page's form input. One button parses a minute count and
 * passes it to a routine that reads open session rows on one ODBC connection while closing stale
 * ones on a second. The other button deletes installation rows matching a typed machine name and
 * the selected product. Each worker shows a completion message or a generic error; a database
 * exception still propagates after the error label is set.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Data.OleDb;
using System.Data.Odbc;

public partial class Maintenance  : System.Web.UI.Page
{
    protected new DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }

    protected new HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }


    protected void Page_Load(object sender, EventArgs e)
    {
        // Clearing on every request, postbacks included, keeps a message from an earlier click
        // from reappearing with the next result.
        this.tlError.Text = "";
        this.tlResults.Text = "";
    }

    protected void btnCleanupConnected_Click(object sender, EventArgs e)
    {
        this.tlError.Text = "";
        this.tlResults.Text = "";

        if (tbMinutes.Text.Length == 0)
        {
            tlError.Text = "Please enter a valid number of minutes<br/>";
            return;
        }

        // -1 marks a failed parse, so a typed "-1" is also rejected. After either catch the else
        // branch below sets the same message again.
        int nElapsedMinutes = -1;
        try
        {
            nElapsedMinutes = Convert.ToInt32(tbMinutes.Text);
        }
        catch (FormatException)
        {
            tlError.Text = "Please enter a valid number of minutes<br/>";
        }
        catch (OverflowException)
        {
            tlError.Text = "Please enter a valid number of minutes<br/>";
        }

        if (nElapsedMinutes != -1)
        {
            UpdateCurrentlyConnectedSessions(nElapsedMinutes);
        }
        else
        {
            tlError.Text = "Please enter a valid number of minutes<br/>";
        }
    }

    protected void UpdateCurrentlyConnectedSessions(int nElapsedMinutes)
    {
        bool Succeeded = false;
        OdbcConnection Conn = new OdbcConnection(ESDBConnection.DBConnectionString);
        // A second connection is needed because the open reader keeps the first one busy while the
        // updates run.
        OdbcConnection Conn2 = new OdbcConnection(ESDBConnection.DBConnectionString);
        OdbcCommand Cmd = new OdbcCommand();

        OdbcDataReader myReader = null;
        try{
            string strSQL = "SELECT id,Sessionid,Connected FROM sessionstate WHERE (State < 3 OR Disconnected is null)";
            Conn.Open();
            Cmd = new OdbcCommand(strSQL, Conn);
            myReader = Cmd.ExecuteReader();        
            Conn2.Open();
            while (myReader.Read())
            {
                // Now is the fallback when Connected is NULL, so such rows are stamped
                // Disconnected at the current time plus the given minutes.
                System.DateTime connected = DateTime.Now;
                string Id = myReader["ID"].ToString(); 
                if (!myReader.IsDBNull(2))
                {
                    connected = Convert.ToDateTime(myReader["Connected"]);
                }
                // A row is stale when Connected plus the minutes is already past. With Connected
                // at 10:00 and 30 minutes, a run at 10:45 closes it (10:30 < 10:45) and records
                // 10:30 as Disconnected. A run at 10:20 leaves it open.
                if (myReader.IsDBNull(2) || (connected.AddMinutes(nElapsedMinutes) < DateTime.Now))
                {
                    string strSQL2 = "UPDATE SessionState SET Disconnected=";
                    strSQL2 += "?,";
                    strSQL2 += "State=3";
                    strSQL2 += " WHERE ID = ";
                    strSQL2 += "?";
                    
                    OdbcCommand Cmd2 = new OdbcCommand(strSQL2, Conn2);
                    // ODBC binds parameters by position, not name, so these two Add calls must
                    // stay in the same order as the ? marks.
                    Cmd2.Parameters.AddWithValue("Disconnected", ESDBConnection.TimeAsString(connected.AddMinutes(nElapsedMinutes)));
                    Cmd2.Parameters.AddWithValue("ID", Id);
                    Cmd2.ExecuteNonQuery();
                    Cmd2.Dispose();

                }
            }
            Succeeded = true;
        }
        finally
        {
            if (myReader != null)
            {
                myReader.Close();
            }
            if (Conn != null)
            {
                Conn.Close();
            }
            if (Conn2 != null)
            {
                Conn2.Close();
            }
            // The error text is set here because there is no catch block. The exception still
            // propagates after this finally block finishes.
            if (!Succeeded)
            {
                tlError.Text = "An error occurred while attempting to perform the maintenance requested.";
            }
            if (myReader != null)
            {
                myReader.Dispose();
            }
            Conn.Dispose();
            Conn2.Dispose();
        }
        if (Succeeded)
        {
            tlResults.Text = "Maintenance work complete.";
        }
    }

    protected void btnCleanupinstallation_Click(object sender, EventArgs e)
    {
        this.tlError2.Text = "";
        this.tlResults2.Text = "";

        if (tbMachine.Text.Length == 0)
        {
            tlError2.Text = "Please enter a valid machine name<br/>";
            return;
        }
        // Only the machine name is checked for emptiness. The product comes straight from the
        // dropdown's selected value.
        RemoveInstallation(tbMachine.Text, cbProduct.SelectedValue);
    }

    protected void RemoveInstallation(string strMachineId, string strProductId)
    {
        bool Succeeded = false;
        OdbcConnection Conn = new OdbcConnection(ESDBConnection.DBConnectionString);
        OdbcCommand Cmd = new OdbcCommand();

        try
        {
            string strSQL = "DELETE FROM INSTALLATIONS WHERE (ProductId = ? AND MachineId = ?)";

            Conn.Open();
            Cmd = new OdbcCommand(strSQL, Conn);
            Cmd.Parameters.AddWithValue("ProductId", strProductId ?? string.Empty);
            Cmd.Parameters.AddWithValue("MachineId", strMachineId ?? string.Empty);
            // A delete that matches no rows still counts as success and reports completion.
            Cmd.ExecuteNonQuery();
            Cmd.Dispose();
            Succeeded = true;
        }
        finally
        {
            if (Conn != null)
            {
                Conn.Close();
            }
            if (!Succeeded)
            {
                tlError2.Text = "An error occurred while attempting to perform the maintenance requested.";
            }
            Conn.Dispose();
        }
        if (Succeeded)
        {
            tlResults2.Text = "Maintenance work complete.";
        }
    }
    
}
