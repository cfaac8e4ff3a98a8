/*
 * Tests the rating prompt, the no-network dialog and analytics logging. Each dialog is built
 * inactive with the ScreensTests helpers, given its fields, then activated and run for a frame, so
 * its component wakes with all its references set. The rating test counts starts over three
 * prompts and drives the OK button through the gate to the link; the dialog test locks the scene
 * and closes by handler or to title; the analytics test checks that each event reaches Firebase
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using Spine.Unity;
using UnityEngine;
using Xunit;
using static ScreensTests;

// Rating prompt, no-network dialog, unlock check and analytics.
public class RateTests : GameTest
{
    // The rating prompt as its prefab holds it: OK hidden, one talking animation per language.
    static Rate NewRate()
    {
        // Built inactive so the fields below are set before Rate wakes.
        GameObject root = Inactive("Rate", typeof(Rate));
        Rate rate = root.GetComponent<Rate>();
        rate.OK = Button("OK", root.transform, 2);
        rate.OK.SetActive(false);
        rate._Chinese = Make("Chinese", root.transform);
        rate._Chinese.AddComponent<SkeletonAnimation>();
        rate._English = Make("English", root.transform);
        rate._English.AddComponent<SkeletonAnimation>();
        root.SetActive(true);
        Host.Step();
        return rate;
    }

    [Fact]
    public void TheThirdStartShowsTheRatePromptWhoseGateOpensTheConfiguredLink()
    {
        Camera(true);
        // The first two starts count _RateInterval up to 1 and 2 and show nothing; each prompt is
        // destroyed before the next is built.
        for (int start = 1; start <= 2; start++)
        {
            Rate early = NewRate();
            Assert.Equal(start, early._RateInterval);
            Assert.False(early.OK.activeSelf || early._Chinese.activeSelf || early._English.activeSelf);
            UnityEngine.Object.Destroy(early.gameObject);
        }
        // With Chinese Simplified the third prompt shows OK and the Chinese animation only.
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        Rate rate = NewRate();
        Assert.Equal(3, rate._RateInterval);
        Assert.True(rate.OK.activeSelf && rate._Chinese.activeSelf && !rate._English.activeSelf);
        Spine.AnimationState state = rate._Chinese.GetComponent<SkeletonAnimation>().state;
        List<string> seen = new List<string>();
        // Records the animation name plus its loop flag for 360 frames: the first 120 frames hold
        // only chuxian, not looping, then xipaizi looping, and later at least one of the three
        // other non-looping animations plays.
        for (int i = 0; i < 360; i++, Host.Step()) seen.Add(state.GetCurrent(0).Animation.Name + state.GetCurrent(0).Loop);
        Assert.Equal(new[] { "chuxianFalse", "xipaiziTrue" }, seen.GetRange(0, 120).Distinct());
        Assert.True(seen.Intersect(new[] { "xipaizizayanFalse", "yaotouhuangnaoFalse", "yaotouhuangnaozayanFalse" }).Any());

        // The ApplePay export type selects _RateUrlApplePay as the link.
        App.MgrConfig._ExportType = ExportType.ApplePay;
        App.MgrConfig._RateUrlApplePay = "https://rate.test/apple";
        TapAt(rate.OK.transform);
        Host.Step();
        Assert.Equal("button_press", sounds[sounds.Count - 1]);
        // The tap plays button_press and turns OK away from zero degrees; once the gate is passed
        // the link opens, RateInterval is saved as -3 and the prompt is gone a frame later.
        Assert.NotEqual(0f, rate.OK.transform.localEulerAngles.z);
        PassGate();
        Assert.Equal(new[] { "https://rate.test/apple" }, Host.OpenedUrls);
        Assert.Equal(-3, PlayerPrefs.GetInt("RateInterval"));
        Host.Step();
        Assert.True(rate == null);
    }

    static NoNetwork NewNoNetwork(UnlockView.CloseMode mode, Action cancel)
    {
        GameObject root = Inactive("NoNetwork", typeof(NoNetwork));
        NoNetwork dialog = root.GetComponent<NoNetwork>();
        dialog._Close = Button("Close", root.transform, 3);
        dialog._Chinese = Make("Chinese", root.transform);
        dialog._English = Make("English", root.transform);
        dialog.Init(mode, cancel);
        root.SetActive(true);
        Host.Step();
        return dialog;
    }

    [Fact]
    public void TheNoNetworkDialogLocksTheSceneAndClosesToItsHandlerOrToTitle()
    {
        Camera(true);
        Application.internetReachability = NetworkReachability.NotReachable;
        MgrScene scene = Make("MgrScene").AddComponent<MgrScene>();
        scene.isLock = false;
        Application.systemLanguage = SystemLanguage.Chinese;
        int cancelled = 0;
        // With CancelHandle the close calls the handler once and the dialog is destroyed at once.
        NoNetwork dialog = NewNoNetwork(UnlockView.CloseMode.CancelHandle, () => cancelled++);
        Assert.True(scene.isLock && dialog._Chinese.activeSelf && !dialog._English.activeSelf);
        TapAt(dialog._Close.transform);
        Assert.Equal(1, cancelled);
        Assert.True(dialog == null);

        // French shows the English text. With ReturnTitle the close plays button_press, leaves the
        // handler alone and loads the title within 0.6 s.
        Application.systemLanguage = SystemLanguage.French;
        scene.isLock = false;
        dialog = NewNoNetwork(UnlockView.CloseMode.ReturnTitle, () => cancelled++);
        Assert.True(scene.isLock && dialog._English.activeSelf && !dialog._Chinese.activeSelf);
        TapAt(dialog._Close.transform);
        Assert.Equal(new[] { "button_press", "button_press" }, sounds);
        Host.Run(0.6f);
        Assert.Equal(1, cancelled);
        Assert.Equal(new[] { "title" }, scenes);
    }

    [Fact]
    public void EachAnalyticsEventReachesFirebaseOnce()
    {
        GameObject go = Inactive("FireBaseLog", typeof(FireBaseLog));
        go.GetComponent<FireBaseLog>()._Name = "Enter_Choose";
        go.SetActive(true);
        // Nothing is logged right at activation; Enter_Choose is there after 1 s, and a direct
        // LogEvent adds End_Exp1 after it.
        Assert.Empty(FirebaseAnalytics.LoggedEvents);
        Host.Run(1f);
        FireBaseAnalytic.LogEvent("End_Exp1");
        Assert.Equal(new[] { "Enter_Choose", "End_Exp1" }, FirebaseAnalytics.LoggedEvents);
    }
}
