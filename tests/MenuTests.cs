/*
 * Drives the splash and menu scenes through the Play harness: each test seeds prefs, boots a
 * scene, taps objects by name, advances time, then reads back prefs, labels, sprites and which
 * objects exist. Prefs persist across reboots within a test, so later steps build on earlier
 * purchases and toggles. Each test starts from its own empty prefs folder.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The splash and the main menu.</summary>
public class MenuTests : Play
{
    [Fact]
    public void SplashFadesInThenOpensTheMenuWithTheAdCounterAtOne()
    {
        // The stale counter of 9 must be reset to 1 by the splash.
        Prefs(("AdFrequency", 9));
        Engine.Boot("Splash");
        var splash = Find("SplashImage").GetComponent<Image>().canvasRenderer;
        // The fade is checked near its midpoint, alpha about 0.5 after 0.75 s, then fully opaque
        // by 1.75 s.
        Engine.Wait(0.75f);
        Assert.InRange(splash.GetAlpha(), 0.45f, 0.55f);
        Engine.Wait(1f);
        Assert.Equal(1f, splash.GetAlpha());
        Assert.Equal(1, PlayerPrefs.GetInt("AdFrequency"));
        // The menu scene takes over 4 s after boot, counting 0.75 + 1 + 2.25.
        Engine.Wait(2.25f);
        Assert.Equal("STB", Engine.SceneName);
    }

    [Fact]
    public void FirstMenuSeedsPrefsShowsBestAndSignsIn()
    {
        // No Prefs call here, so the empty prefs file makes this a first run and the menu seeds
        // Sound and NoOfLives itself.
        Engine.Boot("STB");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.True(PlayerPrefs.HasKey("NoOfLives"));
        Assert.Equal("Best Score: 0", TextOf("BestScore"));
        Assert.Equal("SoundOn", SpriteOf("Sound"));
        // SoundText doubles as the status line, first reporting sign-in and blanking to a single
        // space about 3 s later.
        Assert.Equal("Logged In", TextOf("SoundText"));
        Assert.True(Social.localUser.authenticated);
        Assert.False(Shown("ShopAlert"));
        Engine.Wait(3.1f);
        Assert.Equal(" ", TextOf("SoundText"));

        // 600 switches cover the 500 a first unbought ball costs, so the shop alert lights; NoAds
        // hides the ad button.
        Prefs(("Best", 42), ("TotalSwitches", 600), ("NoAds", 1), ("Sound", 0));
        Engine.Boot("STB");
        Assert.Equal("Best Score: 42", TextOf("BestScore"));
        Assert.Equal("SoundOff", SpriteOf("Sound"));
        Assert.True(Shown("ShopAlert"));
        Assert.False(Shown("AdButton"));
    }

    [Fact]
    public void EscapeClosesOnePanelAPressAndCreditsGoBackToSettings()
    {
        Engine.Boot("STB");
        Tap("Settings");
        Tap("Credits");
        Assert.True(Shown("CreditsPanel"));
        Assert.False(Shown("SettingPanel"));
        // Each Escape closes only the topmost panel: credits fall back to settings before settings
        // close.
        Engine.Key(KeyCode.Escape);
        Assert.False(Shown("CreditsPanel"));
        Assert.True(Shown("SettingPanel"));
        Engine.Key(KeyCode.Escape);
        Assert.False(Shown("SettingPanel"));

        Tap("Shop");
        Engine.Key(KeyCode.Escape);
        Assert.False(Shown("ShopPanel"));
        Tap("Missions");
        Engine.Key(KeyCode.Escape);
        Assert.False(Shown("MissionView"));
        // The missions view hides the ad button, and closing it brings the button back.
        Assert.True(Shown("AdButton"));
    }

    [Fact]
    public void SoundOffMutesWhatObeysItAndTheStatusClears()
    {
        Prefs(("NoOfPlaysFromStarting", 11), ("Sound", 1));
        Engine.Boot("STB");
        Engine.Wait(3.1f);
        Tap("Sound");
        Assert.Equal("Sound Turned OFF", TextOf("SoundText"));
        Assert.Equal("SoundOff", SpriteOf("Sound"));
        // Turning sound off stops the menu music at once.
        Assert.False(Find("MainMenu").GetComponent<AudioSource>().isPlaying);
        Engine.Wait(3f);
        Assert.Equal(" ", TextOf("SoundText"));

        Tap("Play");
        // The off setting carries into the run, where the scene's source is muted and the ball's
        // sound stays silent after a swipe.
        Assert.True(Find("Audio Source").GetComponent<AudioSource>().mute);
        Engine.Swipe(100);
        Assert.False(Find("FirstBall").GetComponent<AudioSource>().isPlaying);

        // Sound is still 0 from the earlier tap, so this tap turns it back on.
        Engine.Boot("STB");
        Tap("Sound");
        Assert.Equal("Sound Turned ON", TextOf("SoundText"));
        Assert.True(Find("MainMenu").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ShopBuysWithSwitchesAndTheChosenBallIsPlayed()
    {
        Prefs(("TotalSwitches", 1200), ("NoOfPlaysFromStarting", 11));
        Engine.Boot("STB");
        Tap("Shop");
        Assert.Equal("Switches Avail: 1200", TextOf("SwitchesText"));
        Tap("RainbowBall");
        // The rainbow ball costs 500, since 1200 − 700 = 500, and buying it also grants one life
        // and marks it bought.
        Assert.Equal((700, 1, 1), (PlayerPrefs.GetInt("TotalSwitches"), PlayerPrefs.GetInt("NoOfLives"), PlayerPrefs.GetInt("isRainbowBallBuyed")));
        Assert.Equal("Total lives: 1", TextOf("NoOfLivesText"));
        Assert.Equal("BallRainbow", SpriteOf("ShopDisplayBallSprite"));
        Assert.False(Shown("ShopAlert"));
        // Tapping an owned ball only selects it again.
        Tap("RainbowBall");
        Assert.Equal("Item Selected", TextOf("WarningText"));
        Tap("BlueBall");
        Assert.Equal("BallBlue", SpriteOf("ShopDisplayBallSprite"));

        Tap("ShopCancel");
        Tap("Play");
        // The ball chosen in the shop is the sprite the run's ball uses.
        Assert.Equal("BallBlue", SpriteOf("FirstBall"));

        Prefs(("TotalSwitches", 320));
        Engine.Boot("STB");
        Tap("Shop");
        // The purchase persisted, so the bought ball's price label is blanked.
        Assert.Equal(" ", Find("RainbowBall").GetComponentInChildren<Text>().text);
        Tap("RedBall");
        // The red ball costs 1500, since 320 + 1180 = 1500.
        Assert.Equal("Needed more 1180 to buy this!", TextOf("WarningText"));
        Engine.Wait(3.1f);
        Assert.Equal(" ", TextOf("WarningText"));
    }

    [Fact]
    public void ShopAlertFollowsTheFirstUnboughtBall()
    {
        // With rainbow owned, 1400 is short of the next ball's 1500, while 6000 affords it; owning
        // red, yellow and grey too clears the alert.
        Prefs(("isRainbowBallBuyed", 1), ("TotalSwitches", 1400));
        Engine.Boot("STB");
        Assert.False(Shown("ShopAlert"));
        Prefs(("TotalSwitches", 6000));
        Engine.Boot("STB");
        Assert.True(Shown("ShopAlert"));
        Prefs(("isRedBallBuyed", 1), ("isYellowBallBuyed", 1), ("isGreyBallBuyed", 1));
        Engine.Boot("STB");
        Assert.False(Shown("ShopAlert"));
    }

    [Fact]
    public void MissionsViewMarksDoneMissionsAndAButtonShowsItsText()
    {
        Prefs(("Objective1", 1), ("Objective50", 1));
        Engine.Boot("STB");
        Tap("Missions");
        Assert.False(Shown("AdButton"));
        Assert.Equal("MissionDone", SpriteOf("Objective1"));
        Assert.Equal("MissionDone", SpriteOf("Objective50"));
        Assert.Equal("Objective2", SpriteOf("Objective2"));
        // Done missions hide their first child, while undone ones keep it and their own sprite.
        Assert.False(Find("Objective1").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Find("Objective2").transform.GetChild(0).gameObject.activeSelf);

        Tap("Objective47");
        Assert.Equal("Mission47: 350 Switches Under 750", TextOf("MissionText"));
        Tap("MissionTextCancel");
        Assert.False(Shown("MissionTextPanel"));
        Tap("MissionsBack");
        Assert.False(Shown("MissionView"));
        Assert.True(Shown("AdButton"));
    }

    [Fact]
    public void NoAdsStaysUnpaidUntilTheStorePays()
    {
        Engine.Boot("STB");
        // Without a paying store the tap grants nothing.
        Tap("AdButton");
        Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));
        Assert.True(Shown("AdButton"));

        UnityPurchasing.paid = true;
        Tap("AdButton");
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
        // The button disappears only when the menu is rebuilt.
        Assert.True(Shown("AdButton"));
        Engine.Boot("STB");
        Assert.False(Shown("AdButton"));
        Tap("Missions");
        Tap("MissionsBack");
        Assert.False(Shown("AdButton"));
    }

    [Fact]
    public void FulfillGrantsOnlyTheNoAdsProduct()
    {
        Engine.Boot("STB");
        var menu = Find("MainMenu").GetComponent<MainMenuScript>();
        // Only the no-ads product id sets NoAds.
        menu.Fulfill(new Product("other"));
        Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));
        menu.Fulfill(new Product("noads_25"));
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
    }

    [Fact]
    public void SocialLinksOpenTheirAddresses()
    {
        Engine.Boot("STB");
        Tap("Facebook");
        Tap("Google");
        Tap("Twitter");
        // Opened links are written to the console, which the harness captures in printed.
        Assert.Contains("https://www.facebook.com/solrivio/", printed.ToString());
        Assert.Contains("https://plus.google.com/100000000000000000000", printed.ToString());
        Assert.Contains("https://twitter.com/fensalix", printed.ToString());
    }

    [Fact]
    public void LeaderboardShowsAndAchievementsSignsInAgain()
    {
        Engine.Boot("STB");
        Tap("Leaderboard");
        Assert.Contains("(leaderboard", printed.ToString());
        Tap("Achievements");
        // Achievements re-runs sign-in, reported on the status line.
        Assert.Equal("Authenticated", TextOf("SoundText"));
    }
}
