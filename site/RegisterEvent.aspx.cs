/*
 * Records component events sent as query-string values into an Events table and keeps a
 * SessionState table in step with them, then echoes the logged values back as HTML. Page_Load does
 * the work on each request: it reads eight keys, inserts one event row through positional ODBC
 * parameters, and then chooses a session insert or update from the event name and component, keyed
 * by the first event parameter. SyncUpSessionState rebuilds finished session rows from stored
 * "Start Session" events, and InsertTestData replaces every event with random rows. Each method
 * builds its own connection from ESDBConnection.DBConnectionString.
 */
using System;
using System.Configuration;

public partial class RegisterEvent : System.Web.UI.Page
{
    /// <summary>
    /// Syncs up the session state
    /// </summary>
    protected void SyncUpSessionState()
    {
        System.Data.Odbc.OdbcConnection DBConn = new System.Data.Odbc.OdbcConnection(ESDBConnection.DBConnectionString);
        System.Data.Odbc.OdbcCommand DBCommand = new System.Data.Odbc.OdbcCommand();
        System.Data.Odbc.OdbcDataReader DBReader = null;

        // Only events whose eventid is exactly 'Start Session' produce session rows.
        string sql = "SELECT * FROM events WHERE eventid = 'Start Session'";
        DBConn.Open();
        try
        {
            DBCommand = new System.Data.Odbc.OdbcCommand(sql, DBConn);
            DBReader = DBCommand.ExecuteReader();

            // A second connection carries the inserts, so they don't run on the connection the
            // open reader is still reading from. The select text given to this command here is
            // replaced on each loop pass before it runs.
            System.Data.Odbc.OdbcConnection UpdateDBConn = new System.Data.Odbc.OdbcConnection(ESDBConnection.DBConnectionString);
            System.Data.Odbc.OdbcCommand UpdateCommand = new System.Data.Odbc.OdbcCommand(sql, UpdateDBConn);
            UpdateDBConn.Open();
            try
            {
                DBCommand.Connection = DBConn;
                
                while (DBReader.Read())
                {
                    sql = "INSERT INTO SessionState (SessionID, Started, Connected, Disconnected, Ended, State) VALUES (";
                    sql = sql + "?,";

                    // Each row gets a fixed timeline from the event time. For example, an event at
                    // 10:00:00 gives Started 10:00:00, Connected 10:00:01, Disconnected 10:30:01
                    // and Ended 10:30:02.
                    DateTime dtStarted = System.Convert.ToDateTime(DBReader["EventTime"]);
                    // The times are pasted into the SQL as DateTime.ToString() text in the current
                    // culture, so the database must accept that format.
                    sql = sql + "'" + dtStarted + "',";

                    dtStarted = dtStarted.AddSeconds(1);
                    sql = sql + "'" + dtStarted + "',";

                    dtStarted = dtStarted.AddMinutes(30);
                    sql = sql + "'" + dtStarted + "',";

                    dtStarted = dtStarted.AddSeconds(1);
                    sql = sql + "'" + dtStarted + "',";

                    // The state is always 4, the same value Page_Load writes on "End Session".
                    sql = sql + "4)";

                    UpdateCommand.CommandText = sql;
                    // The command is reused for every row, so the old parameter must be dropped;
                    // otherwise parameters would pile up against the single positional "?".
                    UpdateCommand.Parameters.Clear();
                    // The session id comes from EventParam1, the same field Page_Load uses as
                    // SessionID.
                    UpdateCommand.Parameters.AddWithValue("@SessionID", System.Convert.ToString(DBReader["EventParam1"]));
                    UpdateCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                // The reader is closed before the outer finally closes the connection it reads
                // from.
                DBReader.Close();
                UpdateDBConn.Close();
                UpdateDBConn.Dispose();
            }
        }
        finally
        {
            DBConn.Close();
            DBConn.Dispose();
        }
    }
    /// <summary>
    /// Inserts some test data intot he DB.
    /// </summary>
    protected void InsertTestData()
    {
        string sql;

        System.Random r = new System.Random();

        // do a bunch of inserts with random data
        string[] aryComponentID = {"HostExplorer", "CSS", "HDW", "FTP"};
        string[] aryEventID = {"connect", "disconnect", "startsession", "endsession", "startproduct", "endproduct"};
        int i;

        System.Data.Odbc.OdbcConnection DBConn = new System.Data.Odbc.OdbcConnection(ESDBConnection.DBConnectionString);
        System.Data.Odbc.OdbcCommand DBCommand = new System.Data.Odbc.OdbcCommand();

        DBConn.Open();

        // Every existing row in events is deleted first, so after a full run the table holds only
        // the 100 rows inserted by the loop.
        sql = "delete from events";
        DBCommand.CommandText = sql;
        DBCommand.Connection = DBConn;
        DBCommand.ExecuteNonQuery();

        for(i=0;i<100;i++)
        {
            sql = "INSERT INTO Events (UserID, ComponentID, EventID, EventParam1, EventParam2, EventParam3, EventParam4, EventTime) VALUES (";
            sql = sql + "'Me',";
            // Random.Next excludes its upper bound, so passing Length makes every array entry
            // reachable.
            sql = sql + "'" + aryComponentID[r.Next(0, aryComponentID.Length)] + "',";
            sql = sql + "'" + aryEventID[r.Next(0, aryEventID.Length)] + "',";
            // The four parameters are random non-negative integers, stored as quoted text.
            sql = sql + "'" + r.Next() + "',";
            sql = sql + "'" + r.Next() + "',";
            sql = sql + "'" + r.Next() + "',";
            sql = sql + "'" + r.Next() + "',";
            // The year falls in 2000 to 2004, and the parts are joined without zero padding, for
            // example "2003-7-4 9:5:30".
            sql = sql + "'" + r.Next(2000, 2005) + "-" + r.Next(1, 12) + "-" + r.Next(1, 28) + " " +
                r.Next(0, 23) + ":" + r.Next(0, 59) + ":" + r.Next(0, 59) + "'";
            sql = sql + ")";

            DBCommand.CommandText = sql;

            DBCommand.ExecuteNonQuery();
        }

        DBConn.Close();
        DBConn.Dispose();
    }
    protected void DoDatabaseCleanup()
    {
        // GetValues returns null when the key is absent, so indexing it throws. When the key is
        // present, only its first value is used.
        string strDays = ConfigurationManager.AppSettings.GetValues("ESDBHistoryDays")[0];

        int nDays;

        // Only FormatException is caught, so non-numeric text is absorbed and the method carries
        // on, while an out-of-range number still throws OverflowException.
        try
        {
            nDays = System.Convert.ToInt32(strDays);
        }
        catch(FormatException exWrongFormat)
        {
        }


        System.Data.Odbc.OdbcConnection DBConn = new System.Data.Odbc.OdbcConnection(ESDBConnection.DBConnectionString);
        System.Data.Odbc.OdbcCommand DBCommand = new System.Data.Odbc.OdbcCommand();

        try
        {
            // The command and connection are disposed in the finally block whether or not
            // execution throws.
            DBCommand.Connection = DBConn;
            DBCommand.ExecuteNonQuery();
        }
        finally
        {
            DBCommand.Dispose();
            DBConn.Dispose();
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        string sql;
        System.Collections.Specialized.NameValueCollection nvCollection = Request.QueryString;
        string[] values;
        string userID, eventID, component; 
        string param1, param2, param3, param4, curDate;

        string machineID;

        // With no named query keys, the page only prints usage text and never touches the
        // database.
        if (!nvCollection.HasKeys()) {
            Response.Write("Use this page to test registering a component event <br/>");
            Response.Write("A typical URL looks like: <br/>");
            Response.Write("<br/><br/>");
            Response.Write("http://eventhost.example/EventServer/RegisterEvent.aspx?mi={machineid}&ui=me&ci=HostExplorer&ei=connect&ep1=host&ep2=profile&ep3=na&ep4=na");
            return;
        }

        // The raw query string is HTML-encoded before it is echoed.
        Response.Write("parameters passed <br/>" + Server.HtmlEncode(Request.QueryString.ToString()));
        Response.Write("<br/><br/>");

        // Every key is required. A missing key makes GetValues return null, so values[0] throws
        // before anything is written. A repeated key contributes only its first value.
        values = nvCollection.GetValues("ei");
        eventID = values[0];
        
        values = nvCollection.GetValues("mi");
        machineID = values[0];
        
        values = nvCollection.GetValues("ui");
        userID = values[0];
        
        values = nvCollection.GetValues("ep1");
        param1 = values[0];

        values = nvCollection.GetValues("ep2");
        param2 = values[0];
        
        values = nvCollection.GetValues("ep3");
        param3 = values[0];
        
        values = nvCollection.GetValues("ep4");
        param4 = values[0];

        values = nvCollection.GetValues("ci");
        component = values[0];
        
        // This is server local time for display only. The stored EventTime comes from the SQL text
        // in ESDBConnection.CurrentTimeMethod, so the two can differ.
        curDate = DateTime.Now.ToString();

        Response.Write("Logged event:" + Server.HtmlEncode(eventID) + "( @:" + Server.HtmlEncode(curDate) + ")");
        Response.Write("<br/>");
        Response.Write("For user " + Server.HtmlEncode(userID));
        Response.Write("<br/>");
        Response.Write("For component " + Server.HtmlEncode(component));
        Response.Write("<br/>");


        // insert the event into the table
        sql = "INSERT INTO Events (MachineID, UserID, ComponentID, EventID, EventParam1, EventParam2, EventParam3, EventParam4, EventTime) VALUES (";

        // ODBC binds "?" markers by position and ignores the parameter names. The eight markers
        // must therefore match the eight AddWithValue calls below, in the column order.
        sql = sql + "?,";
        sql = sql + "?,";
        sql = sql + "?,";
        sql = sql + "?,";
        sql = sql + "?,";
        sql = sql + "?,";
        sql = sql + "?,";
        sql = sql + "?,";
        // CurrentTimeMethod is appended as literal SQL for EventTime, not as a parameter.
        sql += ESDBConnection.CurrentTimeMethod;
        sql += ")";

        System.Data.Odbc.OdbcConnection DBConn = new System.Data.Odbc.OdbcConnection(ESDBConnection.DBConnectionString);
        System.Data.Odbc.OdbcCommand DBCommand = new System.Data.Odbc.OdbcCommand();

        try
        {
            DBConn.Open();

            DBCommand.CommandText = sql;
            DBCommand.Parameters.AddWithValue("@MachineID", machineID);
            DBCommand.Parameters.AddWithValue("@UserID", userID);
            DBCommand.Parameters.AddWithValue("@ComponentID", component);
            DBCommand.Parameters.AddWithValue("@EventID", eventID);
            DBCommand.Parameters.AddWithValue("@EventParam1", param1);
            DBCommand.Parameters.AddWithValue("@EventParam2", param2);
            DBCommand.Parameters.AddWithValue("@EventParam3", param3);
            DBCommand.Parameters.AddWithValue("@EventParam4", param4);
            DBCommand.Connection = DBConn;
            DBCommand.ExecuteNonQuery();

            // update the session state

            sql = "";
            // "Start Session" from any component except "Exceed" leaves sessions alone.
            // "Connected", or "Start Session" from Exceed, inserts a row in state 2.
            // "Disconnected" moves only rows still in state 2 to state 3. "End Session" sets state
            // 4 on every row with that id, whatever its state. Any other event leaves sql empty.
            // For example, Connected with ep1=abc inserts abc in state 2. A later Disconnected for
            // abc moves it to 3, and a repeated Disconnected then matches nothing.
            if(!(eventID == "Start Session" && component != "Exceed"))
            {
                if (eventID == "Connected" || (eventID == "Start Session" && component == "Exceed"))
                {
                    sql = "INSERT INTO SessionState (SessionID, Connected, State) VALUES (";
                    sql = sql + "?,";
                    sql = sql + ESDBConnection.CurrentTimeMethod + ", ";
                    sql += "2";
                    sql += ")";
                }
                else if (eventID == "Disconnected")
                {
                    sql = "UPDATE SessionState SET Disconnected=";
                    sql = sql + ESDBConnection.CurrentTimeMethod + ", ";
                    sql += "State=3";
                    sql += " WHERE (SessionID = ";
                    sql = sql + "?";
                    sql += " AND State=2)";
                }
                else if (eventID == "End Session")
                {
                    sql = "UPDATE SessionState SET Ended=";
                    sql = sql + ESDBConnection.CurrentTimeMethod + ", ";
                    sql += "State=4";
                    sql += " WHERE SessionID = ";
                    sql = sql + "?";
                }
            }

            // Clearing drops the eight event parameters, so the single "?" binds to param1.
            if(sql.Length > 0)
            {
                DBCommand.CommandText = sql;
                DBCommand.Parameters.Clear();
                DBCommand.Parameters.AddWithValue("@SessionID", param1);
                DBCommand.ExecuteNonQuery();
                DBCommand.Dispose();
            }

        }
        finally
        {
            // The connection is closed even if an insert throws. The exception then continues
            // upward, so nothing below runs.
            DBConn.Close();
            DBConn.Dispose();
        }

        

        // These lines, and the result marker after them, run only when both database steps
        // completed without throwing.
        Response.Write("&nbsp;&nbsp;&nbsp;&nbsp;Event Param1: " + Server.HtmlEncode(param1) + "<br/>");
        Response.Write("&nbsp;&nbsp;&nbsp;&nbsp;Event Param2: " + Server.HtmlEncode(param2) + "<br/>");
        Response.Write("&nbsp;&nbsp;&nbsp;&nbsp;Event Param3: " + Server.HtmlEncode(param3) + "<br/>");
        Response.Write("&nbsp;&nbsp;&nbsp;&nbsp;Event Param4: " + Server.HtmlEncode(param4) + "<br/>");
        

        // tell the client its ok to keep going
        Response.Write("<br>HEMS:RESULT:OK<br/>");
    }
}
