/*
 * Builds a usage report for one selected component: a table and a bar chart showing how many user
 * and machine pairs were connected at evenly spaced instants. Page_Load styles the chart. On the
 * first request it fills the form with a default range of today from midnight to 23:59:59, sampled
 * each hour. On every request it parses the form and converts the interval to seconds, then passes
 * both to ReadRecords. ReadRecords runs one database count per instant and adds each result
 * through AddRow and the chart's first series.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using JalriVia;

public class ViewUsage : System.Web.UI.Page, IRequiresSessionState
{
    protected SiteMapPath SiteMapPath1;
    protected DropDownList comboboxComponentList;
    protected TextBox tbDate1;
    protected TextBox tbDate2;
    protected TextBox tbInterval;
    protected DropDownList cbIntervalType;
    protected CheckBox checkboxOmitEmptySlices;
    protected Button btnSubmit;
    protected SqlDataSource dsComponentList;
    protected WebChartControl chartUsage;
    protected Table tableMotion;
    protected Table tableWeather;
    protected Table tableReport;
    protected HtmlForm form1;

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }
    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }
    /// <summary>
    /// Runs on every request, postbacks included, so the report is rebuilt from whatever the form
    /// holds at that moment.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        DateTime dtDateTwo = DateTime.Now;
        TimeSpan tsSpan = new TimeSpan(1, 0, 0, 0);
        DateTime dtDateOne = DateTime.Now.Subtract(tsSpan);

        chartUsage.Theme = JalriVia.Theme.Black;
        chartUsage.Series[0].Type = JalriVia.ChartType.Bar;
        chartUsage.Series[0].Style.Type = JalriVia.Style.FillType.Hatch;
        chartUsage.Series[0].Style.HatchStyle = System.Drawing.Drawing2D.HatchStyle.Vertical;
        chartUsage.ShowDataLabel = true;
        chartUsage.XAxis.RotateLabels = true;

        // Defaults are written only on the first request so that values typed by the user survive
        // postbacks. For example, at 14:37:22 the hours, minutes and seconds are removed, giving
        // today at 00:00:00.
        if (IsPostBack == false)
        {
            DateTime dt = DateTime.Now;
            dt = dt.AddHours(-dt.Hour);
            dt = dt.AddMinutes(-dt.Minute);
            dt = dt.AddSeconds(-dt.Second);
            tbDate1.Text = dt.ToString();

            // dt is already at midnight, so this yields 23:59:59 of the same day as the range end.
            dt = dt.AddHours(-dt.Hour);
            dt = dt.AddHours(23);
            dt = dt.AddMinutes(-dt.Minute);
            dt = dt.AddMinutes(59);
            dt = dt.AddSeconds(-dt.Second);
            dt = dt.AddSeconds(59);
            tbDate2.Text = dt.ToString();

            tbInterval.Text = "1";
            cbIntervalType.SelectedValue = "Hours";
            checkboxOmitEmptySlices.Checked = true;
        }

        // With no interval there is nothing to sample, so the report stays empty.
        if (0 == tbInterval.Text.Length)
            return;

        int iTimeInc;
        try
        {
            dtDateOne = Convert.ToDateTime(tbDate1.Text);
            dtDateTwo = Convert.ToDateTime(tbDate2.Text);
            iTimeInc = Convert.ToInt32(tbInterval.Text);
        }
        catch (FormatException)
        {
            // An unreadable date or interval builds no report, as an empty interval does.
            return;
        }
        catch (OverflowException)
        {
            return;
        }

        // Converts the interval to seconds: 15 Minutes becomes 900 and 1 Hours becomes 3600. Any
        // other type leaves the number as typed, and it is then used as seconds.
        if ("Minutes" == cbIntervalType.SelectedValue)
            iTimeInc *= 60;
        else if ("Hours" == cbIntervalType.SelectedValue)
            iTimeInc *= 3600;

        // A zero or negative step would never move the slice time forward, so the sampling loop
        // could not end.
        if (iTimeInc <= 0)
            return;

        ReadRecords(dtDateOne, dtDateTwo, iTimeInc, comboboxComponentList.SelectedValue);
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
    }
    protected void Populate_MonthList()
    {
    }
    protected void Populate_YearList()
    {
    }
    /// <summary>
    /// Appends one two-cell row with the slice time first and the usage value second.
    /// </summary>
    protected void AddRow(Table theTable, string SliceTime, string Usage)
    {
        TableRow tRow = new TableRow();
        TableCell tcTime = new TableCell();
        TableCell tcUsage = new TableCell();

        tcTime.Text = SliceTime;
        tcUsage.Text = Usage;

        tRow.Cells.Add(tcTime);
        tRow.Cells.Add(tcUsage);

        theTable.Rows.Add(tRow);
    }
    /// <summary>
    /// Samples from dtStart, stepping by Interval seconds. It stops after the slice passes dtEnd or
    /// the current time. The do-while always queries at least one slice, even when dtStart is later
    /// than dtEnd.
    /// </summary>
    private void ReadRecords(DateTime dtStart, DateTime dtEnd, int Interval, string strComponentId)
    {
        System.Data.Odbc.OdbcConnection con = new System.Data.Odbc.OdbcConnection(ESDBConnection.DBConnectionString);
        System.Data.Odbc.OdbcCommand myCommand = new System.Data.Odbc.OdbcCommand();
        System.Data.Odbc.OdbcDataReader myReader = null;

        DateTime dtSliceTime = dtStart;

        do
        {
		        try
		        {
			        // Matches sessions that were open at the slice instant: connected at or before
			        // it and not yet disconnected. Grouping returns one row per user and machine
			        // pair.
			        String s = "SELECT COUNT(userid) FROM sessionstate INNER JOIN events ON sessionstate.sessionid = events.eventparam1 WHERE " + 
					        "(ComponentId = ? AND (Disconnected >= ? OR Disconnected IS NULL) AND Connected <= ?) " + 
					        "GROUP BY userid, machineid";

			        con.Open();
			        myCommand = new System.Data.Odbc.OdbcCommand(s, con);
			        // ODBC binds the question marks by position, not by name. The three parameters
			        // must therefore stay in the order the placeholders appear, and both time
			        // placeholders receive the same instant.
			        myCommand.Parameters.AddWithValue("@ComponentId", strComponentId ?? String.Empty);
			        myCommand.Parameters.AddWithValue("@DtStart", ESDBConnection.TimeAsString(dtSliceTime));
			        myCommand.Parameters.AddWithValue("@DtEnd", ESDBConnection.TimeAsString(dtSliceTime));
			        myReader = myCommand.ExecuteReader();

			        // Counting the returned rows, not reading the COUNT column, gives the number
			        // of distinct user and machine pairs.
			        int Count = 0;
			        while (myReader.Read())
				        Count++;

			        // Zero-count slices are skipped only while the omit box is ticked.
			        if ((Count > 0) || (false == checkboxOmitEmptySlices.Checked))// we display all zeroes, because the toggle is false
			        {
				        AddRow(tableReport, dtSliceTime.ToString(), Count.ToString());
				        chartUsage.Series[0].Data.Add(new DataPoint(Count, dtSliceTime.ToShortTimeString()));
			        }
				}
		        finally
		        {
			        if (null != myReader)
			        {
				        myReader.Close();
			        }
			        if (null != con)
			        {
				        con.Close();
			        }
		        }

        	// Advancing the slice time outside the try block means the step still runs after a
        	// slice has been read and closed.
        	dtSliceTime = dtSliceTime.AddSeconds(Interval);
        } while ((dtSliceTime <= dtEnd) && (dtSliceTime <= DateTime.Now));
    }

    #region accessory functions for bullshitting with the busy box

    /// <summary>
    /// Holds the request for three seconds before the response is sent.
    /// </summary>
    protected void BusyBoxButton1_Click(object sender, EventArgs e)
    {
        System.Threading.Thread.Sleep(3000);
    }
    #endregion
}
