/*
 * Registers a user from query-string values. A request with no parameters gets usage text and
 * stops; otherwise the page echoes the HTML-encoded parameters and inserts the first ui, un and d
 * values as one users row over ODBC.
 */
using System;
using System.Data.Odbc;

public partial class RegisterUser : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string sql;
        System.Collections.Specialized.NameValueCollection nvcValues = Request.QueryString;

        OdbcConnection mysqlconn = new OdbcConnection(ESDBConnection.DBConnectionString);

        // HasKeys is false when no named keys are present, so a bare request never reaches the
        // insert.
        if (nvcValues.HasKeys() == false)
        {
            Response.Write("Use this page to test registering a product installation <br/>");
            Response.Write("A typical URL looks like: <br/>");
            Response.Write("<br/><br/>");

            Response.Write("http://server.example/EventServer/RegisterUser.aspx?ui=domain\\user&un=UserName&d=DomainName");
            return;
        }

        Response.Write("parameters passed <br/>" + Server.HtmlEncode(Request.QueryString.ToString()));
        Response.Write("<br/><br/>");

        // Only element 0 of each key is used, so ui=a&ui=b registers a.
        string[] strUserIDValues = nvcValues.GetValues("ui");
        string[] strDomainValues = nvcValues.GetValues("d");
        string[] strUserNameValues = nvcValues.GetValues("un");

        Response.Write("Logged user registration of " + Server.HtmlEncode(strUserIDValues[0 ])
            + "(Domain:" + Server.HtmlEncode(strDomainValues[0]) + ")");
        Response.Write("<br/>");

        mysqlconn.Open();
        try
        {
            // ODBC binds ? placeholders by position: the AddWithValue names are ignored, and the
            // add order must match the column list.
            sql = "INSERT INTO users (UserID, Username, Domain) VALUES (";
            sql += "?,";
            sql += "?,";
            sql += "?";
            sql += ")";

            OdbcCommand dbcmd = new OdbcCommand();
            dbcmd.CommandText = sql;
            dbcmd.Connection = mysqlconn;
            dbcmd.Parameters.AddWithValue("@UserID", strUserIDValues[0]);
            dbcmd.Parameters.AddWithValue("@Username", strUserNameValues[0]);
            dbcmd.Parameters.AddWithValue("@Domain", strDomainValues[0]);

            //Execute command
            dbcmd.ExecuteNonQuery();
        }
        finally
        {
            // The finally block releases the connection even when the insert throws.
            mysqlconn.Close();
            mysqlconn.Dispose();
        }
    }
}
