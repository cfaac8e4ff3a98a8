/*
 * Checks the start-up flow: the splash plays its sounds and then loads logo, and the intro loads
 * title, either on its own or at once on a tap.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashPlaysItsSoundsThenLoadsLogoAndTheIntroLoadsTitle()
    {
        GameObject splash = new GameObject("SplashScreen");
        GameObject calsafen = new GameObject("Calsafen");
        splash.AddComponent<SplashScreen>()._Calsafen = calsafen;

        // The five splash sounds play in order within 3.5 seconds; Calsafen reaches y -15 by 4.2
        // seconds, and logo loads between 4.2 and 4.4.
        Host.Run(3.5f);
        Assert.Equal(new[] { "fenrivex_idea", "fenrivex_aha", "fenrivex_water", "fenrivex_new_brand", "fenrivex_end" }, sounds);
        Host.Run(0.7f);
        Assert.Equal(-15f, calsafen.transform.position.y, 2);
        Assert.Empty(scenes);
        Host.Run(0.2f);
        Assert.Equal(new[] { "logo" }, scenes);

        new GameObject("StartMovie").AddComponent<StartMovieController>();
        // Welcome plays within 4.2 seconds, and title loads before 5.2.
        Host.Run(4.2f);
        Assert.Contains("welcome", sounds);
        Assert.Single(scenes);
        Host.Run(1f);
        Assert.Equal(new[] { "logo", "title" }, scenes);
    }

    [Fact]
    public void ATapOnTheIntroLoadsTitleAtOnce()
    {
        new GameObject("StartMovie").AddComponent<StartMovieController>();
        Host.Run(1f);
        Assert.True(App.MgrAudio.IsPlaying("welcome"));
        // The tap stops welcome at once; title loads within 0.6 seconds, and five more seconds
        // bring no second load.
        Tap(500, 500);
        Assert.False(App.MgrAudio.IsPlaying("welcome"));
        Host.Run(0.6f);
        Assert.Equal(new[] { "title" }, scenes);
        Host.Run(5f);
        Assert.Single(scenes);
    }
}
