/*
 * Drives the running site end to end through Browser: registration URLs record events,
 * installations and users, and the view and maintenance pages are read back as HTML. Each test
 * instance gets a random 8-character id that suffixes its machine, user, session and product
 * names, so tests on the one shared database stay apart. Pages with forms are first fetched with
 * Get and then submitted with Post, which reuses that page's hidden fields.
 */
using System;
using Xunit;

[Collection("site")]
public class SiteTests
{
    readonly SiteFixture site;
    readonly Browser browser;
    readonly string id = Guid.NewGuid().ToString("N").Substring(0, 8);

    public SiteTests(SiteFixture site)
    {
        this.site = site;
        browser = new Browser(site);
    }

    string Event(string eventId, string component, string session, string user = null, string machine = null)
    {
        // Only the event id is escaped here; session, user and machine go in as given, so callers
        // pass already encoded text such as h%26, which the site reads as h&.
        return browser.Get("RegisterEvent.aspx?ei=" + Uri.EscapeDataString(eventId) + "&mi=" + (machine ?? "m" + id) + "&ui=" + (user ?? "u" + id)
            + "&ci=" + component + "&ep1=" + session + "&ep2=profile&ep3=na&ep4=na");
    }

    string Install(string product, string machine, string extra)
    {
        // extra is appended raw so it can carry repeated ci and cv parameters.
        return browser.Get("RegisterInstallation.aspx?mi=" + machine + "&ui=u" + id + "&pi=" + Uri.EscapeDataString(product) + "&pv=11.0" + extra);
    }

    [Fact]
    public void RegisterPagesWithoutQueryShowUsage()
    {
        Assert.Contains("RegisterEvent.aspx?mi={machineid}", browser.Get("RegisterEvent.aspx"));
        Assert.Contains("RegisterInstallation.aspx?mi={machineid}", browser.Get("RegisterInstallation.aspx"));
        Assert.Contains("RegisterUser.aspx?ui=domain", browser.Get("RegisterUser.aspx"));
    }

    [Fact]
    public void SessionEventsMoveTheSessionState()
    {
        Assert.Contains("HEMS:RESULT:OK", Event("Connected", "HostExplorer", "c" + id));
        Event("Start Session", "Exceed", "x" + id);
        Event("Start Session", "FTP", "f" + id);
        string connected = browser.Get("ViewCurrentlyConnected.aspx");
        // Connected on HostExplorer and Start Session on Exceed each open a listed session, while
        // Start Session on FTP is expected not to.
        Assert.Contains("si=c" + id, connected);
        Assert.Contains("si=x" + id, connected);
        Assert.DoesNotContain("si=f" + id, connected);
        Assert.Contains("ui=u" + id, connected);

        Event("Disconnected", "HostExplorer", "c" + id);
        Event("End Session", "Exceed", "x" + id);
        connected = browser.Get("ViewCurrentlyConnected.aspx");
        Assert.DoesNotContain("si=c" + id, connected);
        Assert.DoesNotContain("si=x" + id, connected);
    }

    [Fact]
    public void ConsoleCountsLinkToCurrentlyConnected()
    {
        Event("Connected", "HostExplorer", "d" + id);
        string console = browser.Get("Default.aspx");
        // Both counts must be links showing at least 1, because this test has just connected a
        // session.
        Assert.Matches("<a href=\"ViewCurrentlyConnected.aspx#sessions\">[1-9][0-9]*</a>", console);
        Assert.Matches("<a href=\"ViewCurrentlyConnected.aspx\">[1-9][0-9]*</a>", console);
        Assert.Contains("href=\"ViewInstallations.aspx\"", console);
    }

    [Fact]
    public void UserConnectionsDetailListsActiveConnectionsWithBreadcrumb()
    {
        Event("Connected", "HostExplorer", "e" + id);
        string page = browser.Get("ViewUserConnectionsDetail.aspx?ui=u" + id + "&cp=ViewEvents");
        // The connection's machine and component show as one row, and cp=ViewEvents adds a
        // breadcrumb back to View Events; without cp the breadcrumb points to the users section
        // instead.
        Assert.Contains("<td>m" + id + "</td><td>HostExplorer</td>", page);
        Assert.Contains("<a href=\"ViewEvents.aspx\">View Events</a>", page);
        Assert.Contains("<a href=\"ViewCurrentlyConnected.aspx#users\">", browser.Get("ViewUserConnectionsDetail.aspx?ui=u" + id));
    }

    [Fact]
    public void SessionDetailListsTheSessionsEvents()
    {
        Event("Connected", "HostExplorer", "g" + id);
        Event("Disconnected", "HostExplorer", "g" + id);
        string page = browser.Get("ViewSessionDetail.aspx?si=g" + id + "&cp=ViewEvents");
        Assert.Contains("<td>Connected</td>", page);
        Assert.Contains("<td>Disconnected</td>", page);
        Assert.Contains("<a href=\"ViewEvents.aspx\">View Events</a>", page);
        Assert.Contains("<a href=\"Default.aspx\">Home</a>", page);
    }

    [Fact]
    public void EventsMostRecentListsNewestAndRejectsBadCount()
    {
        Event("Connected", "HostExplorer", "h" + id);
        Event("Connected", "HostExplorer", "h%26" + id, "u%26" + id);
        string page = browser.Get("ViewEvents.aspx");
        Assert.Contains("value=\"20\"", page);
        Assert.Contains("si=h" + id, page);
        // The session sent as h%26 must come back encoded in the link and HTML-escaped in the link
        // text.
        Assert.Contains("si=h%26" + id + "\">h&amp;" + id + "</a>", page);
        Assert.Contains("ui=u%26" + id + "\">u&amp;" + id + "</a>", page);

        // Zero and non-numbers are rejected as a count, while 1 is accepted.
        page = browser.Post("tbMostRecent", "0", "Button1", "Submit");
        Assert.Contains("Please enter a valid number.", page);
        page = browser.Post("tbMostRecent", "abc", "Button1", "Submit");
        Assert.Contains("Please enter a valid number.", page);
        page = browser.Post("tbMostRecent", "1", "Button1", "Submit");
        Assert.DoesNotContain("Please enter a valid number.", page);
    }

    [Fact]
    public void EventsByDateFiltersAndRejectsUnreadableDate()
    {
        Event("Connected", "HostExplorer", "i" + id);
        Event("Connected", "HostExplorer", "j" + id);
        browser.Get("ViewEvents.aspx");
        // Posting __EVENTTARGET as cbLogType acts as the dropdown's own postback, switching to the
        // By Date view before any dates are sent.
        string page = browser.Post("__EVENTTARGET", "cbLogType", "cbLogType", "By Date");
        Assert.True(page.IndexOf("si=i" + id) < page.IndexOf("si=j" + id), "the grid is read for the date view, oldest first");
        Assert.Contains("id=\"tbStartDate\"", page);
        Assert.Contains("id=\"btnSubmit\"", page);
        Assert.DoesNotContain("id=\"btnEndDate\"", page);

        page = browser.Post("cbLogType", "By Date", "tbStartDate", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"),
            "tbEndDate", DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"), "btnSubmit", "Submit");
        Assert.Contains("si=i" + id, page);
        // An end date of today still includes an event from today, so the end day counts in full.
        page = browser.Post("cbLogType", "By Date", "tbStartDate", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"),
            "tbEndDate", DateTime.Now.ToString("yyyy-MM-dd"), "btnSubmit", "Submit");
        Assert.Contains("si=i" + id, page);
        page = browser.Post("cbLogType", "By Date", "tbStartDate", "2001-01-01", "tbEndDate", "2001-01-02", "btnSubmit", "Submit");
        Assert.DoesNotContain("si=i" + id, page);

        page = browser.Post("cbLogType", "By Date", "tbStartDate", "not a date", "tbEndDate", "2001-01-02", "btnSubmit", "Submit");
        Assert.Contains("Query Failed: Please enter valid dates.", page);
    }

    [Fact]
    public void InstallationsReplaceAndUninstallShowThroughTheViews()
    {
        string product = "Suite " + id;
        // The link uses an underscore where the product name has a space.
        string link = "ViewInstallationList.aspx?pi=Suite_" + id;
        Install(product, "p" + id, "&ci=HostExplorer&ci=FTP&cv=1.1&cv=1.2");
        Assert.Contains("Logged component installation of FTP", Install(product, "q" + id, "&ci=HostExplorer&ci=FTP&cv=1.1&cv=1.2"));
        // Registering p again with only Shell replaces its earlier components, which the machine
        // detail below confirms by the absence of FTP.
        Install(product, "p" + id, "&ci=Shell&cv=2.0");

        Assert.Contains("<a href=\"" + link + "\">2</a>", browser.Get("ViewInstallations.aspx"));
        string list = browser.Get(link);
        Assert.Contains("ViewMachineDetail.aspx?mi=p" + id, list);
        Assert.Contains("ViewMachineDetail.aspx?mi=q" + id, list);

        string machine = browser.Get("ViewMachineDetail.aspx?mi=p" + id);
        Assert.Contains("<td>Shell</td><td>2.0</td>", machine);
        Assert.DoesNotContain("<td>FTP</td>", machine);

        // Uninstalling on q leaves only p, so the count link drops from 2 to 1.
        Assert.Contains("Logged product uninstallation", Install(product, "q" + id, "&un=1"));
        Assert.DoesNotContain("<td>FTP</td>", browser.Get("ViewMachineDetail.aspx?mi=q" + id));
        Assert.Contains("<a href=\"" + link + "\">1</a>", browser.Get("ViewInstallations.aspx"));
    }

    [Fact]
    public void RegisteredUserShowsInUsers()
    {
        // The baseline includes the mariadb query's own connection, as do later counts, so three
        // registrations that each close their connection leave the count no higher.
        int connections = site.DatabaseConnections();
        for (int i = 0; i < 3; i++)
            browser.Get("RegisterUser.aspx?ui=dom%5Cc" + i + id + "&un=Name&d=dom");
        Assert.True(site.DatabaseConnections() <= connections, "each registration closes its connection");
        Assert.Contains("Logged user registration of dom\\v" + id, browser.Get("RegisterUser.aspx?ui=dom%5Cv" + id + "&un=Name" + id + "&d=dom"));
        Assert.Contains("<td>dom\\v" + id + "</td><td>Name" + id + "</td><td>dom</td>", browser.Get("ViewUsers.aspx"));
    }

    [Fact]
    public void MaintenanceExpiresSessionsAndRejectsBadMinutes()
    {
        Event("Connected", "HostExplorer", "k" + id);
        browser.Get("Maintenance.aspx");
        Assert.Contains("Please enter a valid number of minutes", browser.Post("tbMinutes", "", "btnCleanupConnected", "OK"));
        Assert.Contains("Please enter a valid number of minutes", browser.Post("tbMinutes", "ten", "btnCleanupConnected", "OK"));
        Assert.Contains("Maintenance work complete.", browser.Post("tbMinutes", "100000", "btnCleanupConnected", "OK"));
        // A fresh Browser reads the view, so this browser's Html stays on the Maintenance page for
        // the next post.
        Assert.Contains("si=k" + id, new Browser(site).Get("ViewCurrentlyConnected.aspx"));

        // Waits just over a second so the session is older than the 0-minute limit used next.
        System.Threading.Thread.Sleep(1100);
        Assert.Contains("Maintenance work complete.", browser.Post("tbMinutes", "0", "btnCleanupConnected", "OK"));
        Assert.DoesNotContain("si=k" + id, new Browser(site).Get("ViewCurrentlyConnected.aspx"));
    }

    [Fact]
    public void MaintenanceRemovesAnInstallationAndRejectsEmptyMachine()
    {
        string product = "Tool " + id;
        Install(product, "r" + id, "&ci=FTP&cv=1.0");
        browser.Get("Maintenance.aspx");
        Assert.Contains("Please enter a valid machine name", browser.Post("tbMachine", "", "cbProduct", product, "btnCleanupinstallation", "OK"));
        Assert.Contains("Maintenance work complete.", browser.Post("tbMachine", "r" + id, "cbProduct", product, "btnCleanupinstallation", "OK"));
        Assert.DoesNotContain("<td>FTP</td>", browser.Get("ViewMachineDetail.aspx?mi=r" + id));
    }

    [Fact]
    public void UsageShowsRowsAndServesTheChart()
    {
        string component = "Usage" + id;
        // The range starts three seconds before the event and ends a minute past now; with
        // one-second slices and empty ones omitted, the single event should give one row with a
        // count of 1.
        string start = DateTime.Now.AddSeconds(-3).ToString("yyyy-MM-dd HH:mm:ss");
        Event("Connected", component, "w" + id);
        System.Threading.Thread.Sleep(1100);
        browser.Get("ViewUsage.aspx");
        string page = browser.Post("comboboxComponentList", component, "tbDate1", start, "tbDate2", DateTime.Now.AddMinutes(1).ToString("yyyy-MM-dd HH:mm:ss"),
            "tbInterval", "1", "cbIntervalType", "Seconds", "checkboxOmitEmptySlices", "on", "btnSubmit", "Submit");
        Assert.Contains("<td>1</td>", page);
        AssertChartServed(page);

        // A range with no events gives no rows, yet the chart image is still served.
        page = browser.Post("comboboxComponentList", component, "tbDate1", "2001-01-01 00:00:00", "tbDate2", "2001-01-01 03:00:00",
            "tbInterval", "1", "cbIntervalType", "Hours", "checkboxOmitEmptySlices", "on", "btnSubmit", "Submit");
        Assert.DoesNotContain("<td>", page);
        AssertChartServed(page);

        page = browser.Post("comboboxComponentList", component, "tbDate1", "not a date", "tbDate2", "2001-01-01 03:00:00",
            "tbInterval", "1", "cbIntervalType", "Hours", "checkboxOmitEmptySlices", "on", "btnSubmit", "Submit");
        // An unreadable start date shows the form again with no rows.
        Assert.Contains("id=\"tbDate1\"", page);
        Assert.DoesNotContain("<td>", page);
    }

    void AssertChartServed(string page)
    {
        // The src is site-relative with a leading slash, which the pattern leaves out so the rest
        // can be appended to BaseUrl.
        var src = System.Text.RegularExpressions.Regex.Match(page, "<img id=\"chartUsage\" src=\"/(ChartImages/[^\"]+)\"");
        Assert.True(src.Success, page);
        // A new HttpClient without cookies fetches the image, which must be a PNG 600 pixels wide.
        var response = new System.Net.Http.HttpClient().GetAsync(site.BaseUrl + src.Groups[1].Value).Result;
        Assert.Equal("image/png", response.Content.Headers.ContentType.MediaType);
        using (var image = System.Drawing.Image.FromStream(response.Content.ReadAsStreamAsync().Result))
            Assert.Equal(600, image.Width);
    }
}
