using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class ViewCurrentlyConnected : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Page_Load rebinds on every request, postbacks included; DISTINCT removes the repeats the
        // join to events produces for one session.
        dsConnectedUsers.SelectCommand = "SELECT DISTINCT userid,Machineid FROM sessionstate INNER JOIN events ON sessionstate.sessionid = events.eventparam1 WHERE (state = 2) ORDER BY Userid";
        gvUsers.DataSource = dsConnectedUsers;
        gvUsers.DataBind();

        dsConnectedSessions.SelectCommand = "SELECT DISTINCT sessionid, UserId, MachineId, ComponentID FROM sessionstate INNER JOIN events ON sessionstate.sessionid = events.eventparam1 WHERE (state = 2) ORDER BY UserId,MachineId,ComponentId";
        gvSessions.DataSource = dsConnectedSessions;
        gvSessions.DataBind();
    }

    protected void gvUsers_Sorting(object sender, GridViewSortEventArgs e)
    {
        // This query returns User, Connected At and Component columns, while the grid binds userid
        // and MachineID, so the bound fields differ from Page_Load's query.
        dsConnectedUsers.SelectCommand = "SELECT DISTINCT userid as 'User', Connected as 'Connected At', ComponentID as Component FROM sessionstate INNER JOIN events ON sessionstate.sessionid = events.eventparam1 WHERE (state = 2) ORDER BY " + SafeSortExpression(e.SortExpression, "Userid");

        // DESC follows the whole ORDER BY, so with a multi-column fallback only the last column is
        // reversed.
        if (e.SortDirection == SortDirection.Descending)
            dsConnectedUsers.SelectCommand += " DESC";

        gvUsers.DataSource = dsConnectedUsers;
        gvUsers.DataBind();
    }

    protected void gvSessions_Sorting(object sender, GridViewSortEventArgs e)
    {
        dsConnectedSessions.SelectCommand = "SELECT DISTINCT sessionid, UserId, MachineId, ComponentID FROM sessionstate INNER JOIN events ON sessionstate.sessionid = events.eventparam1 WHERE (state = 2) ORDER BY " + SafeSortExpression(e.SortExpression, "UserId,MachineId,ComponentId");
        if (e.SortDirection == SortDirection.Descending)
            dsConnectedSessions.SelectCommand += " DESC";

        gvSessions.DataSource = dsConnectedSessions;
        gvSessions.DataBind();
    }

    /// <summary>
    /// Sort column names cannot be passed as SQL parameters, so the name is checked instead: only
    /// one identifier of letters, digits and underscores, not starting with a digit, gets through.
    /// "MachineId" passes; "UserId DESC", "a,b" or null fall back to the given default.
    /// </summary>
    private static string SafeSortExpression(string sortExpression, string fallback)
    {
        if (sortExpression != null && Regex.IsMatch(sortExpression, "^[A-Za-z_][A-Za-z0-9_]*$"))
            return sortExpression;
        return fallback;
    }

    protected string GetSessionLabel(object inputStatus)
    {
        string link;
        string value = inputStatus.ToString();
        // The value is URL-encoded inside the link and HTML-encoded as its text.
        link = "<a href = \"ViewSessionDetail.aspx?cp=ViewCurrentlyConnected&si=" + HttpUtility.UrlEncode(value) + "\">" + HttpUtility.HtmlEncode(value) + "</a>";
        return link;
    }

    protected string GetUserLabel(object inputStatus)
    {
        string link;
        string value = inputStatus.ToString();
        link = "<a href = \"ViewUserConnectionsDetail.aspx?cp=ViewCurrentlyConnected&ui=" + HttpUtility.UrlEncode(value) + "\">" + HttpUtility.HtmlEncode(value) + "</a>";
        return link;
    }
}
