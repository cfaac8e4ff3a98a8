/*
 * These tests build a small UI scene like the title screen and let the AdButton fetch its ad list
 * and icons through an AdServer, which is set as http_proxy. They then step the host, tap screen
 * points and check the requests made, the AdView that opens, the number-lock gate and the store
 * link. The constructor points http_proxy at the server, clears the static AdView.Message and sets
 * the export type and app id. Dispose puts the earlier proxy back and disposes the server before
 * the base teardown runs. Each test changes the served list, the reachability, the export type or
 * the language before it calls BuildScene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Firebase.Analytics;
using UnityEngine;
using Xunit;

// The cross-promotion ads against the ad host stand-in, reached through http_proxy.
public class AdTests : GameTest, IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so this holds the proxy from before the
    /// test, which Dispose restores.
    /// </summary>
    readonly string m_Proxy = Environment.GetEnvironmentVariable("http_proxy");
    /// <summary>
    /// The default list holds three ads with ids 1 to 3, and the server is built from it. A test
    /// that changes it afterwards must store a new AdServer.Message of it in Files["ad.txt"].
    /// </summary>
    readonly AdMessage m_Message = new AdMessage
    {
        BGColor = new Color32(255, 255, 255, 0),
        ADItemMessages = new List<AdItemMessage> { Ad(1, "BoatGame", 300), Ad(2, "TrainGame", 250), Ad(3, "PlaneGame", 280) },
    };
    readonly AdServer m_Server;

    GameObject m_Button;
    GameObject m_Icons;
    TweenPosition m_Tween;

    public AdTests()
    {
        m_Server = new AdServer(m_Message);
        // Any WWW created from here on keys its client on this variable, so list and image fetches
        // go through the server's proxy.
        Environment.SetEnvironmentVariable("http_proxy", m_Server.Proxy);
        // AdView.Message is static, so it is cleared for each test; the binder test checks that it
        // stays null after a refused list.
        AdView.Message = null;
        // GoogleFree and app id 2 are the defaults. The first test shows TrainGame, whose id is 2,
        // left out of the view and a Google link opened.
        App.MgrConfig._ExportType = ExportType.GoogleFree;
        App.MgrConfig._AppID = 2;
    }

    /// <summary>
    /// Because the class lists IDisposable again, this new method is the one that
    /// IDisposable.Dispose calls. It restores the variable, disposes the server and only then runs
    /// the base teardown.
    /// </summary>
    public new void Dispose()
    {
        Environment.SetEnvironmentVariable("http_proxy", m_Proxy);
        m_Server.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// The id is also the SortID and the end of both store links. The Chinese big image is 50 lower
    /// than the English one, so PlaneGame's 280 gives the 230 that the China test expects.
    /// </summary>
    static AdItemMessage Ad(int id, string name, int height)
    {
        string n = name.ToLower();
        return new AdItemMessage
        {
            AppID = id, Name = name, SortID = id, IcoName = n + "_ico",
            GoogleAdd = "https://store.example/google/" + id, AppleAdd = "https://store.example/apple/" + id,
            BigAdTexNameEn = n + "_en", BigAdTexNameCn = n + "_cn", BigAdTexHeightEn = height, BigAdTexHeightCn = height - 50,
        };
    }

    // A UI camera one unit a pixel of a 1024-wide UI, the ad button and three icons under _Ad, as the title scene holds them.
    void BuildScene()
    {
        // An orthographicSize of 288 makes the view 576 units tall, the clip height the drag test
        // works from.
        GameObject cam = new GameObject("UI Camera") { tag = "MainCamera" };
        Camera c = cam.AddComponent<Camera>();
        c.orthographic = true;
        c.orthographicSize = 288;
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<UICamera>();

        GameObject holder = new GameObject("Ads");
        m_Button = new GameObject("Button");
        m_Button.transform.SetParent(holder.transform);
        m_Button.transform.position = new Vector3(450, -250, 0);
        // The 100 by 100 collider at (450, -250) is the target for taps at the button's ScreenOf
        // point.
        m_Button.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        m_Icons = new GameObject("Ad");
        m_Icons.transform.SetParent(holder.transform);
        // The icon holder starts inactive; the first test checks that it is active once the list
        // and icons have loaded.
        m_Icons.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            GameObject icon = new GameObject("Icon" + i);
            icon.transform.SetParent(m_Icons.transform);
            icon.transform.localPosition = new Vector3(200 * i - 200, 0, 0);
            icon.AddComponent<UITexture>();
        }
        m_Tween = m_Icons.AddComponent<TweenPosition>();
        m_Tween.enabled = false;
        // The AdButton gets the button, the icon holder and the disabled tween through its fields.
        AdButton button = holder.AddComponent<AdButton>();
        button._Button = m_Button;
        button._Ad = m_Icons;
        button._Tween = m_Tween;
    }

    /// <summary>
    /// Each round sleeps 5 ms before a host step, which gives the WWW tasks on the thread pool time
    /// to finish. After at most 3000 rounds, at least 15 s of sleep, the condition is asserted, so
    /// a hang fails the test instead of looping.
    /// </summary>
    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++)
        {
            Thread.Sleep(5);
            Host.Step();
        }
        Assert.True(done());
    }

    /// <summary>
    /// Ready needs both a listener and a click handler. The offline test shows it is false at 0.3 s
    /// of host time and true by 0.4 s.
    /// </summary>
    bool ButtonReady() { return m_Button.GetComponent<UIEventListener>() != null && m_Button.GetComponent<UIEventListener>().onClick != null; }

    /// <summary>
    /// True only when exactly count items exist and every one of them has a texture, so the view is
    /// both filled and loaded.
    /// </summary>
    static bool Loaded(AdView view, int count)
    {
        AdItem[] items = view._MoveView.GetComponentsInChildren<AdItem>();
        return items.Length == count && Array.TrueForAll(items, a => a.GetComponent<UITexture>().mainTexture != null);
    }

    [Fact]
    public void TheListIsFetchedTheViewOpensAndATappedAdPassesTheGateToItsStorePage()
    {
        BuildScene();
        RunUntil(ButtonReady);
        // By the time the button is ready, the list has been fetched first, followed by the three
        // icons in list order from the us host.
        Assert.Equal(new[] { "http://us.ads-host.example/ad/ad.txt", "http://us.ads-host.example/ad/img/boatgame_ico.jpg",
            "http://us.ads-host.example/ad/img/traingame_ico.jpg", "http://us.ads-host.example/ad/img/planegame_ico.jpg" }, m_Server.Requests);
        Assert.True(m_Icons.activeSelf);
        foreach (UITexture icon in m_Icons.GetComponentsInChildren<UITexture>())
            Assert.Equal(150, icon.mainTexture.width);
        Assert.Equal(new Vector3(200, 30, 0), m_Tween.to);
        Assert.Equal(200f, m_Tween.transform.localPosition.x);

        Tap(ScreenOf(m_Button.transform.position).x, ScreenOf(m_Button.transform.position).y);
        Assert.Equal(new[] { "button_press" }, sounds);
        AdView view = UnityEngine.Object.FindObjectOfType<AdView>();
        Assert.NotNull(view);
        // Only two items appear, because TrainGame's id 2 equals the configured app id.
        RunUntil(() => Loaded(view, 2));
        Assert.Equal(Color.white, view._BG.color);
        Assert.Equal(new Vector4(0, -318, 2000, 516), view._MoveView.GetComponent<UIPanel>().baseClipRegion);
        AdItem[] items = view._MoveView.GetComponentsInChildren<AdItem>();
        Assert.Equal(new[] { "BoatGame", "PlaneGame" }, Array.ConvertAll(items, a => a.name));
        Assert.Equal(-170f, items[0].transform.localPosition.y);
        Assert.Equal(-480f, items[1].transform.localPosition.y);
        Assert.Equal(280, items[1].GetComponent<UITexture>().height);
        Assert.Equal(5, view._MoveView.transform.childCount);

        Vector3 at = ScreenOf(items[1].transform.position);
        Tap(at.x, at.y);
        NumLockView gate = UnityEngine.Object.FindObjectOfType<NumLockView>();
        // (digits[0] + 1) % 10 always differs from digits[0], for example 9 gives 0, so this wrong
        // press must close the gate.
        TapView(gate._Digits[(gate.digits[0] + 1) % 10]);
        Assert.Null(UnityEngine.Object.FindObjectOfType<NumLockView>());
        Tap(at.x, at.y);
        Tap(at.x, at.y); // beside the gate's buttons: the gate holds it, the ad under it opens no second gate
        Assert.Single(UnityEngine.Object.FindObjectsOfType<NumLockView>());
        Assert.Empty(Host.OpenedUrls);
        // The store opens only after the gate is passed. It opens the Google link because of
        // GoogleFree, and one analytics event is named after the ad.
        PassGate();
        Assert.Equal(new[] { "https://store.example/google/3" }, Host.OpenedUrls);
        Assert.Equal(new[] { "Click_PlaneGame" }, FirebaseAnalytics.LoggedEvents);

        at = ScreenOf(view._Close.transform.position);
        Tap(at.x, at.y);
        Assert.Equal(new[] { "button_press", "button_press", "button_press", "button_press" }, sounds);
        Assert.Null(UnityEngine.Object.FindObjectOfType<AdView>());
    }

    [Fact]
    public void TheBinderRefusesAListOfAnUnexpectedType()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            // A List<string> in BinaryFormatter form replaces the list file, so its payload is not
            // the type the ad list loader accepts.
            new BinaryFormatter().Serialize(stream, new List<string> { "AdMessage" });
            m_Server.Files["ad.txt"] = stream.ToArray();
        }
        BuildScene();
        RunUntil(() => Host.Exceptions.Count > 0);
        // The refusal reaches the test as an exception the host recorded, and its base exception
        // names the rejected type.
        Exception refused = Host.Exceptions[0].GetBaseException();
        Assert.IsType<SerializationException>(refused);
        Assert.StartsWith("Unexpected type in ad list: System.Collections.Generic.List`1[[System.String", refused.Message);
        Host.Exceptions.Clear();
        // After the recorded exception is cleared, another second of host time brings no retry:
        // one request only, no message, hidden icons and no click handler.
        Host.Run(1f);
        Assert.Null(AdView.Message);
        Assert.False(m_Icons.activeSelf);
        Assert.Equal(new[] { "http://us.ads-host.example/ad/ad.txt" }, m_Server.Requests);
        Assert.False(ButtonReady());
    }

    [Fact]
    public void OfflineNothingIsFetchedAndTheButtonOpensNoView()
    {
        // NotReachable is set before the scene exists, so no request is ever sent.
        Application.internetReachability = NetworkReachability.NotReachable;
        BuildScene();
        // Even offline the button becomes ready between 0.3 and 0.4 s of host time, but the icons
        // stay hidden.
        Host.Run(0.3f);
        Assert.False(ButtonReady());
        Host.Run(0.1f);
        Assert.True(ButtonReady());
        Assert.False(m_Icons.activeSelf);

        Vector3 at = ScreenOf(m_Button.transform.position);
        // Two taps in the same frame give one press sound. After 0.3 s a third tap sounds again,
        // and no view opens either time.
        Tap(at.x, at.y);
        Tap(at.x, at.y);
        Assert.Equal(new[] { "button_press" }, sounds);
        Host.Run(0.3f);
        Tap(at.x, at.y);
        Assert.Equal(new[] { "button_press", "button_press" }, sounds);
        Assert.Null(UnityEngine.Object.FindObjectOfType<AdView>());
        Assert.Empty(m_Server.Requests);
    }

    [Fact]
    public void OnlineWithAFailedListDownloadTheButtonOpensNoView()
    {
        // With ad.txt gone from the server the list download fails. The button still becomes ready
        // after that single request, but a tap opens nothing.
        m_Server.Files.Remove("ad.txt");
        BuildScene();
        RunUntil(ButtonReady);
        Assert.Equal(new[] { "http://us.ads-host.example/ad/ad.txt" }, m_Server.Requests);
        Tap(ScreenOf(m_Button.transform.position).x, ScreenOf(m_Button.transform.position).y);
        Host.Step();
        Assert.Equal(new[] { "button_press" }, sounds);
        Assert.Null(UnityEngine.Object.FindObjectOfType<AdView>());
    }

    [Fact]
    public void ApplePayInChinaWithOneAdAfterItsOwnShowsThatAdCentredWithItsChineseImageAndAppleLink()
    {
        // ApplePay, country CN and Simplified Chinese lead to the cn host, the Chinese big image
        // and the Apple link, as the requests and the URL below show.
        App.MgrConfig._ExportType = ExportType.ApplePay;
        App.MgrUnlock._CountryCode = "CN";
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        // Type 1 with MaxNum 1, this app's own ad (id 2) first: the one place goes to the other ad.
        m_Server.Files["ad.txt"] = AdServer.Message(new AdMessage { Type = 1, AppMaxNum = 1,
            ADItemMessages = new List<AdItemMessage> { Ad(2, "TrainGame", 250), Ad(3, "PlaneGame", 280) } });
        BuildScene();
        RunUntil(ButtonReady);
        Vector3 at = ScreenOf(m_Button.transform.position);
        Tap(at.x, at.y);
        AdView view = UnityEngine.Object.FindObjectOfType<AdView>();
        RunUntil(() => view._MoveView.GetComponentInChildren<AdItem>() != null &&
            view._MoveView.GetComponentInChildren<AdItem>().GetComponent<UITexture>().mainTexture != null);
        Assert.Equal(new[] { "http://cn.ads-host.example/ad/ad.txt", "http://cn.ads-host.example/ad/img/traingame_ico.jpg",
            "http://cn.ads-host.example/ad/img/planegame_ico.jpg", "http://cn.ads-host.example/ad/img/planegame_cn.jpg" }, m_Server.Requests);
        // The single place holds one item with scrolling off and the item at the world origin. Its
        // height of 230 is PlaneGame's Chinese height, 280 minus 50.
        Assert.Equal(1, view._MoveView.transform.childCount);
        Assert.False(view._MoveView.GetComponent<UIScrollView>().enabled);
        AdItem item = view._MoveView.GetComponentInChildren<AdItem>();
        Assert.Equal(230, item.GetComponent<UITexture>().height);
        Assert.Equal(Vector3.zero, item.transform.position);

        Tap(ScreenOf(Vector3.zero).x, ScreenOf(Vector3.zero).y);
        PassGate();
        Assert.Equal(new[] { "https://store.example/apple/3" }, Host.OpenedUrls);
    }

    [Fact]
    public void AnAllRandomListShowsItsAdsAndADragBringsTheThirdIntoViewForATap()
    {
        // App id 0 matches no ad, so all three can show. The message is changed after the server
        // was built, so it is serialized into Files again.
        App.MgrConfig._AppID = 0;
        m_Message.Type = 2;
        m_Message.GoogleMaxNum = 3;
        m_Server.Files["ad.txt"] = AdServer.Message(m_Message);
        BuildScene();
        RunUntil(ButtonReady);
        Tap(ScreenOf(m_Button.transform.position).x, ScreenOf(m_Button.transform.position).y);
        AdView view = UnityEngine.Object.FindObjectOfType<AdView>();
        RunUntil(() => Loaded(view, 3));
        AdItem[] items = view._MoveView.GetComponentsInChildren<AdItem>();
        // The names are sorted before the comparison, since the test does not fix the order of the
        // items.
        Assert.Equal(new[] { "BoatGame", "PlaneGame", "TrainGame" }, Array.ConvertAll(items, a => a.name).OrderBy(n => n));
        Assert.True(ScreenOf(items[2].transform.position).y < 0);

        // Dragged up by 800 pixels (427 units) the list stops where its 910-high content ends at the clip's 576-unit bottom.
        Vector3 at = ScreenOf(items[1].transform.position);
        Host.Press(at.x, at.y);
        Host.Step();
        Host.Move(at.x, at.y + 800);
        Host.Step();
        Host.Release();
        Host.Step();
        // Press, drag and release opened no gate, so a drag across an item does not count as a
        // tap.
        Assert.Null(UnityEngine.Object.FindObjectOfType<NumLockView>());
        // 288 + 910 - 576 is 622, and the last argument compares to three decimal places.
        Assert.Equal(288 + 910 - 576, view._MoveView.transform.localPosition.y, 3);
        at = ScreenOf(items[2].transform.position);
        // After the drag the third item can be tapped, and the tap opens the gate.
        Tap(at.x, at.y);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<NumLockView>());
    }
}
