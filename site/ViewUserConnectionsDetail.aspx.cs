/*
 * Shows one user's connection records, picked by the "ui" query value or else by the one
 * remembered in session, and builds a breadcrumb back to the page named by "cp". Page_Load settles
 * the user ID and calls ReadRecords, which fills the user label and binds the grid to a filtered,
 * newest-first query.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Specialized;

public partial class ViewUserConnectionsDetail : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        NameValueCollection nvColl = Request.QueryString;

        // "cp" - page
        string[] caller, userID;

        string strCallerPage = "ViewCurrentlyConnected";
        // GetValues returns null when the key is absent, so the default caller stays; only the
        // first value is used.
        caller = nvColl.GetValues("cp");

        if (caller != null)
        {
            strCallerPage = caller[0];
        }

        userID = nvColl.GetValues("ui");
        if (userID != null)
        {
            string strUserID = userID[0];

            // Keeping the ID in session lets later requests without "ui" show the same user.
            Session["UserConnectedDetail"] = strUserID;
            ReadRecords(strUserID);
        }
        else if (Session["UserConnectedDetail"] != null)
        {
            ReadRecords(Session["UserConnectedDetail"].ToString());
        }

        // show path
        mapSitePath.Text = "<a href=\"Default.aspx\">Home</a> &gt; ";
        // Any other "cp" value leaves only Home before the final label.
        if (strCallerPage == "ViewCurrentlyConnected")
        {
            mapSitePath.Text += "<a href=\"ViewCurrentlyConnected.aspx#users\">View Currently Connected Details</a>";
        }
        else if (strCallerPage == "ViewEvents")
        {
            mapSitePath.Text += "<a href=\"ViewEvents.aspx\">View Events</a>";
        }
        mapSitePath.Text += " &gt; User Current Connections Detail";
    }

    protected void ReadRecords(string strUserID)
    {
        tlUser.Text = HttpUtility.HtmlEncode(strUserID);

        dsEvents.SelectCommand = "SELECT Machineid as Machine, ComponentID as Component, Connected FROM sessionstate INNER JOIN events ON sessionstate.sessionid = events.eventparam1 WHERE (state = 2 AND userid = '$USERID$') ORDER BY Connected DESC";
        // Apostrophes are doubled to stay inside the SQL literal, e.g. a'b gives 'a''b'; null
        // gives an empty ID.
        dsEvents.SelectCommand = dsEvents.SelectCommand.Replace("$USERID$", (strUserID ?? "").Replace("'", "''"));
        gvEvents.DataSource = dsEvents;
        gvEvents.DataBind();
    }
}
