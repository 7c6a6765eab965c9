/*
 * Records the product and components named in the query string into an Installations table over
 * ODBC, echoing HTML feedback. Page_Load reads the parameters and first calls
 * RemoveProductFromMachine to clear existing rows for the first product on the first machine. It
 * then either returns early when an "un" parameter is present, or inserts one row per component.
 * Each method opens and disposes its own connection.
 */
using System;
using System.Data.Odbc;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class RegisterInstallation : System.Web.UI.Page
{
    /// <summary>
    /// This page is designed to handle messages sent from HIE and HEMS clients running in standlone mode.
    /// the URL looks something like:
    /// RegisterInstallation.aspx?mi={machineid}&ui={userid}&pi={productid}&pv={product version}&ci={componentid}&cv={componentversion}
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        string strSQL;
        string[] sqlValues;

        System.Collections.Specialized.NameValueCollection nvcParams = Request.QueryString;

        // With no query-string keys at all, only usage text is written and the database is never
        // touched.
        if (!nvcParams.HasKeys() )
        {
            Response.Write("Use this page to test registering a product installation <br/>");
            Response.Write("A typical URL looks like: <br/>");
            Response.Write("<br/><br/>");
            Response.Write("http://eventhost.example/EventServer/RegisterInstallation.aspx?mi={machineid}&ui={123}&pi=Exceed 2006&pv=11.0.0.0&ci=HostExplorer&ci=Sample FTP&ci=Connectivity Secure Shell&cv=11.0.0.1&cv=11.0.0.1&cv=11.0.0.1");
            return;
        }

        // The raw query string is HTML-encoded before echoing, so parameter values cannot inject
        // markup into the response.
        Response.Write("parameters passed <br/>" + HttpUtility.HtmlEncode(Request.QueryString.ToString()));
        Response.Write("<br/><br/>");

        // GetValues returns every value of a repeated key, so ci=A&ci=B gives {"A","B"}. It
        // returns null when the key is absent. Only element 0 is used for mi, ui, pi and pv.
        string[] strMachineID = nvcParams.GetValues("mi");
        string[] strUserID = nvcParams.GetValues("ui");
        string[] strProduct = nvcParams.GetValues("pi");
        string[] strProductVersion = nvcParams.GetValues("pv");
        string[] strComponent = nvcParams.GetValues("ci");
        string[] strComponentVersion = nvcParams.GetValues("cv");
        string[] strUninstall = nvcParams.GetValues("un");


        // A single timestamp is taken so that every component row from one request gets the same
        // InstallationTime.
        DateTime tNow = System.DateTime.Now;
        
        // The connection is created here but opened only after the uninstall check, so the
        // uninstall path never opens it.
        OdbcConnection DBConnection = new OdbcConnection(ESDBConnection.DBConnectionString);

        // Before logging any installations, remove any old versions of the product for this machine
        RemoveProductFromMachine(strProduct[0], strMachineID[0]);


        // Any "un" value marks an uninstall. Because the product's rows were already deleted
        // above, it only writes a confirmation and returns.
        if (strUninstall != null)
        {
            if (strUninstall.Length > 0)
            {
                Response.Write("Logged product uninstallation of " + HttpUtility.HtmlEncode(strProduct[0]));
                Response.Write("<br/>");
                Response.Write("For user " + HttpUtility.HtmlEncode(strUserID[0]));
                Response.Write("<br>HEMS:RESULT:OK<br/>");
                return;
            }
        }

        DBConnection.Open();
        try
        {
            // Versions are paired with components by position, so ci=A&ci=B&cv=1&cv=2 logs A at
            // version 1 and B at version 2.
            for (int i = 0; i < strComponent.GetLength(0); i++)
            {          
                Response.Write("<br/>");

                if (strUninstall == null || strUninstall.Length == 0)
                {
                    strSQL = "INSERT INTO Installations (MachineID, UserID, ProductID, ProductVersion, ComponentID, ComponentVersion, InstallationTime) VALUES (?, ?, ?, ?, ?, ?, ?)";
                    // The array order must match the order of the ? placeholders, because ODBC
                    // binds parameters by position.
                    sqlValues = new string[] { strMachineID[0], strUserID[0], strProduct[0], strProductVersion[0], strComponent[i], strComponentVersion[i], ESDBConnection.TimeAsString(tNow) };
                }
                else
                {
                    strSQL = "DELETE FROM Installations WHERE componentid = ? and userid = ? AND machineid = ?";
                    sqlValues = new string[] { strComponent[i], strUserID[0], strMachineID[0] };
                }

                OdbcCommand command = new OdbcCommand();
                command.CommandText = strSQL;
                command.Connection = DBConnection;
                foreach (string value in sqlValues)
                {
                    // The "?" name is not used for matching; each value binds to the next
                    // placeholder in sequence.
                    command.Parameters.AddWithValue("?", value);
                }
                command.ExecuteNonQuery(); // Return value is the number of rows affected


                // Each command is disposed per iteration, while the one connection stays open for
                // the whole loop until the finally block.
                command.Dispose();

                Response.Write("&nbsp;&nbsp;&nbsp;&nbsp;Logged component installation of " + HttpUtility.HtmlEncode(strComponent[i]) + "(Version:" + HttpUtility.HtmlEncode(strComponentVersion[i]) + ")");
                Response.Write("<br>HEMS:RESULT:OK<br/>");
            }
        }
        finally
        {
            DBConnection.Dispose();
        }
    }
    
    /// <summary>
    /// Convenience function to remove all entries in Installations table of a given product for a given machine.
    /// </summary>
    /// <param name="strProduct">Product ID</param>
    /// <param name="strMachine">Machine ID</param>
    protected void RemoveProductFromMachine(string strProduct, string strMachine)
    {
        // This uses its own connection, so the delete completes before Page_Load opens its
        // connection for the inserts.
        OdbcConnection DBConnection = new OdbcConnection(ESDBConnection.DBConnectionString);

        string strSQL = "DELETE FROM Installations WHERE productid = ? AND machineid = ?";

        OdbcCommand command = new OdbcCommand();
        DBConnection.Open();
        try
        {
            command.CommandText = strSQL;
            command.Connection = DBConnection;
            command.Parameters.AddWithValue("?", strProduct);
            command.Parameters.AddWithValue("?", strMachine);
            // Matching only product and machine removes rows for every user and version, so a new
            // registration replaces the earlier component list.
            command.ExecuteNonQuery(); // Return value is the number of rows affected
        }
        finally
        {
            command.Dispose();
            DBConnection.Dispose();
        }
    }
}
