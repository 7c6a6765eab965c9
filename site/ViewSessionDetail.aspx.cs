using System;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Collections.Specialized;

public class ViewSessionDetail : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.WebControls.Label mapSitePath;
    protected System.Web.UI.WebControls.Label tlSession;
    protected System.Web.UI.WebControls.GridView gvEvents;
    protected System.Web.UI.WebControls.SqlDataSource dsEvents;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }

    protected HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    ///  Page_Load event
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // we have to check, did we receive a detail request from the parent page ( we should know which page we received from )
        NameValueCollection qs = Request.QueryString;
        string[] vals, previousPage;
        // Without "cp" the breadcrumb goes back to the connected-sessions page. Any other unknown
        // "cp" value leaves out the middle link.
        string strPreviousPage = "ViewCurrentlyConnected";
        previousPage = qs.GetValues("cp");
        if (previousPage != null && previousPage.Length > 0)
        {
            strPreviousPage = previousPage[0];
        }

        vals = qs.GetValues("si");
        if (vals != null && vals.Length > 0)
        {
            // it was a new detail mission
            string strSessionID = vals[0];
            // we have to replace underscores with the original characters
            strSessionID = strSessionID.Replace("_", " "); // we have used underscore in the click function
            // Saving the identifier lets a later request without "si", such as a postback, show
            // the same session again.
            Session["SessionDetail"] = strSessionID;
            ReadRecords(strSessionID);
        }
        else
        {
            // check the session second time
            if (Session["SessionDetail"] != null)
            {
                // With neither "si" nor a saved value, no query runs and the grid stays empty.
                ReadRecords(Session["SessionDetail"].ToString());
            }
        }


        // create sitepath
        mapSitePath.Text = "<a href=\"Default.aspx\">Home</a> &gt; ";
        if (strPreviousPage == "ViewCurrentlyConnected")
        {
            mapSitePath.Text += "<a href=\"ViewCurrentlyConnected.aspx#sessions\">View Currently Connected Details</a>";
        }
        else if (strPreviousPage == "ViewEvents")
        {
            mapSitePath.Text += "<a href=\"ViewEvents.aspx\">View Events</a>";
        }
        mapSitePath.Text += " &gt; Session Detail";
    }

    /// <summary>
    /// ReadRecords
    /// </summary>
    protected void ReadRecords(string strSessionID)
    {
        // set label value
        tlSession.Text = HttpUtility.HtmlEncode(strSessionID);

        // Column aliases become the grid's header text, because the grid auto-generates its
        // columns. This replaces the markup's default query, which has no filter and would list
        // every event.
        dsEvents.SelectCommand = "SELECT UserID as 'User', ComponentID as 'Component', EventID as 'Event', EventParam1 AS 'Parameter 1', EventParam2 AS 'Parameter 2', EventParam3 AS 'Parameter 3', EventParam4 AS 'Parameter 4', EventTime as 'Time' FROM events WHERE EventParam1 = ?";
        dsEvents.SelectParameters.Clear();
        // The session identifier is passed as a parameter, not spliced into the SQL text. Clearing
        // first stops a second call from adding a duplicate "SessionID" parameter.
        dsEvents.SelectParameters.Add("SessionID", strSessionID);
        gvEvents.DataSource = dsEvents;
        gvEvents.DataBind();
    }
  
}
