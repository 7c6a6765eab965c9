/*
 * Counts, over ODBC, the distinct machine and product pairs recorded in the installations table
 * for one product id. It returns that count as the text of an HTML link to
 * ViewInstallationList.aspx, with the id carried in the query string.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ViewInstallations : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// productId is turned into text with ToString, so a null argument throws before any connection
    /// is opened.
    /// </summary>
    protected String GetProductInstallCount(object productId)
    {
	

        String strProductId = productId.ToString();
        System.Data.Odbc.OdbcConnection Conn = new System.Data.Odbc.OdbcConnection(ESDBConnection.DBConnectionString);
        System.Data.Odbc.OdbcCommand Cmd = new System.Data.Odbc.OdbcCommand();
        System.Data.Odbc.OdbcDataReader DBRow = null;

        int IntCount=0;

        try
        {

            // ODBC placeholders are positional, so the parameter added below is bound by order,
            // not by its name.
            String strCommandText = "SELECT distinct machineid,productid FROM installations WHERE (productid = ?)";

            //Open the connection.
            Conn.Open();
            Cmd = new System.Data.Odbc.OdbcCommand(strCommandText, Conn);
            Cmd.Parameters.AddWithValue("@productid", strProductId);

            //Perform an ExecuteReader and retrieve the recordset in DataReader named DBRow.
            DBRow = Cmd.ExecuteReader();
            //If recordset has records ...
            if ((DBRow.HasRows))
            {
                //For each record in the recordset ...
                while (DBRow.Read())
                {

                    // Since productid is fixed, each row read is one distinct machine.
                    IntCount++;

                }
            }

            // Gets rid of system resources.
            DBRow.Close();
        }
        finally
        {
            // DBRow is still null if Open or ExecuteReader threw, hence the check.
            if (DBRow != null)
            {
                DBRow.Close();
            }
            if (Conn != null)
            {
                Conn.Close();
            }


            // Gets rid of system resources.
            if (DBRow != null)
            {
                DBRow.Dispose();
            }
            Conn.Dispose();
        }


        // These changes affect only the link's query value, not the lookup already run: " ab c "
        // becomes "ab_c".
        strProductId = strProductId.Trim();
        strProductId = strProductId.Replace(" ", "_");

        String TotalCount = "<a href=\"ViewInstallationList.aspx?pi=" + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(strProductId)) + "\">";

        TotalCount = TotalCount + Convert.ToString(IntCount) + "</a>";

        return TotalCount;
    }

}
