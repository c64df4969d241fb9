/*
 * Runs the server-ads, cross-promo, promo-icon and auto-type components against a local TCP server
 * that acts as an HTTP proxy. The server answers fixed remote XML and image URLs with bodies built
 * in the test, and returns 404 for anything else. Xml produces the games list that the components
 * parse. Each test resets the static pickGame counters it relies on, because static values carry
 * over between tests. The tests then run frames until a condition holds and check the picked game,
 * log lines, requests, opened links, and visibility through Canvas.enabled and CanvasGroup.alpha.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PromoTests : GameTest
{
    const string Ads = "http://ads.example/adsettings/ios_ads_settings.xml", Promo = "http://promo.example/ads/android_interstitial.xml",
        Icons = "http://icons.example/crosspromo/android_icon.xml", Own = Scenes.Identifier, Other = "com.example.crane";
    static readonly byte[] Png = { 137, 80, 78, 71 };

    // Answers proxied GETs (absolute URL in the request line) with the given bodies, else 404.
    sealed class Server : IDisposable
    {
        /// <summary>
        /// Port 0 lets the operating system choose a free port, which is read back from
        /// LocalEndpoint.
        /// </summary>
        readonly TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        public readonly ConcurrentQueue<string> Got = new ConcurrentQueue<string>();

        public Server(Dictionary<string, byte[]> files)
        {
            l.Start();
            // The environment variable applies to the whole process, so it stays set until Dispose
            // clears it.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port);
            Task.Run(() =>
            {
                // Connections are served one at a time. Stop in Dispose makes AcceptTcpClient
                // throw, and the empty catch absorbs that to end the loop.
                try { for (;;) using (TcpClient c = l.AcceptTcpClient()) Serve(c.GetStream(), files); }
                catch (Exception) { }
            });
        }

        void Serve(NetworkStream s, Dictionary<string, byte[]> files)
        {
            var r = new StreamReader(s);
            // The second space-separated token of the request line is the URL, which serves as the
            // lookup key into files.
            string url = r.ReadLine().Split(' ')[1];
            // Header lines are read and discarded up to the blank line.
            while (!string.IsNullOrEmpty(r.ReadLine())) { }
            Got.Enqueue(url);
            bool ok = files.TryGetValue(url, out byte[] body);
            // An unknown URL gets a 404 with an empty body and Content-Length 0.
            body ??= new byte[0];
            s.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {(ok ? "200 OK" : "404 Not Found")}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
            s.Write(body);
        }

        public void Dispose() { l.Stop(); Environment.SetEnvironmentVariable("http_proxy", null); }
    }

    // Games get ids 1, 2, … in order; each is the given app.
    static byte[] Xml(int count, params string[] apps) => Encoding.UTF8.GetBytes($"<games><count id=\"{count}\"/>" + string.Concat(apps.Select((a, i) =>
        $"<game id=\"{i + 1}\"><bundleId>{a}</bundleId><adsEnabled>true</adsEnabled><promoText>Game {i + 1}</promoText>" +
        $"<thumbURL>http://cdn.example/{i + 1}.png</thumbURL><Link>market://details?id={a}</Link></game>")) + "</games>");

    /// <summary>
    /// Reuses the component's CanvasGroup or adds one, so alpha can be read in either case.
    /// </summary>
    static CanvasGroup Group(Component c) => c.GetComponent<CanvasGroup>() ?? c.gameObject.AddComponent<CanvasGroup>();

    [Theory]
    [InlineData(2, "true", true)]
    [InlineData(1, "true", true)]
    [InlineData(1, "false", false)]
    public void J37_ServerAdsTakeTheCountAndFollowThePickedGame(int count, string enabled, bool ads)
    {
        ZalrefenServerAds.pickGame = 0;
        // With count 2, three games are listed under count 2; with count 1, only this app's game
        // is listed, with its adsEnabled value replaced by the case's text.
        byte[] xml = count == 2 ? Xml(2, Other, Other, Own) : Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(Xml(1, Own)).Replace(">true<", ">" + enabled + "<"));
        using var s = new Server(new() { [Ads] = xml });
        var server = Make<ZalrefenServerAds>();
        // adsEnabling starts as the opposite of the expected value, so the wait ends only when the
        // download sets it.
        server.adsEnabling = !ads;
        Assert.True(Host.RunUntil(() => server.adsEnabling == ads));
        Assert.Equal(count, ZalrefenServerAds.pickGame);
        Assert.Equal(count == 2 ? new[] { "id : 1", "id : 2", "id : 2" } : new[] { "id : 1" }, Debug.Lines.Where(l => l.StartsWith("id : ")));
        // Only the count-1 cases log the bundle match.
        Assert.Equal(count == 1, Debug.Lines.Contains("Bundle Identifier matched"));
    }

    [Theory]
    [InlineData(2, "Game 1", true)]
    [InlineData(1, "", false)]
    public void J38_CrossPromoHidesOnTopAndShowsTheNextGame(double pick, string title, bool thumb)
    {
        // With pick 2, the title becomes "Game 1" and the thumbnail appears; with pick 1, the
        // title stays empty and nothing is shown.
        CrossPromo.pickGame = pick;
        using var s = new Server(new() { [Promo] = Xml(2, Other, Own), ["http://cdn.example/1.png"] = Png });
        Canvas menu = null;
        Host.Build(() => { Scenes.Sdk(); menu = new GameObject("Menu").AddComponent<Canvas>(); menu.sortingOrder = 5; });
        var promo = UnityEngine.Object.FindObjectOfType<CrossPromo>();
        Canvas canvas = promo.transform.parent.GetComponent<Canvas>();
        CanvasGroup group = Group(promo);
        Host.Frame();
        // The promo canvas sorts above a menu canvas of order 5 and starts disabled and
        // transparent.
        Assert.True(canvas.sortingOrder > menu.sortingOrder);
        Assert.False(canvas.enabled);
        Assert.Equal(0f, group.alpha);
        Assert.True(Host.RunUntil(() => CrossPromo.pickGame != pick));
        Assert.Equal(title, promo.txtTitle.text);
        // The wait for the promo to show allows 10 s when a thumbnail is expected and only 0.5 s
        // when it should stay hidden.
        Assert.Equal(thumb, Host.RunUntil(() => canvas.enabled && group.alpha == 1, thumb ? 10 : 0.5f));
        Assert.Equal(thumb ? Png : null, (promo.imgPromo512.texture as Texture2D)?.Data);
        var test = Make<TestPromo>();
        test.btnZalrefenRequestAds();
        // Both the test button and closePromoGame hide the promo: the canvas is disabled and alpha
        // drops to 0.
        foreach (Action hide in new Action[] { test.btnZalrefenShowAds, promo.closePromoGame })
        {
            canvas.enabled = true;
            group.alpha = 1;
            hide();
            Assert.False(canvas.enabled);
            Assert.Equal(0f, group.alpha);
        }
    }

    [Fact]
    public void J39_PromoIconShowsTheNextThumbnailAndOpensItsLink()
    {
        PromoIcon2.pickGame = 0;
        using var s = new Server(new() { [Icons] = Xml(2, Own, Other), ["http://cdn.example/2.png"] = Png });
        var icon = Make<PromoIcon2>();
        CanvasGroup group = Group(icon);
        // Starting from pick 0, the icon skips this app's own game at id 1 and shows the thumbnail
        // of game 2.
        Assert.True(Host.RunUntil(() => icon.promoImage.texture != null));
        Assert.Equal(1f, group.alpha);
        Assert.Equal(2, PromoIcon2.pickGame);
        Assert.Equal(Png, ((Texture2D)icon.promoImage.texture).Data);
        // Clicking opens game 2's market link and hides the icon until it loads again.
        icon.goPromoGame();
        Assert.Equal(new[] { "market://details?id=" + Other }, Application.OpenedURLs);
        Assert.Equal(0f, group.alpha);
        Assert.True(Host.RunUntil(() => group.alpha == 1));
        Assert.Equal(2, PromoIcon2.pickGame);
        // By this point the icon list has been requested four times, so the click triggers new
        // fetches.
        Assert.Equal(4, s.Got.Count(u => u == Icons));
    }

    [Fact]
    public void J40_AutoTypeAddsOneLetterPerPause()
    {
        var type = Make<ZalrefenAutoType>();
        var text = Make<Text>();
        text.text = "old";
        type.letterPause = 0.5f;
        Host.Frame();
        // The first letter replaces the old text at once, and each later letter follows 0.5 s
        // after the previous one: "e" lands between 0.4 and 0.6 s, "y" by 1.2 s, and typing stops
        // at the end of the string.
        type.typeText(text, "Hey");
        Assert.Equal("H", text.text);
        Host.Run(0.4f);
        Assert.Equal("H", text.text);
        Host.Run(0.2f);
        Assert.Equal("He", text.text);
        Host.Run(0.6f);
        Assert.Equal("Hey", text.text);
        Host.Run(2);
        Assert.Equal("Hey", text.text);
    }

    [Fact]
    public void FailedDownloadsAreLoggedAndChangeNothing()
    {
        ZalrefenServerAds.pickGame = CrossPromo.pickGame = PromoIcon2.pickGame = 0;
        // An empty file map makes every URL return 404.
        using var s = new Server(new());
        Host.Build(() => Scenes.Sdk());
        var ads = Make<ZalrefenServerAds>();
        ads.adsEnabling = true;
        CanvasGroup icon = Group(Make<PromoIcon2>());
        // The wait ends once the icon has logged its 404 twice and the interstitial has logged its
        // own 404.
        Assert.True(Host.RunUntil(() => Debug.Lines.Count(l => l.StartsWith("Zalrefen icon ERROR: 404")) == 2
            && Debug.Lines.Contains("Zalrefen Interstitial ERROR: 404 Not Found")));
        Assert.True(ads.adsEnabling);
        Assert.Equal(0f, icon.alpha);
        // A sum of zero shows that none of the three pick counters moved.
        Assert.Equal(0, ZalrefenServerAds.pickGame + CrossPromo.pickGame + PromoIcon2.pickGame);
        Assert.Equal("", UnityEngine.Object.FindObjectOfType<CrossPromo>().txtTitle.text);
    }
}
