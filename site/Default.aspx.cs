/*
 * Fills two page labels from the sessionstate table on each page load: the number of sessions in
 * state 2, and the number of distinct user and machine pairs among those sessions that have joined
 * events. A nonzero count becomes a link to the detail page, and zero is plain text. One
 * connection and one command run both queries in turn.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Odbc;

public partial class _Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        UpdateCurrentlyConnectedSessions();
    }

    protected void UpdateCurrentlyConnectedSessions()
    {
        OdbcConnection conn = new OdbcConnection(ESDBConnection.DBConnectionString);
        OdbcCommand cmd = new OdbcCommand();
        OdbcDataReader reader = null;

        try
        {
            string sqlStmt = "SELECT COUNT(Sessionid) FROM sessionstate WHERE (State = 2)";

            conn.Open();

            cmd = new OdbcCommand(sqlStmt, conn);
            reader = cmd.ExecuteReader();

            // A count of zero is shown as plain text with no link to the detail page. Read() moves
            // onto the count row before its column is read.
            if (reader.Read() && reader[0].ToString() != "0")
            {
                labelCurrentlyRunningSessions.Text = "<a href=\"ViewCurrentlyConnected.aspx#sessions\">" + reader[0].ToString() + "</a>";
            }
            else
            {
                labelCurrentlyRunningSessions.Text = "0";
            }

            // The first reader is closed here before the same command runs its second query on
            // this connection.
            reader.Close();

            // The grouping gives one row per user and machine pair, and only the rows are counted,
            // so the count column goes unused. For example, three sessions from one pair and one
            // from another give 2.
            cmd.CommandText = "SELECT userid,machineid, count(*) FROM sessionstate INNER JOIN events ON sessionstate.sessionid = events.eventparam1 WHERE (state = 2) GROUP BY userid,machineid";
            reader = cmd.ExecuteReader();

            int concurrentUsers = 0;

            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    concurrentUsers++;
                }
            }

            if (concurrentUsers > 0)
            {
                labelConcurrentUsers.Text = "<a href=\"ViewCurrentlyConnected.aspx\">" + concurrentUsers.ToString() + "</a>";
            }
            else
            {
                labelConcurrentUsers.Text = "0";
            }
        }
        finally
        {
            // These steps also run when an exception stops the try block before its own Close.
            if (reader != null)
                reader.Close();

            if (conn != null)
                conn.Close();

            if (reader != null)
                reader.Dispose();
            conn.Dispose();
        }
    }
}
