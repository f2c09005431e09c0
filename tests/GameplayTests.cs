/*
 * Plays whole runs of the Gameplay scene through the Engine player loop and checks what a player
 * would see and what gets saved. Most tests begin with StartRun from the Play base class,
 * sometimes with PlayerPrefs pairs, then move time on with Engine.Wait or Engine.Frame and feed
 * input with Engine.Swipe, Tap, Pickup and Hit. Between steps they read screen texts, sprite
 * names, PlayerPrefs and the game's static fields, and they write UIScript.Score, Player.switches
 * or StaticClass.inactiveWeapon directly to reach a state quickly. Static fields are not tied to a
 * scene, so after a second StartRun the tests set again what they need. The nested Online class
 * makes HTTP GETs answer 200 for the tests that need the game online.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>A run in the Gameplay scene, started from the menu.</summary>
public class GameplayTests : Play
{
    /// <summary>
    /// Builds PlayerPrefs pairs that mark the first missions as done: Done(2) gives ("Objective1",
    /// 1), ("Objective2", 1) and ("GameInitialKey", 1), so a run started with it begins at mission
    /// 3.
    /// </summary>
    static (string, int)[] Done(int missions)
        => Enumerable.Range(1, missions).Select(i => ("Objective" + i, 1)).Append(("GameInitialKey", 1)).ToArray();

    /// <summary>
    /// Looks the three lane objects up anew on each read, so it still works after a replay loads a
    /// new scene.
    /// </summary>
    static BallScript[] Balls => new[] { "FirstBall", "SecondBall", "ThirdBall" }.Select(b => Find(b).GetComponent<BallScript>()).ToArray();

    /// <summary>
    /// Counts pool entries whose own activeSelf flag is set; a parent's state is not considered.
    /// </summary>
    static int Active(System.Collections.Generic.List<GameObject> pool) => pool.Count(o => o.activeSelf);

    [Fact]
    public void PlayOpensTheGame()
    {
        StartRun();
        Assert.Equal("Gameplay", Engine.SceneName);
        Assert.Equal("Mission1:   Score 10 ", TextOf("MissionText"));
        Assert.Equal("BallDefault", SpriteOf("FirstBall"));
        // At the start only the first lane shows the ball sprite; the third has none.
        Assert.Null(SpriteOf("ThirdBall"));
    }

    [Fact]
    public void TheBallRunsItsSinePathWhileScoreSpeedCameraAndMusicFollow()
    {
        StartRun();
        var ball = Find("FirstBall").GetComponent<BallScript>();
        Engine.Wait(1);
        Assert.Equal("1", TextOf("ScoreText"));
        Assert.InRange(ball.transform.position.x, 2, 10);
        Assert.NotEqual(9f, ball.transform.position.y);
        Assert.True(Find("Main Camera").transform.position.x > 2);
        // After one second the music stands near 0.6 and the speed is 0.2; setting the score to 16
        // and then 51 gives the next tiers, 0.3 and 0.4, and the short waits leave the scripts a
        // few frames to react.
        Assert.InRange(Find("Audio Source").GetComponent<AudioSource>().volume, 0.55f, 0.65f);
        Assert.Equal(0.2f, ball.horizontalSpeed);
        UIScript.Score = 16;
        Engine.Wait(0.05f);
        Assert.Equal(0.3f, ball.horizontalSpeed);
        UIScript.Score = 51;
        Engine.Wait(0.05f);
        Assert.Equal(0.4f, ball.horizontalSpeed);
        Assert.True(Shown("Celebration(Clone)"));
    }

    [Fact]
    public void SwipesCycleTheLanesAndCountSwitches()
    {
        StartRun();
        // An up swipe moves the ball from FirstBall to ThirdBall, then SecondBall, then back, and
        // a down swipe goes the other way; each lane left behind loses its sprite and collider, as
        // the checks on SecondBall show.
        foreach (var (dy, lane) in new[] { (100, "ThirdBall"), (100, "SecondBall"), (100, "FirstBall"), (-100, "SecondBall"), (-100, "ThirdBall"), (-100, "FirstBall") })
        {
            Engine.Swipe(dy);
            Assert.Equal(lane, Ball.name);
            Assert.Equal("BallDefault", SpriteOf(lane));
            Assert.True(Ball.GetComponent<CircleCollider2D>().enabled);
        }
        Assert.Null(SpriteOf("SecondBall"));
        Assert.False(Find("SecondBall").GetComponent<CircleCollider2D>().enabled);
        Assert.Equal("6", TextOf("SwitchesText"));
        Assert.True(Find("FirstBall").GetComponent<AudioSource>().isPlaying);
        // A 40-unit swipe is too short to count, so the tally stays at the six real switches.
        Engine.Swipe(40);
        Assert.Equal(6, Player.switches);
    }

    [Fact]
    public void FirstPlaysPauseForTheTutorialUntilASwipe()
    {
        // A fresh boot goes through the menu with no prefs set, so this play counts as a first one
        // and the tutorial panel appears.
        Engine.Boot("STB");
        Tap("Play");
        Assert.True(Shown("TutorialPanel"));
        Engine.Wait(5.5f);
        // After 5.5 seconds the tutorial has frozen time; the next swipe sets timeScale back to 1,
        // and the frame after it hides the text.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Swipe Up or Down to Switch the ball", TextOf("TutorialText"));
        Assert.True(Shown("TutorialHand"));
        Engine.Swipe(100);
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("TutorialText"));
        Assert.Equal(1, PlayerPrefs.GetInt("NoOfPlaysFromStarting"));
        // Cleared so that no hazard ends the run during the next second, in which the score must
        // reach 10.
        StaticClass.inactiveWeapon = false;
        Engine.Wait(1);
        Assert.True(UIScript.Score >= 10);
        Assert.False(Shown("TutorialPanel"));
    }

    [Fact]
    public void HazardsComeFromThePoolsOnTimeAndGoAfterEightSeconds()
    {
        StartRun();
        StaticClass.inactiveWeapon = false; // hazards pass through the ball, so none ends the run
        var pools = ObjectPooler.current;
        // Exactly one object from the first pool is active right after the start; that one must be
        // gone 8.1 seconds later.
        Assert.Equal(1, Active(pools.pooledObjects1));
        var first = pools.pooledObjects1.First(o => o.activeSelf);
        // A collectable placed far off at x = -50 must be destroyed by then as well; the stub's ==
        // treats a destroyed object as null.
        var collectable = UnityEngine.Object.Instantiate(Find("GameManager").GetComponent<WeaponGeneration>().CollectableObject, new Vector3(-50, 0, 0), Quaternion.identity);
        Engine.Wait(1.6f);
        // Two hazards are live after 1.6 seconds and five after 8.1.
        Assert.Equal(2, Count("Weapon"));
        Engine.Wait(6.5f);
        Assert.False(first.activeSelf);
        Assert.True(collectable == null);
        Assert.Equal(5, Count("Weapon"));
        // Runs at most 1800 frames until the third pool puts out an object, which must come with a
        // QuadWarning on screen.
        for (int i = 0; i < 60 * 30 && Active(pools.pooledObjects3) == 0; i++) Engine.Frame();
        Assert.Contains("QuadWarning", Screen);

        StartRun();
        StaticClass.inactiveWeapon = false;
        // At a score of 101, five hazards are live after only 4.6 seconds, against 8.1 at the
        // start of a run.
        UIScript.Score = 101;
        Engine.Wait(4.6f);
        Assert.Equal(5, Count("Weapon"));
    }

    [Fact]
    public void CollectablesAddFiveAndStageTheBoostButton()
    {
        // With mission 1 done, each pickup counts one collectable and adds 5 to the score; the
        // score may already hold 0 or 1 from elapsed time, hence 5 to 6.
        StartRun(Done(1));
        Pickup();
        Assert.Equal(1, StaticClass.CollectableCount);
        Assert.InRange(UIScript.Score, 5, 6);
        Assert.Contains("PopupText(Clone) \"+5\"", Screen);
        Pickup();
        // The boost button's sprite tracks the pickups: Boost1 after 2, Boost2 after 4 and Boost5
        // after 10, when the mission line says the boost is ready; two seconds later that line is
        // cleared to a single space.
        Assert.Equal("Boost1", SpriteOf("FastButton"));
        Pickup();
        Pickup();
        Assert.Equal("Boost2", SpriteOf("FastButton"));
        for (int i = 0; i < 6; i++) Pickup();
        Assert.Equal("Boost5", SpriteOf("FastButton"));
        Assert.Equal("Boost Available", TextOf("MissionText"));
        Engine.Wait(2);
        Assert.Equal(" ", TextOf("MissionText"));
    }

    [Fact]
    public void BoostSpeedsUpScoresFourTimesAndMakesHazardsHarmless()
    {
        StartRun(Done(3));
        for (int i = 0; i < 10; i++) Pickup();
        // With ten pickups the boost button fires: all three lanes run at 1.5, the score step is
        // 0.12, four times the normal 0.03, the background changes and the collectable count drops
        // to 0.
        Tap("FastButton");
        Assert.All(Balls, b => Assert.Equal(1.5f, b.horizontalSpeed));
        Assert.Equal(0.12f, UIScript.ScoreIncreaser);
        Assert.Equal("BoostBackground", SpriteOf("Background"));
        Assert.Equal(0, StaticClass.CollectableCount);
        // A hit during the boost leaves the ball alive; three seconds on, speed and score step are
        // back, and once the boost has ended a hit kills.
        Hit();
        Assert.True(StaticClass.isBallAlive);
        Engine.Wait(3);
        Assert.All(Balls, b => Assert.Equal(0.4f, b.horizontalSpeed));
        Assert.Equal(0.03f, UIScript.ScoreIncreaser);
        Engine.Wait(3);
        Hit();
        Assert.False(StaticClass.isBallAlive);
    }

    [Fact]
    public void AHitWithNoLivesEndsTheRunAndSavesTheTotals()
    {
        // Starts with 300 saved switches and a best of 1, so two swipes should leave 302 saved and
        // the run's score as the new best.
        StartRun(("TotalSwitches", 300), ("Best", 1));
        Engine.Swipe(100);
        Engine.Swipe(100);
        Engine.Wait(1);
        Hit();
        Assert.False(StaticClass.isBallAlive);
        Assert.Contains("(the phone vibrates)", printed.ToString());
        Assert.True(Shown("Explosion(Clone)"));
        Engine.Wait(0.1f);
        // Within 0.1 second of the hit the bar Bar0 has left its starting y of 14.
        Assert.NotEqual(14f, Find("Bar0").transform.localPosition.y);
        Engine.Wait(1);
        int score = (int)UIScript.Score;
        // One second later the totals are saved and shown; a second after that the score and best
        // counts have finished, the music is silent and the camera's count-up sound is disabled.
        Assert.Equal((302, score), (PlayerPrefs.GetInt("TotalSwitches"), PlayerPrefs.GetInt("Best")));
        Assert.Equal(("2", "302"), (TextOf("Switches"), TextOf("TotalSwitches")));
        Assert.False(Shown("Bar0"));
        Engine.Wait(1);
        Assert.Equal((score.ToString(), score.ToString()), (TextOf("Score"), TextOf("Best")));
        Assert.Equal(0, Find("Audio Source").GetComponent<AudioSource>().volume);
        Assert.False(Find("Main Camera").GetComponent<AudioSource>().enabled);

        StartRun();
        Hit(); // a final score of 0: the count-up sound stops all the same
        Engine.Wait(0.1f);
        Assert.False(Find("Main Camera").GetComponent<AudioSource>().enabled);
    }

    [Fact]
    public void ALifeResumesTheRunAndCancelEndsIt()
    {
        StartRun(("NoOfLives", 1));
        // With one life, a hit pauses the game and shows the remaining count of 1; UseLife spends
        // it and resumes the run with the ball back and alive.
        Hit();
        Assert.Equal("1", TextOf("LifeRemainingPanelText"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Shown("FirstBall"));
        Tap("UseLife");
        Assert.Equal(0, PlayerPrefs.GetInt("NoOfLives"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("FirstBall") && StaticClass.isBallAlive);
        Assert.False(Shown("LifeRemainingPanel"));

        // Two lives and 100 switches are stored mid-run; Cancel ends the run without spending a
        // life, and two swipes should bring the total to 102.
        Prefs(("NoOfLives", 2), ("TotalSwitches", 100));
        Engine.Swipe(100);
        Engine.Swipe(100);
        Hit();
        Tap("Cancel");
        Assert.True(Shown("GameOverPanel"));
        Assert.False(StaticClass.isBallAlive);
        Assert.Equal(2, PlayerPrefs.GetInt("NoOfLives"));
        Engine.Wait(3); // the second lane's own death sequence must not add the switches again
        Assert.Equal(102, PlayerPrefs.GetInt("TotalSwitches"));
    }

    /// <summary>Answers 200 on 127.0.0.1 and points HttpClient.DefaultProxy there, so the game finds itself online.</summary>
    sealed class Online : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, read back from LocalEndpoint for the proxy
        /// address.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public Online()
        {
            listener.Start();
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            Task.Run(Serve);
        }

        async Task Serve()
        {
            // Answers at most 20 connections, then stops accepting.
            for (int i = 0; i < 20; i++)
            {
                using var client = await listener.AcceptTcpClientAsync();
                var stream = client.GetStream();
                // Reads once, up to 8192 bytes, without parsing; the reply is the same whatever
                // was asked.
                await stream.ReadAsync(new byte[8192]);
                await stream.WriteAsync("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"u8.ToArray());
            }
        }

        public void Dispose() => listener.Stop();
    }

    [Fact]
    public void OnlineTheFirstHitOffersAnAdThatRevivesTheBalls()
    {
        using var online = new Online();
        StartRun();
        Engine.Wait(0.1f);
        Hit();
        Assert.True(Shown("AdPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Shown("FirstBall"));
        // With no lives stored, UseLife only opens the no-life panel, and Cancel closes it again.
        Tap("UseLife");
        Assert.True(Shown("NoLifePanel"));
        Tap("Cancel");
        Assert.False(Shown("NoLifePanel"));
        // Watching the ad brings all three lanes back, closes the panel and unfreezes time; the
        // next hit goes straight to game over.
        Tap("VideoAd");
        Assert.Contains("(ad shown: rewardedVideo)", printed.ToString());
        Assert.True(Shown("FirstBall") && Shown("SecondBall") && Shown("ThirdBall"));
        Assert.False(Shown("AdPanel"));
        Assert.Equal(1, Time.timeScale);
        Hit();
        Assert.True(Shown("GameOverPanel"));
    }

    [Fact]
    public void EverySeventhHitShowsAnAdUnlessNoAds()
    {
        // With a stored AdFrequency of 6, the first hit shows no ad and the hit after a replay
        // shows one.
        StartRun(("AdFrequency", 6));
        Hit();
        Assert.DoesNotContain("(ad shown", printed.ToString());
        Tap("Replay");
        Hit();
        Assert.Contains("(ad shown: rewardedVideo)", printed.ToString());
        // At 14 with NoAds set, the third hit shows none: splitting the log on the marker leaves
        // exactly one piece after the first.
        Prefs(("AdFrequency", 14), ("NoAds", 1));
        Tap("Replay");
        Hit();
        Assert.Single(printed.ToString().Split("(ad shown").Skip(1));
    }

    [Fact]
    public void MissionOneIsDoneAtTenAndTheGameOverShowsTheNext()
    {
        StartRun();
        StaticClass.inactiveWeapon = false; // no hazard ends the run before the score gets there
        // Runs at most 600 frames until the mission line reports mission 1 done; the score must
        // have reached 10 and Objective1 be saved.
        for (int i = 0; i < 60 * 10 && TextOf("MissionText") != " Mission Done"; i++) Engine.Frame();
        Assert.True(UIScript.Score >= 10);
        Assert.Equal(1, PlayerPrefs.GetInt("Objective1"));
        // One frame later the award text appears and the player holds 25 switches.
        Engine.Frame();
        Assert.Equal("Awarded 25 Switches", TextOf("MissionText"));
        Assert.Equal(25, Player.switches);
        // Hazards are made deadly again so that Hit ends the run; after the game over the next
        // mission and the 25 saved switches show.
        StaticClass.inactiveWeapon = true;
        Hit();
        Engine.Wait(1.1f);
        Assert.True(Shown("MissionCompleteImage"));
        Assert.Equal("\t\tMission2:   25 Switches", TextOf("Objective2Text"));
        Assert.Equal(25, PlayerPrefs.GetInt("TotalSwitches"));
    }

    [Fact]
    public void MissionRulesTimeIdleMissionsAndCountBoostsNotPickups()
    {
        // Missions 16 and 28 each run a timer, which reads 3 after 3.1 seconds.
        foreach (int done in new[] { 15, 27 })
        {
            StartRun(Done(done));
            Engine.Wait(3.1f);
            Assert.Equal("Timer: 3", TextOf("TimerText"));
        }

        StartRun(Done(35));
        Assert.Equal("Mission36: 125 Switches Under 250", TextOf("MissionText"));

        // With mission 19 next, a pickup followed by a score of 250 completes it.
        StartRun(Done(18));
        Pickup();
        UIScript.Score = 250;
        Engine.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("Objective19"));

        // After ten pickups and a boost, the same score leaves mission 19 undone.
        StartRun(Done(18).Append(("Objective19", 0)).ToArray());
        for (int i = 0; i < 10; i++) Pickup();
        Tap("FastButton");
        UIScript.Score = 250;
        Engine.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("Objective19"));

        StartRun(Done(49));
        // With 49 missions done, 1500 switches complete the fiftieth, and the game over then shows
        // an empty next-mission line.
        Player.switches = 1500;
        Engine.Frame();
        Hit();
        Engine.Wait(1.1f);
        Assert.Equal(("\t\t ", 1), (TextOf("Objective2Text"), PlayerPrefs.GetInt("Objective50")));
        Tap("Replay"); // all fifty done: the run starts with no mission
        // No exception may reach the log when the run starts with every mission done.
        Assert.DoesNotContain("Exception", System.IO.File.ReadAllText(System.IO.Path.Combine(Engine.DataFolder, "Player.log")));
    }

    [Fact]
    public void GameOverReplaysExitsAndReportsTheScore()
    {
        StartRun();
        Engine.Wait(2);
        Hit();
        Engine.Wait(1.1f);
        // The leaderboard lists the best-score board with the run's score as a whole number.
        Tap("Leaderboard");
        Assert.Contains($"{GPGSIds.leaderboard_best_score}: {(int)UIScript.Score}", printed.ToString());
        // Replay reloads Gameplay with a live ball and no game-over panel; Exit after the next hit
        // goes back to the STB scene.
        Tap("Replay");
        Assert.Equal("Gameplay", Engine.SceneName);
        Assert.True(StaticClass.isBallAlive);
        Assert.False(Shown("GameOverPanel"));
        Hit();
        Tap("Exit");
        Assert.Equal("STB", Engine.SceneName);
    }
}
