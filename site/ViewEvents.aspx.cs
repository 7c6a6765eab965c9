/*
 * Lists rows from the events table in gvEvents, either those within a date range or the latest N
 * rows, depending on which view of MultiView1 is active. Page_Load and every event handler call
 * ReadRecords. ReadRecords rebuilds dsEvents.SelectCommand from the text boxes, reports problems
 * in tlNumberError and tlQueryError, and binds the grid. The sort clause chosen in the grid is
 * kept in Session["EventSortColumn"] across requests, and only the most-recent query applies it.
 * GetSessionLabel and GetUserLabel turn a value into encoded link markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ViewEvents : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Both labels are cleared on each request, so a message shows only for the request that
        // produced it.
        tlNumberError.Text = "";
        tlQueryError.Text = "";

        // On the first request only, the page opens on the most-recent view with a count of 20,
        // and both date boxes are set to today.
        if ( !IsPostBack )
        {
            cbLogType.SelectedValue = "Most Recent";
            ShowViews();

            tbStartDate.Text = DateTime.Now.ToShortDateString();
            tbEndDate.Text = DateTime.Now.ToShortDateString();

            tbMostRecent.Text = "20";
        }

        // This runs on every request, postbacks included, before control event handlers such as
        // cbLogType_SelectedIndexChanged fire.
        ReadRecords();
    }

    protected void ReadRecords()
    {
        // This is cleared only when the count is invalid, and that stops both the date check and
        // binding.
        bool doSearch = true;

        if ( MultiView1.GetActiveView() == viewByDate )
        {
            dsEvents.SelectCommand = "SELECT UserID, MachineID, ComponentID, EventID, EventParam1, EventParam2, EventParam3, EventParam4, EventTime FROM events";

            // if they entered a STARTDATE, append the filter
            if ( tbStartDate.Text.Length > 0 )
            {
                // The quote opened here is closed after the optional end clause. A start date that
                // fails to parse empties its box, so the empty-date check further down returns
                // before binding.
                dsEvents.SelectCommand += " WHERE EventTime >= '";
                try
                {
                    DateTime newTime = Convert.ToDateTime(tbStartDate.Text);
                    dsEvents.SelectCommand += ESDBConnection.TimeAsString(newTime);
                }
                catch ( FormatException )
                {
                    tbStartDate.Text = "";
                }

                // if the user entered a start and end date, and they are different,
                // add the next AND for the end
                if ( tbStartDate.Text != tbEndDate.Text )
                {
                    // If both boxes hold the same text, only the lower bound is added. For
                    // example, two equal dates give EventTime >= that date with no upper limit.
                    dsEvents.SelectCommand += "' AND EventTime <= '";
                    try
                    {
                        DateTime newTime = Convert.ToDateTime(tbEndDate.Text);
                        // A date without a time stands for the whole day, up to 23:59:59.
                        if (newTime.TimeOfDay == TimeSpan.Zero)
                            newTime = newTime.AddDays(1).AddSeconds(-1);
                        dsEvents.SelectCommand += ESDBConnection.TimeAsString(newTime);
                    }
                    catch ( FormatException )
                    {
                        tbEndDate.Text = "";
                    }
                }

                // don't forget to TERMINATE the string
                dsEvents.SelectCommand += "'";
            }
        }
        else // MultiView1.GetActiveView() == viewMostRecent
        {
            // An empty box skips the whole branch, which leaves SelectCommand as it was.
            int iMostRecent = 0;

            tlNumberError.Text = "";

            if ( tbMostRecent.Text.Length > 0 )
            {
                try
                {
                    iMostRecent = Convert.ToInt32(tbMostRecent.Text);
                }
                catch ( Exception )
                {
                    // Non-numeric or overflowing text becomes -1, so the range check below reports
                    // it.
                    iMostRecent = -1;
                }

                // For example, "0" or "70000" sets the error and blocks binding, while "500"
                // passes.
                if ( iMostRecent < 1 || iMostRecent > 65000)
                {
                    tlNumberError.Text = "Please enter a valid number.<br/>";
                    doSearch = false;
                }

                // The command is still built for a positive count above 65000, but doSearch is
                // already false, so nothing is bound.
                if ( iMostRecent > 0 )
                {
                    // MySQL takes the row count as a trailing LIMIT, and other servers take it as
                    // TOP right after SELECT. Both forms select ID, which the default ordering
                    // uses.
                    if ( ESDBConnection.ServerType == ESDBConnection.DatabaseServerType.MYSQL )
                    {
                        dsEvents.SelectCommand = "SELECT ID, UserID, MachineID, ComponentID, EventID, EventParam1, EventParam2, EventParam3, EventParam4, EventTime FROM events $ORDERBY$ LIMIT $100$";
                        dsEvents.SelectCommand = dsEvents.SelectCommand.Replace("$100$", tbMostRecent.Text);
                    }
                    else
                    {
                        dsEvents.SelectCommand = "SELECT TOP $100$ ID, UserID, MachineID, ComponentID, EventID, EventParam1, EventParam2, EventParam3, EventParam4, EventTime FROM events $ORDERBY$";
                        dsEvents.SelectCommand = dsEvents.SelectCommand.Replace("$100$", tbMostRecent.Text);
                    }

                    // sorting
                    string sortText = "";
                    // The session value is set by gvEvents_Sorting. Without it, the newest IDs
                    // come first.
                    if ( Session["EventSortColumn"] != null ) 
                    { 
                        sortText = Session["EventSortColumn"].ToString();
                    }
                    if ( sortText.Length == 0 )
                    {
                        sortText = "ORDER BY ID DESC";
                    }
                    dsEvents.SelectCommand = dsEvents.SelectCommand.Replace("$ORDERBY$", sortText);
                }
            }
        }

        if ( doSearch && MultiView1.GetActiveView() == viewByDate )
        {
            // these must both contain text
            if ( tbStartDate.Text.Length == 0 || tbEndDate.Text.Length == 0 )
            {
                tlQueryError.Text = "Query Failed: Please enter valid dates.<br/>";
                return;
            }
        }

        // Errors raised while binding are shown as a message instead of propagating.
        if ( doSearch && dsEvents.SelectCommand.Length > 0 )
        {
            gvEvents.DataSource = dsEvents;
            try
            {
                gvEvents.DataBind();
            }
            catch ( Exception )
            {
                tlQueryError.Text = "Query Failed: Invalid Parameters.<br/>";
            }
        }
    }

    /// <summary>
    /// ShowViews runs first so that the active view matches the new selection before the buttons
    /// are switched.
    /// </summary>
    protected void cbLogType_SelectedIndexChanged(object sender, EventArgs e)
    {
        ShowViews();

        // Index 0 shows btnSubmit and clears old messages. Any other index shows btnEndDate
        // instead.
        if (cbLogType.SelectedIndex == 0)
        {
            btnSubmit.Visible = true;
            btnEndDate.Visible = false;
            tlNumberError.Text = "";
            tlQueryError.Text = "";
        }
        else  // Most recent
        {
            btnSubmit.Visible = false;
            btnEndDate.Visible = true;
        }

        // Page_Load read the grid for the view shown before the change, so it is read again.
        ReadRecords();
    }

    /// <summary>
    /// A value other than these two leaves the active view unchanged.
    /// </summary>
    protected void ShowViews()
    {
        if ( cbLogType.SelectedValue == "By Date" )
        {
            MultiView1.SetActiveView(viewByDate);
        }
        if ( cbLogType.SelectedValue == "Most Recent" )
        {
            MultiView1.SetActiveView(viewMostRecent);
        }
    }

    /// <summary>
    /// A rejected expression keeps the earlier session sort, but the grid is still read again.
    /// </summary>
    protected void gvEvents_Sorting(object sender, GridViewSortEventArgs e)
    {
        if ( IsSafeSortExpression(e.SortExpression) )
        {
            Session["EventSortColumn"] = "ORDER BY " + e.SortExpression;
        }
        ReadRecords();
    }

    /// <summary>
    /// Returns true only for non-blank text made of letters, digits, underscores and spaces. For
    /// example, "EventTime DESC" passes, while "EventTime;" or "a,b" fails.
    /// </summary>
    private static bool IsSafeSortExpression(string sortExpression)
    {
        if ( string.IsNullOrEmpty(sortExpression) || sortExpression.Trim().Length == 0 )
        {
            return false;
        }
        foreach ( char ch in sortExpression )
        {
            if ( !char.IsLetterOrDigit(ch) && ch != '_' && ch != ' ' )
            {
                return false;
            }
        }
        return true;
    }

    protected string GetSessionLabel(Object sessionId)
    {
        string retVal;
        // DataBinder.Eval yields DBNull for a NULL column, whose ToString() is empty, so NULL
        // and blank parameters render as an empty cell without a link.
        if (sessionId.ToString().Length <= 0)
            return "";

        // The value is URL-encoded in the query string and HTML-encoded as the link text.
        retVal = "<a href = \"ViewSessionDetail.aspx?cp=ViewEvents&si=" + HttpUtility.UrlEncode(sessionId.ToString()) + "\">" + HttpUtility.HtmlEncode(sessionId.ToString()) + "</a>"; 
        return retVal;
    }

    /// <summary>
    /// Unlike GetSessionLabel, an empty value still yields a link, with empty text.
    /// </summary>
    protected string GetUserLabel(Object userId)
    {
        string retVal;
        retVal = "<a href = \"ViewUserConnectionsDetail.aspx?cp=ViewEvents&ui=" + HttpUtility.UrlEncode(userId.ToString()) + "\">" + HttpUtility.HtmlEncode(userId.ToString()) + "</a>"; 
        return retVal;
    }
}
