/*
 * Starts the site with bash start.sh on port 18080 and a fresh temporary data directory, waits
 * until Default.aspx answers, and on dispose stops it and deletes the directory. SiteCollection
 * has xUnit share that one running site across every test class in the "site" collection. Browser
 * drives pages through it, keeping cookies and the last page so a form can be posted back.
 * DatabaseConnections queries the MariaDB server through a socket in the data directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>Runs the site through start.sh with a database of the tests' own.</summary>
public class SiteFixture : IDisposable
{
    public readonly string Root;
    public readonly string BaseUrl;
    readonly Process server;
    readonly string dataDir;

    public SiteFixture()
    {
        Root = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(Root, "start.sh")))
            Root = Path.GetDirectoryName(Root.TrimEnd('/'));
        dataDir = Path.Combine(Path.GetTempPath(), "eventserver-tests-" + Guid.NewGuid().ToString("N"));
        int port = 18080;
        BaseUrl = "http://127.0.0.1:" + port + "/";
        var info = new ProcessStartInfo("bash", "start.sh") { WorkingDirectory = Root, UseShellExecute = false };
        info.EnvironmentVariables["PORT"] = port.ToString();
        info.EnvironmentVariables["DATA_DIR"] = dataDir;
        server = Process.Start(info);
        var client = new HttpClient { Timeout = TimeSpan.FromSeconds(120) };
        // Up to 240 tries, half a second apart; a refused connection surfaces from .Result as an
        // AggregateException and only means the site is not ready yet, while an exited server ends
        // the wait early.
        for (int i = 0; i < 240; i++)
        {
            try
            {
                if (client.GetAsync(BaseUrl + "Default.aspx").Result.StatusCode == HttpStatusCode.OK)
                    return;
            }
            catch (AggregateException) { }
            if (server.HasExited)
                break;
            Thread.Sleep(500);
        }
        throw new Exception("the site did not start");
    }

    /// <summary>The number of clients connected to the site's database, this query's own included.</summary>
    public int DatabaseConnections()
    {
        var info = new ProcessStartInfo("mariadb", "--socket=" + Path.Combine(dataDir, "mariadb.sock") + " -u root -N -e \"SHOW STATUS LIKE 'Threads_connected'\"")
            { UseShellExecute = false, RedirectStandardOutput = true };
        using (var mariadb = Process.Start(info))
        {
            string output = mariadb.StandardOutput.ReadToEnd();
            mariadb.WaitForExit();
            // -N drops the column header, leaving the variable name, a tab and the count, so the
            // second tab field is the number.
            return int.Parse(output.Split('\t')[1].Trim());
        }
    }

    public void Dispose()
    {
        // SIGTERM lets start.sh shut down, and the data directory is removed only after the server
        // has had up to 30 seconds to exit.
        Process.Start("kill", "-TERM " + server.Id).WaitForExit();
        server.WaitForExit(30000);
        Directory.Delete(dataDir, true);
    }
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<SiteFixture> { }

/// <summary>A browser-like client: keeps cookies and posts forms back with their hidden fields.</summary>
public class Browser
{
    readonly HttpClient client;
    readonly string baseUrl;
    public string Url;
    public string Html;

    public Browser(SiteFixture site)
    {
        baseUrl = site.BaseUrl;
        client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromSeconds(120) };
    }

    public string Get(string path)
    {
        Url = baseUrl + path;
        var response = client.GetAsync(Url).Result;
        Html = response.Content.ReadAsStringAsync().Result;
        Assert.True(response.IsSuccessStatusCode, Html);
        return Html;
    }

    /// <summary>Posts the current page's form with its hidden fields plus the given fields.</summary>
    public string Post(params string[] nameValues)
    {
        var fields = new Dictionary<string, string>();
        // The pattern only matches hidden inputs written with type, name, id and value in that
        // order; values are HTML-decoded so they post back as the page held them.
        foreach (Match m in Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            fields[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        // Arguments alternate name and value and override hidden fields of the same name; the post
        // goes to Url, the page fetched last.
        for (int i = 0; i < nameValues.Length; i += 2)
            fields[nameValues[i]] = nameValues[i + 1];
        var response = client.PostAsync(Url, new FormUrlEncodedContent(fields)).Result;
        Html = response.Content.ReadAsStringAsync().Result;
        Assert.True(response.IsSuccessStatusCode, Html);
        return Html;
    }
}
