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
        // The same columns as Page_Load's query, which the grid binds.
        dsConnectedUsers.SelectCommand = "SELECT DISTINCT userid,Machineid FROM sessionstate INNER JOIN events ON sessionstate.sessionid = events.eventparam1 WHERE (state = 2) ORDER BY " + SafeSortExpression(e.SortExpression, "Userid");

        // DESC follows the whole ORDER BY, so with a multi-column fallback only the last column is
        // reversed. A grid bound through DataSource always reports Ascending, so a second click on
        // the same column is told apart through view state.
        if (IsRepeatedSort("gvUsersSort", e.SortExpression))
            dsConnectedUsers.SelectCommand += " DESC";

        gvUsers.DataSource = dsConnectedUsers;
        gvUsers.DataBind();
    }

    protected void gvSessions_Sorting(object sender, GridViewSortEventArgs e)
    {
        dsConnectedSessions.SelectCommand = "SELECT DISTINCT sessionid, UserId, MachineId, ComponentID FROM sessionstate INNER JOIN events ON sessionstate.sessionid = events.eventparam1 WHERE (state = 2) ORDER BY " + SafeSortExpression(e.SortExpression, "UserId,MachineId,ComponentId");
        if (IsRepeatedSort("gvSessionsSort", e.SortExpression))
            dsConnectedSessions.SelectCommand += " DESC";

        gvSessions.DataSource = dsConnectedSessions;
        gvSessions.DataBind();
    }

    /// <summary>
    /// True when the same column was sorted ascending last time; the next click then sorts it
    /// ascending again.
    /// </summary>
    private bool IsRepeatedSort(string key, string sortExpression)
    {
        bool repeated = (ViewState[key] as string) == sortExpression;
        ViewState[key] = repeated ? null : sortExpression;
        return repeated;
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

    protected string GetSessionLabel(object sessionId)
    {
        string link;
        string value = sessionId.ToString();
        // The value is URL-encoded inside the link and HTML-encoded as its text.
        link = "<a href = \"ViewSessionDetail.aspx?cp=ViewCurrentlyConnected&si=" + HttpUtility.UrlEncode(value) + "\">" + HttpUtility.HtmlEncode(value) + "</a>";
        return link;
    }

    protected string GetUserLabel(object userId)
    {
        string link;
        string value = userId.ToString();
        link = "<a href = \"ViewUserConnectionsDetail.aspx?cp=ViewCurrentlyConnected&ui=" + HttpUtility.UrlEncode(value) + "\">" + HttpUtility.HtmlEncode(value) + "</a>";
        return link;
    }
}
