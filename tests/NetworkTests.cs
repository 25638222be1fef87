/*
 * Runs the player against a LocalServer on loopback, passing a host map argument that pairs a host
 * name with the server's URL. RunHome opens Settings before the given script, and RunServerStorage
 * starts with --server-storage and the asset host mapped. Checks read the [url] lines, the screen
 * texts cut out by Screens and the paths the server recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

// Web pages, the network error panel and server storage, against a server in this process.
public class NetworkTests
{
    const string Page = "https://webview.example/wv_html/en/";

    [Fact]
    public void SettingsWebPagesOpenAfterTheMiniLoading()
    {
        using var server = new LocalServer("/wv_html/en/terms.html", "/wv_html/en/company.html",
            "/wv_html/contact/", "/wv_html/en/privacy.html", "/wv_html/en/games.html");
        string log = RunHome("click (Button)Terms;screen;wait 1;screen;click (Button)Company;wait 1;click (Button)Inquires;wait 1;" +
            "click (Button)Policy;wait 1;click (Button)Apps;click (Button)Terms;wait 1", "webview.example=" + server.Url);
        string[] s = Screens(log);
        Assert.Contains("Panel_MiniLoading", s[0]);
        Assert.DoesNotContain("Panel_MiniLoading", s[1]);
        foreach (string page in new[] { "terms.html", "company.html", "privacy.html", "games.html" })
            Assert.Contains("[url] " + Page + page, log);
        // The contact page is opened with an os and version query after a #/en fragment rather
        // than under the en folder.
        Assert.Contains("[url] https://webview.example/wv_html/contact/#/en?os=iOS&version=", log);
        Assert.Equal(5, Regex.Matches(log, @"\[url\]").Count); // the Terms click 0.04 s after Apps is ignored
        // Each of the five opened pages was fetched from the local server exactly once.
        Assert.Equal(5, server.Requests.Count);
    }

    [Fact]
    public void OfflineOrAFailingPageOpensTheNetworkErrorPanelWhoseRefreshAndExitWork()
    {
        using var server = new LocalServer("/wv_html/en/terms.html");
        string log = RunHome("offline;click (Button)Terms;wait 1;screen;click (Button)Update;screen;wait 1.1;screen;" +
            "online;click (Button)Update;wait 1.1;click (Button)Company;wait 1;screen;click (Button)Exit;wait 0.1;screen",
            "webview.example=" + server.Url);
        string[] s = Screens(log);
        Assert.Contains("Panel_Network_Error", s[0]);
        Assert.Contains("Panel_MiniLoading", s[1]);
        Assert.DoesNotContain("Panel_Network_Error", s[1]);
        Assert.Contains("Panel_Network_Error", s[2]); // still offline after the refresh
        Assert.Contains("[url] " + Page + "terms.html", log); // online: the refresh opens the page
        // The server answers 404 for company.html because only terms.html was listed.
        Assert.Contains("Panel_Network_Error", s[3]); // company.html: 404
        Assert.DoesNotContain("[url] " + Page + "company.html", log);
        Assert.DoesNotContain("Panel_Network_Error", s[4]);
        Assert.Contains("Panel_Setting", s[4]);
    }

    /// <summary>
    /// The order here is the order of the expected requests, since Requests is compared to it
    /// element by element.
    /// </summary>
    static readonly string[] Files = { "/Data/Raw/gameconfig.txt", "/Data/Raw/stage.txt", "/Data/Raw/character.txt" };

    [Fact]
    public void ServerStorageFetchesTheDataFilesThenGoesOn()
    {
        using var server = new LocalServer(Files);
        string log = RunServerStorage(server);
        Assert.Equal(Files, server.Requests);
        Assert.Contains("State LoadFileFromServer\n[log] State LoadData", log);
        Assert.Contains("Home_Stage [button]", log);
    }

    [Fact]
    public void AFailingAssetServerIsLoggedAndTheStartGoesOn()
    {
        using var server = new LocalServer(Files[0]); // stage.txt, character.txt: 404
        string log = RunServerStorage(server);
        Assert.Equal(Files, server.Requests);
        // After the fetch state the 404 for a missing file is logged, and loading still goes on to
        // LoadData and the Home stage list.
        Assert.Contains("State LoadFileFromServer\n[log] 404", log);
        Assert.Contains("State LoadData", log);
        Assert.Contains("Home_Stage [button]", log);
    }

    static string RunServerStorage(LocalServer server) =>
        PlayerRun.Run("wait 10;screen", PlayerRun.NewData(Saves.Player()), "--server-storage", "assets.example=" + server.Url);

    static string RunHome(string script, string hostMap) =>
        PlayerRun.Run("wait 10;click (Button)Setting;wait 1;" + script, PlayerRun.NewData(Saves.Player()), "", hostMap);

    // The text of each `screen`, without the log lines that follow it.
    static string[] Screens(string log) => log.Split("[screen]").Skip(1).Select(p => p.Split("\n> ")[0]).ToArray();

    // Serves a few small files (200 with a line of text; 404 for other paths) on 127.0.0.1 until disposed.
    sealed class LocalServer : IDisposable
    {
        readonly HttpListener m_Listener = new HttpListener();
        public readonly List<string> Requests = new List<string>();
        public readonly string Url;

        public LocalServer(params string[] paths)
        {
            // Binding a TcpListener to port 0 lets the system pick a free loopback port, which
            // HttpListener takes once the probe has stopped.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            m_Listener.Prefixes.Add(Url + "/");
            m_Listener.Start();
            // Serves at most 50 requests on a background task; once Dispose closes the listener,
            // GetContextAsync throws and the loop returns.
            Task.Run(async () =>
            {
                for (int i = 0; i < 50; i++)
                {
                    HttpListenerContext c;
                    try { c = await m_Listener.GetContextAsync(); } catch { return; }
                    string path = c.Request.Url.AbsolutePath;
                    // The list is locked while adding because this task fills it while the test
                    // thread is running.
                    lock (Requests) Requests.Add(path);
                    // Every response carries the same small CSV-like body naming the path, even a
                    // 404.
                    byte[] body = Encoding.UTF8.GetBytes("id,sName\n1," + path + "\n");
                    c.Response.StatusCode = paths.Contains(path) ? 200 : 404;
                    c.Response.OutputStream.Write(body, 0, body.Length);
                    c.Response.Close();
                }
            });
        }

        public void Dispose() => m_Listener.Close();
    }
}
