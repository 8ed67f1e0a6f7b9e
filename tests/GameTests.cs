/*
 * Runs the game scene through scripted steps and checks spawning, pausing, extra lives, game over
 * scores, restarts, sharing, survival limits, ratings, adverts, adaptive difficulty and the server
 * setup. A test either uses the world it is given or calls Boot with a setup action. It sets
 * tuning values with Remote, starts a run with Play and feeds text steps to Do, such as "wait s",
 * "tap path method args", "focus off" and "key Escape". Die ends the run. Assertions read scene
 * objects through Find, Live and Text, PlayerPrefs, the records in GameSparksServer, and the
 * printed log through Has and Count. Restart taps the game over screen's restart button, so it
 * must follow a Die.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Core;
using GameSparks.RT;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests : World
{
    /// <summary>
    /// Takes alternating key and value arguments. For example, Remote("A", 1, "B", 2) sets A to 1
    /// and B to 2. It calls ForceUpdate once, after every pair is set. Keys must be strings or the
    /// cast throws. An odd count of arguments throws when kv[i + 1] runs past the end.
    /// </summary>
    static void Remote(params object[] kv)
    {
        for (int i = 0; i < kv.Length; i += 2)
            RemoteSettings.Set((string)kv[i], kv[i + 1]);
        RemoteSettings.ForceUpdate();
    }

    /// <summary>
    /// Matches root objects by exact name and keeps only those active in the hierarchy, so objects
    /// switched off by Hide no longer count.
    /// </summary>
    static List<GameObject> Live(string name) => Host.Roots.Where(g => g.name == name && g.activeInHierarchy).ToList();

    /// <summary>
    /// Switching off the objects already present lets a later Live call see only objects spawned
    /// after this point. Tests use this to show that a spawner has stopped or has fired again.
    /// </summary>
    static void Hide(params string[] names)
    {
        foreach (string n in names)
            Live(n).ForEach(g => g.SetActive(false));
    }

    /// <summary>
    /// Only x changes. y stays 0 and z stays -1, which is where a reset puts the ball, so spawners
    /// that follow the ball's side see it at a known place.
    /// </summary>
    static void Ball(float x) => Find("Ball").transform.position = new Vector3(x, 0, -1);

    static GameSparksServer.Player Me => GameSparksServer.Players[0];

    static string Scene => SceneManager.GetActiveScene().name;

    static string Sprite(string path) => Find(path).GetComponent<Image>().sprite.name;

    /// <summary>
    /// A pop-up counts as open while its object exists under UICanvas. Closing one destroys it, so
    /// Find then returns null.
    /// </summary>
    static bool Open(string popUp) => Find("UICanvas/" + popUp) != null;

    bool Has(string s) => Printed.ToString().Contains(s);

    /// <summary>
    /// The number of pieces after splitting, minus one, counts non-overlapping matches. For
    /// example, "a X b X" split on "X" gives three pieces, which means two matches.
    /// </summary>
    int Count(string s) => Printed.ToString().Split(s).Length - 1;

    // A new world with the difficulty saved, the tuning values set, in a normal game.
    static void Game(int difficulty, params object[] remote)
    {
        // The saved difficulty is written inside Boot's setup action, so it is already in
        // PlayerPrefs when the new world runs.
        Boot(() => PlayerPrefs.SetInt("Difficulty", difficulty));
        Remote(remote);
        Play();
    }

    const string Over = "UICanvas/GameOverButtons/";
    const string Normal = Over + "NormalModeObjects/";

    /// <summary>
    /// The timings follow from the tuning values: one spike and one coin per second, wind on every
    /// roll, and a level every 7 s.
    /// </summary>
    [Fact]
    public void Spawning_SpikesOnSideOfBall_Wind_Coins_Bubbles_LevelUp_Stop()
    {
        Remote("TimeToNextLevel", 7, "EasySpikeDelay", 1, "EasyWindChance", 100, "CoinSpawnDelay", 1);
        Play();
        // The ball sits left of centre, so spikes are expected on the left only.
        Ball(-2);
        Do("wait 6.4");
        List<GameObject> spikes = Live("Spike");
        Assert.NotEmpty(spikes);
        // With the ball at x -2, every spike lies beyond x -2.8 and is drawn unflipped. The spike
        // side test puts the ball at +2 and gets the mirror case.
        Assert.All(spikes, s => Assert.True(s.transform.position.x < -2.8f && !s.GetComponent<SpriteRenderer>().flipX));
        Assert.NotEmpty(Live("WindZone"));
        Assert.NotEmpty(Live("Coin"));
        Assert.NotEmpty(Live("Bubble"));
        // After 6.4 s the 7 s level timer has not run out. One more second takes it to 7.4 s, so
        // the level moves to medium, fires the star's trigger and grants Level2.
        Assert.Equal("easy", Sprite("UICanvas/DifficultyImage"));
        Do("wait 1");
        Assert.Equal("medium", Sprite("UICanvas/DifficultyImage"));
        Assert.Contains("LevelUpTrigger", Find("UICanvas/DifficultyStar").GetComponent<Animator>().Triggers);
        Assert.Contains("Level2", Me.Achievements);
        // After each spawner is stopped, existing objects are hidden and 5 s pass, none of the
        // four kinds reappears, so no spawn was still queued.
        Do("tap ObstacleManager StopObstacleSpawn", "tap CoinManager StopCoinSpawn", "tap BubbleManager CancelBubbleSpawn");
        string[] all = { "Spike", "WindZone", "Coin", "Bubble" };
        Hide(all);
        Do("wait 5");
        Assert.All(all, n => Assert.Empty(Live(n)));
    }

    [Fact]
    public void Pause_FocusLoss_FreezesUntilClosed_AndInTutorial()
    {
        Play();
        // Losing focus opens the pause pop-up and sets timeScale to 0.
        Do("wait 1", "focus off");
        Assert.True(Open("PausePopUp"));
        Assert.Equal(0f, Time.timeScale);
        string score = Text("UICanvas/ScoreText");
        // The score text is unchanged after 2 s, which shows that scoring is frozen while paused.
        // After resume it moves again.
        Do("wait 2");
        Assert.Equal(score, Text("UICanvas/ScoreText"));
        Do("tap UICanvas/PausePopUp/ResumeButton DestroyPopUp");
        Assert.False(Open("PausePopUp"));
        Assert.Equal(1f, Time.timeScale);
        Do("wait 2");
        Assert.NotEqual(score, Text("UICanvas/ScoreText"));

        // The second half repeats the pause in the tutorial scene, which the instructions button
        // loads from a new main menu.
        Boot(null);
        Do("tap MainMenuCanvas/MainMenu/InstructionsButton Instructions", "wait 0.2");
        Assert.Equal("tutorial", Scene);
        Do("focus off");
        Assert.True(Open("PausePopUp"));
        Assert.Equal(0f, Time.timeScale);
        // as on a first launch no game has run: closing then reaches for a game status the tutorial
        // lacks, an error that Unity only logs
        GameStatusManager.instance = null;
        Do("tap UICanvas/PausePopUp/ResumeButton DestroyPopUp");
        Assert.True(Has("NullReferenceException"));
        Assert.False(Open("PausePopUp"));
        Assert.Equal(1f, Time.timeScale);
        // Regaining focus does not close the pause. Only the resume button does.
        Do("focus off", "focus on");
        Assert.True(Open("PausePopUp"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ExtraLife_ResetGame_RespawnsAndRestarts_LevelTimerCountsPlayedTime()
    {
        // A wind chance of -1 gives no wind zones in this run, so only spikes, coins and bubbles
        // are checked after the reset.
        Remote("TimeToNextLevel", 10, "EasySpikeDelay", 1, "EasyWindChance", -1, "CoinSpawnDelay", 1);
        Play();
        Do("tap GameStatusManager ShowExtraLifeIcon");
        Assert.True(Find("UICanvas/ExtraLifeIcon").activeSelf);
        Do("wait 3.6");
        // the ball dies with a life left: it is gone, spawning and scrolling stop
        Do("tap Ball SetActive false", "tap ObstacleManager StopObstacleSpawn", "tap CoinManager StopCoinSpawn",
            "tap BubbleManager CancelBubbleSpawn", "tap MainCamera changeScroll");
        Hide("Spike", "Bubble");
        // The camera's height is taken after scrolling stops. The reset must put the ball there,
        // and scrolling afterwards must carry the camera above it.
        float y = Find("MainCamera").transform.position.y;
        Do("wait 2");
        // The score stands for the seconds played before the death, which the level timer must
        // carry over.
        int played = ScoreManager.instance.getScore();
        Assert.InRange(played, 1, 9);
        Do("tap GameStatusManager ResetGame");
        Vector3 ball = Find("Ball").transform.position;
        // ResetGame puts the ball back at x 0, at the stopped camera's height, with z -1.
        Assert.Equal((0f, y, -1f), (ball.x, ball.y, ball.z));
        Ball(2);
        Do("wait 1.2");
        Assert.True(Find("MainCamera").transform.position.y > y + 1);
        Assert.NotEmpty(Live("Spike"));
        Assert.NotEmpty(Live("Bubble"));
        Assert.Equal(GameStatus.Playing, GameStatusManager.instance.CurrentStatus);
        // what is left of the first level's 10 s, not 10 s again
        Do("wait " + (10 - played - 1.4));
        Assert.Equal("easy", Sprite("UICanvas/DifficultyImage"));
        Do("wait 0.4");
        Assert.Equal("medium", Sprite("UICanvas/DifficultyImage"));
        // the final game over stops the coins started by the reset
        Do("tap CoinManager StopCoinSpawn");
        Hide("Coin");
        Do("wait 3");
        Assert.Empty(Live("Coin"));
    }

    [Fact]
    public void GameOver_NormalTextsPostedCoins_SurvivalTimePosted()
    {
        Play();
        // Three coins are set directly so the coin lines of the results have known values.
        Do("wait 2.6", "tap ScoreManager coinsCollected 3");
        Die();
        Assert.False(Find("UICanvas/ScoreText").activeSelf);
        string time = Text(Normal + "TimeText");
        int t = int.Parse(time);
        // The final score is time plus coins times 5, all times the bonus, which is 1 on easy. For
        // example, t = 2 gives (2 + 15) * 1 = 17. The same total must reach the leaderboard and
        // the top leaderboard row.
        Assert.Equal(new[] { time, "3", "(x5)", "15", "1", (t + 15).ToString() },
            new[] { "TimeText", "CoinsCollectedText", "CoinMultiplierText", "CoinScoreText", "BonusValueText", "FinalScoreValueText" }.Select(n => Text(Normal + n)));
        Assert.Contains((Me.UserId, (long)t + 15), GameSparksServer.Scores["highScoreLeaderboard"]);
        // The three coins are added to the player's server currency.
        Assert.Equal(3, Me.Currency1);
        Assert.Equal((t + 15).ToString(), Text(Over + "Leaderboard/ScrollView/Content/LeaderboardEntry/Score"));
        Assert.StartsWith("Tip: ", Text(Over + "TipsText"));
        // Without recording ready, no stop-recording call appears even a second after the game
        // over.
        Do("wait 1");
        Assert.False(Has("Everyplay: StopRecording"));

        Do("tap UICanvas MainMenu", "wait 0.2");
        Play("SurvivalButton PlaySurvival");
        Do("wait 2");
        Die();
        // A survival game over hides the normal results. It shows the survived time, equal to the
        // score, and posts it as the only entry on the survival leaderboard.
        Assert.False(Find(Over + "NormalModeObjects").activeSelf);
        string survived = Text(Over + "SurvivalModeObjects/TimeText");
        Assert.Equal(ScoreManager.instance.getScore().ToString(), survived);
        Assert.Equal(new[] { (Me.UserId, long.Parse(survived)) }, GameSparksServer.Scores["highScoreLeaderboardSurvival"]);
        Assert.Equal(3, Me.Currency1);
    }

    [Fact]
    public void RestartAndLeave_Reload_Admin_MainMenu_BackKey()
    {
        // With PlaysToRating at 2, the second game over in this test brings up the rating pop-up.
        Remote("PlaysToRating", 2);
        Play();
        Do("wait 2");
        Die();
        Do("tap UICanvas/GameOverButtons/RestartButton RestartGame", "wait 0.2");
        Assert.Equal("game", Scene);
        Assert.False(Find("UICanvas/GameOverButtons").activeSelf);
        Assert.Equal(GameStatus.Playing, GameStatusManager.instance.CurrentStatus);
        // Escape during play leaves the game scene in place. Escape on a game over screen returns
        // to the main menu.
        Do("key Escape", "wait 0.2");
        Assert.Equal("game", Scene);
        Die();
        Assert.True(Open("RatingPopUp"));
        Do("tap UICanvas/GameOverButtons/MainMenuButton MainMenu", "wait 0.2");
        Assert.Equal("mainmenu", Scene);
        Do("tap MainMenuCanvas/MainMenu/CreditsButton Credits", "key Escape");
        Assert.True(Find("MainMenuCanvas/MainMenu").activeInHierarchy);

        // RatedGame keeps the rating pop-up out of the second half. Admin mode lets survival
        // restart without asking the server again, so the count of canPlaySurvival entries stays
        // the same across the restart.
        PlayerPrefs.SetInt("RatedGame", 1);
        Do("tap UtilityControl enableAdminMode true");
        Play("SurvivalButton PlaySurvival");
        Die();
        int asked = Count("canPlaySurvival");
        Do("tap UICanvas/GameOverButtons/RestartButton RestartGame", "wait 0.2");
        Assert.Equal(asked, Count("canPlaySurvival"));
        Assert.Equal("game", Scene);
        Assert.False(Find("UICanvas/GameOverButtons").activeSelf);
        Die();
        Do("key Escape", "wait 0.2");
        Assert.Equal("mainmenu", Scene);
    }

    [Fact]
    public void Share_ReplayWhenRecording_ElsePngAndAndroidIntent()
    {
        // The old image is deleted first, so the header check reads a file written by this Share
        // call.
        string png = Path.Combine(Application.persistentDataPath, "MyImage.png");
        File.Delete(png);
        Play();
        Do("wait 1");
        Die();
        Assert.False(Find(Over + "ReplayVideoButton").activeSelf);
        Do("tap UICanvas/GameOverButtons/ShareButton Share");
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4));
        string score = Text(Normal + "FinalScoreValueText");
        List<string> calls = AndroidJavaObject.Calls;
        // The share intent carries a text with the final score, then the saved image as a stream,
        // and starting the activity is the last Android call.
        Assert.Contains(calls, c => c.StartsWith("android.content.Intent.putExtra(EXTRA_TEXT, I just scored " + score + " points on "));
        Assert.Contains("android.content.Intent.putExtra(EXTRA_STREAM, fromFile)", calls);
        Assert.Equal("currentActivity.startActivity(android.content.Intent)", calls.Last());
        Assert.False(Has("PlayLastRecording"));

        // With recording ready at boot, the replay button replaces the share button. Tapping it
        // plays the last recording and makes no Android calls, so the call count stays the same.
        Boot(() => Everyplay.SetReadyForRecording(true));
        Play();
        Die();
        Assert.False(Find(Over + "ShareButton").activeSelf);
        int before = AndroidJavaObject.Calls.Count;
        Do("tap UICanvas/GameOverButtons/ReplayVideoButton Share");
        Assert.True(Has("Everyplay: PlayLastRecording"));
        Assert.Equal(before, AndroidJavaObject.Calls.Count);
    }

    // Survival played today: the restart is refused and the pop-up shown over the game over screen.
    void Refused()
    {
        // The first survival run of the day is allowed. The restart after its game over is the
        // attempt that gets refused.
        Play("SurvivalButton PlaySurvival");
        Die();
        Do("tap UICanvas/GameOverButtons/RestartButton RestartGame", "wait 0.1");
    }

    [Fact]
    public void SurvivalPopUp_Countdown_FreeRetryForAdOnce_ThenStoreUnpaid()
    {
        Refused();
        const string p = "UICanvas/SurvivalAttemptedPopUp/";
        // The pop-up counts down to the next UTC midnight, to within 2 s. For example, at 22:00:00
        // UTC it shows 02:00:00.
        TimeSpan left = TimeSpan.Parse(Text(p + "TimeText"));
        DateTime now = DateTime.UtcNow;
        Assert.InRange((now.Date.AddDays(1) - now - left).TotalSeconds, -2, 2);
        Assert.Equal("Earn a free retry token", Text(p + "WatchAdButton/WatchAdText"));
        // The first refusal offers a rewarded advert. A finished advert logs survivalAdWatched,
        // closes the pop-up and lets the next restart load the game.
        Do("tap " + p + "WatchAdButton AdsButton", "wait 0.1");
        Assert.True(Has("Advertisement: Show rewardedVideo -> Finished"));
        Assert.True(Has("LogEventRequest survivalAdWatched -> ok"));
        Assert.False(Open("SurvivalAttemptedPopUp"));
        Do("tap UICanvas/GameOverButtons/RestartButton RestartGame", "wait 0.2");
        Assert.False(Find("UICanvas/GameOverButtons").activeSelf);

        Die();
        Do("tap UICanvas/GameOverButtons/RestartButton RestartGame", "wait 0.1");
        // A second refusal offers a purchase instead. An unpaid purchase keeps the pop-up open.
        // resetSurvivalMode appears once in the whole log, so the unpaid purchase added none.
        Assert.Equal("Buy a retry token", Text(p + "WatchAdButton/WatchAdText"));
        Do("tap " + p + "WatchAdButton AdsButton", "wait 0.1");
        Assert.True(Has("Purchasing: InitiatePurchase com.example.game.survivalretrytoken on GooglePlay -> unpaid"));
        Assert.True(Open("SurvivalAttemptedPopUp"));
        Assert.Equal(1, Count("resetSurvivalMode"));
    }

    [Fact]
    public void RatingPopUp_StorePage_Cancel_RatedOutsideDebug()
    {
        // On Android, rating opens the store page and closes the pop-up. RatedGame is saved only
        // in the non-debug half, where cancelling also logs the skipped-rating analytics event.
        Boot(() => Application.platform = RuntimePlatform.Android);
        Remote("PlaysToRating", 1);
        Play();
        Die();
        Do("tap UICanvas/RatingPopUp/RateButton OpenStorePage");
        Assert.True(Has("OpenURL: market://details?id=com.example.game"));
        Assert.False(Open("RatingPopUp"));
        Assert.False(PlayerPrefs.HasKey("RatedGame"));

        Boot(() => Debug.isDebugBuild = false);
        Remote("PlaysToRating", 1);
        Play();
        Die();
        Do("tap UICanvas/RatingPopUp/CancelButton CancelRating");
        Assert.False(Open("RatingPopUp"));
        Assert.True(Has("Analytics: Rated Game on Store {Skipped: True}"));
        Assert.Equal(1, PlayerPrefs.GetInt("RatedGame"));
    }

    [Fact]
    public void UtilityControl_RemoteSettings_EmptyScene_Haptics_ClearCacheOnQuit()
    {
        // The remote CoinBonus value becomes the coin multiplier, so one coin shows "(x7)" instead
        // of the usual "(x5)".
        Do("remote CoinBonus 7");
        // LoadScene goes through the "empty" scene for one frame before the requested scene
        // becomes active.
        Do("tap UtilityControl LoadScene game");
        Assert.Equal("empty", Scene);
        Host.Frame();
        Assert.Equal("game", Scene);
        Do("tap ScoreManager coinsCollected 1");
        Die();
        Assert.Equal("(x7)", Text(Normal + "CoinMultiplierText"));

        // Haptics do nothing off Android. On Android with a vibrator, a bounce is a 75 ms pulse
        // and an explosion is a fixed pattern. Once EnableHaptics is 0, the bounce count stays at
        // 1.
        Do("tap UtilityControl PlayBounceHapticEffect", "tap UtilityControl PlayExplosionHapticEffect");
        Assert.False(Has("Vibration"));
        Boot(() => { Application.platform = RuntimePlatform.Android; Vibration.hasVibrator = true; });
        Do("tap UtilityControl PlayBounceHapticEffect", "tap UtilityControl PlayExplosionHapticEffect");
        Assert.True(Has("Vibration: 75 ms"));
        Assert.True(Has("Vibration: pattern 0, 500, 0, 250 repeat -1"));
        PlayerPrefs.SetInt("EnableHaptics", 0);
        Do("tap UtilityControl PlayBounceHapticEffect");
        Assert.Equal(1, Count("Vibration: 75 ms"));

        Assert.False(Has("Caching.ClearCache"));
        // The cache is cleared on quit, not before.
        Host.Quit();
        Assert.True(Has("Caching.ClearCache"));
    }

    [Fact]
    public void GameSparksSetup_Keys_Flags_PreviewLabel_GeneratedEvents_RTVectors()
    {
        // The scene starts with the development key pair and both the preview and debug flags set,
        // which also draws the preview label.
        Assert.Equal(("dev-api-key", "dev-api-secret", true, true),
            (GameSparksSettings.ApiKey, GameSparksSettings.ApiSecret, GameSparksSettings.PreviewBuild, GameSparksSettings.DebugBuild));
        Assert.Contains("GameSparks Preview mode", Host.GuiLabels);
        // a scene whose manager is set to Release
        GameSparksAPIManager.instance = null;
        GameObject go = new GameObject("GameSparksManager");
        // The object is inactive while the component is added and its fields are set. In Unity a
        // component on an inactive object does not wake until the object is activated, so the
        // release settings are in place when it starts.
        go.SetActive(false);
        GameSparksAPIManager manager = go.AddComponent<GameSparksAPIManager>();
        foreach (var (field, value) in new (string, object)[] { ("releaseApiKey", "rk"), ("releaseApiSecret", "rs"), ("gameSparksConfig", GameSparksConfig.Release) })
            Scenes.Set(manager, field, value);
        go.SetActive(true);
        Assert.Equal(("rk", "rs"), (GameSparksSettings.ApiKey, GameSparksSettings.ApiSecret));

        bool? failed = null;
        // The generated request classes send their named attributes. Spike hits, coins and the
        // achievement land on the player's record.
        new LogEventRequest_recordSpikeHit().Set_spikesHit(3).Send(r => { });
        new LogEventRequest_addCoins().Set_coinsToAdd(40).Send(r => { });
        new LogEventRequest_award120SecondsAchievement().Send(r => { });
        // A challenge event for an instance id of "none" comes back with errors. failed stays null
        // until Host.Frame delivers the responses.
        new LogChallengeEventRequest_addCoins().SetChallengeInstanceId("none").Set_coinsToAdd(5).Send(r => failed = r.HasErrors);
        Host.Frame();
        Assert.Equal(3, Me.Records["recordSpikeHit"]);
        Assert.Equal(40, Me.Currency1);
        Assert.Contains("120Seconds", Me.Achievements);
        Assert.True(failed);
        Assert.True(Has("GameSparks: LogChallengeEventRequest addCoins -> error"));

        // Each index holds one vector. Reading an index as another size, or reading an unset
        // index, returns null. Index 1 holds a Vector2, so GetVector3(1) is null.
        RTData data = new RTData().SetVector2(1, new Vector2(1, 2)).SetVector3(2, new Vector3(3, 4, 5)).SetVector4(3, new Vector4(6, 7, 8, 9));
        Assert.Equal(new Vector2(1, 2), data.GetVector2(1));
        Assert.Equal(new Vector3(3, 4, 5), data.GetVector3(2));
        Assert.Equal(new Vector4(6, 7, 8, 9), data.GetVector4(3));
        Assert.Null(data.GetVector3(1));
        Assert.Null(data.GetVector4(2));
        Assert.Null(data.GetVector2(4));
    }

    [Fact]
    public void Everyplay_FollowsReady_RecordsGameUntilGameOver()
    {
        // enableEveryplay follows SetReadyForRecording in both directions. A run starts exactly
        // one recording.
        Assert.False(EveryplayManager.instance.enableEveryplay);
        Everyplay.SetReadyForRecording(true);
        Assert.True(EveryplayManager.instance.enableEveryplay);
        Play();
        Assert.Equal(1, Count("Everyplay: StartRecording"));
        Die();
        // Stopping comes a second after the game over, not at once, and it brings up the replay
        // button.
        Assert.False(Has("Everyplay: StopRecording"));
        Do("wait 1");
        Assert.True(Has("Everyplay: StopRecording"));
        Assert.True(Find(Over + "ReplayVideoButton").activeSelf);
        Everyplay.SetReadyForRecording(false);
        Assert.False(EveryplayManager.instance.enableEveryplay);
        Do("tap UICanvas/GameOverButtons/RestartButton RestartGame", "wait 0.2");
        // With recording no longer ready, the restart starts no new recording, so the count stays
        // at 1.
        Assert.Equal(1, Count("Everyplay: StartRecording"));

        Boot(() => Everyplay.SetReadyForRecording(true));
        // A survival run, booted with recording ready, also stops its recording after its game
        // over, which makes two stops in the log.
        Play("SurvivalButton PlaySurvival");
        Die();
        Do("wait 1");
        Assert.Equal(2, Count("Everyplay: StopRecording"));
    }

    static void Restart() => Do("tap UICanvas/GameOverButtons/RestartButton RestartGame", "wait 0.2");

    [Fact]
    public void GameUI_FinalScore_PerDifficulty_BonusTimesTimePlusCoins()
    {
        // Covers medium (d = 1) and hard (d = 2). Two coins count 10 at x5, and the bonus is d +
        // 1. For example, d = 2 with time 2 gives (2 + 10) * 3 = 36.
        for (int d = 1; d < 3; d++)
        {
            Game(d);
            Do("wait 1.6", "tap ScoreManager coinsCollected 2");
            Die();
            long final = (int.Parse(Text(Normal + "TimeText")) + 10) * (d + 1);
            Assert.Equal(((d + 1).ToString(), final.ToString()), (Text(Normal + "BonusValueText"), Text(Normal + "FinalScoreValueText")));
            Assert.Contains((Me.UserId, final), GameSparksServer.Scores["highScoreLeaderboard"]);
        }
    }

    [Fact]
    public void GameUI_AdaptiveDifficulty_LossesBelowMinimum_LevelDown_LevelUp()
    {
        // Starts on medium. A score below 3 counts as a loss, and 2 losses lower the level.
        Game(1, "MinimumScore", 3, "MinimumLosses", 2);
        // An instant death is the first loss: Losses becomes 1, the difficulty stays at 1, and
        // neither the level text nor an advert appears.
        Die();
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Losses"), PlayerPrefs.GetInt("Difficulty")));
        Assert.False(Find(Over + "LevelUpText").activeSelf);
        Assert.False(Has("Advertisement"));
        Restart();
        // The second loss reaches MinimumLosses. The game shows a red "Level Down", resets Losses
        // to 0, drops the difficulty to 0 and shows a video advert.
        Die();
        TMPro.TextMeshProUGUI level = Find(Over + "LevelUpText").GetComponent<TMPro.TextMeshProUGUI>();
        Assert.Equal(("Level Down", Color.red), (level.text, level.color));
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("Losses"), PlayerPrefs.GetInt("Difficulty")));
        Assert.True(Has("Advertisement: Show video"));
        // on Easy a short run is not a loss
        PlayerPrefs.SetInt("Losses", 1);
        Restart();
        Die();
        Assert.Equal(1, PlayerPrefs.GetInt("Losses"));
        Assert.False(Find(Over + "LevelUpText").activeSelf);
        // Three-second levels let a 3.5 s run climb from easy to medium. The game over then shows
        // a green "Level Up", saves difficulty 1 and clears Losses.
        Remote("TimeToNextLevel", 3);
        Restart();
        Do("wait 3.5");
        Die();
        level = Find(Over + "LevelUpText").GetComponent<TMPro.TextMeshProUGUI>();
        Assert.Equal(("Level Up", Color.green), (level.text, level.color));
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("Losses"), PlayerPrefs.GetInt("Difficulty")));
    }

    [Fact]
    public void GameUI_Advert_OnlyFromTimeUntilAd_NeverInBeta()
    {
        // Adverts start only once a run lasts TimeUntilAd seconds. The 1 s run shows none and the
        // 3 s run shows one, which finishes and clears advertIsPlaying.
        Remote("MinimumScore", 1, "TimeUntilAd", 3);
        Play();
        Do("wait 1");
        Die();
        Assert.False(Has("Advertisement"));
        Restart();
        Do("wait 3");
        Die();
        Assert.Equal(1, Count("Advertisement: Show video -> Finished"));
        Assert.False(PopUpManager.instance.advertIsPlaying);
        // In beta the same 3 s run shows no advert, so the log still holds exactly one
        // advertisement entry.
        Do("tap UtilityControl isBeta true");
        Restart();
        Do("wait 3");
        Die();
        Assert.Equal(1, Count("Advertisement"));
    }

    [Fact]
    public void GameUI_Rating_AfterPlaysToRating_UnlessRatedOrBeta()
    {
        Remote("PlaysToRating", 2);
        Play();
        Die();
        Assert.False(Open("RatingPopUp"));
        // The plays left before rating count down from PlaysToRating. One game leaves 1, and the
        // second game over shows the pop-up.
        Assert.Equal(1, PlayerPrefs.GetInt("PlaysUntilRating"));
        Restart();
        Die();
        Assert.True(Open("RatingPopUp"));
        Do("tap UICanvas/RatingPopUp/CancelButton CancelRating");
        PlayerPrefs.SetInt("RatedGame", 1);
        // Each loop runs two games, enough for the rating pop-up to fall due again. It stays
        // closed first because the game is rated, then because of beta mode.
        for (int i = 0; i < 2; i++)
        {
            Restart();
            Die();
            Assert.False(Open("RatingPopUp"));
        }
        PlayerPrefs.SetInt("RatedGame", 0);
        Do("tap UtilityControl isBeta true");
        for (int i = 0; i < 2; i++)
        {
            Restart();
            Die();
            Assert.False(Open("RatingPopUp"));
        }
    }

    [Fact]
    public void GameUI_RestartSurvival_EachServerAnswer()
    {
        Play("SurvivalButton PlaySurvival");
        Die();
        // In beta the refused restart opens the beta pop-up instead of the countdown pop-up.
        Do("tap UtilityControl isBeta true");
        Restart();
        Assert.True(Open("SurvivalAttemptedBetaPopUp"));
        Assert.False(Open("SurvivalAttemptedPopUp"));
        Do("tap UICanvas/SurvivalAttemptedBetaPopUp/CloseButton DestroyPopUp", "tap UtilityControl isBeta false");
        // Sending resetSurvivalMode directly clears today's attempt, so the next restart reloads
        // the game in survival mode.
        new LogEventRequest_resetSurvivalMode().Send(r => { });
        Restart();
        Assert.Equal("game", Scene);
        Assert.False(Find("UICanvas/GameOverButtons").activeSelf);
        Assert.Equal(GameMode.Survival, UtilityControl.instance.currentGameMode);
        Die();
        // With the service disconnected, the restart cannot be checked. It shows the no-connection
        // pop-up and leaves the game over buttons in place.
        GS.Disconnect();
        Restart();
        Assert.True(Open("NoConnectionPopUp"));
        Assert.True(Find("UICanvas/GameOverButtons").activeSelf);
    }

    [Fact]
    public void Obstacles_SpikeSide_FromTriggerStatus_AgainstLastStatus()
    {
        Remote("EasySpikeDelay", 1, "EasyWindChance", -1);
        Play();
        // With the ball at x 2, the first spike appears beyond x 2.8 and flipped, the mirror of
        // the left-side case.
        Ball(2);
        Do("wait 0.7");
        GameObject first = Assert.Single(Live("Spike"));
        Assert.True(first.transform.position.x > 2.8f && first.GetComponent<SpriteRenderer>().flipX);
        // Although the spike delay is 1 s, the count goes from one to two only after the second
        // wait.
        Do("wait 1");
        Assert.Single(Live("Spike"));
        Do("wait 1");
        Assert.Equal(2, Live("Spike").Count);
        // With the ball centred, no spike is added in 2 s.
        Ball(0);
        Do("wait 2");
        Assert.Equal(2, Live("Spike").Count);
    }

    [Fact]
    public void Obstacles_WindChance_PerDifficulty()
    {
        string[] keys = { "EasyWindChance", "MediumWindChance", "HardWindChance" };
        for (int d = 0; d < 3; d++)
        {
            foreach (bool on in new[] { true, false })
            {
                // Every spike delay is 1 s and the level timer is 100 s, so each run stays at its
                // saved difficulty.
                List<object> remote = new List<object> { "TimeToNextLevel", 100, "EasySpikeDelay", 1, "MediumSpikeDelay", 1, "HardSpikeDelay", 1 };
                for (int k = 0; k < 3; k++)
                    remote.AddRange(new object[] { keys[k], (k == d) == on ? 100 : -1 });
                Game(d, remote.ToArray());
                // No wind zone appears in the first 4 s. By 7 s one exists only when the current
                // difficulty's chance is 100.
                Do("wait 4");
                Assert.Empty(Live("WindZone"));
                Do("wait 3");
                Assert.Equal(on, Live("WindZone").Any());
            }
        }
    }

    [Fact]
    public void Obstacles_Difficulty_MediumThenHard_SavedOnlyWhenAdaptive()
    {
        Remote("TimeToNextLevel", 2);
        Play();
        // With 2 s levels, 3.7 s is enough for two level-ups. Hard is saved as 2 and grants
        // Level3.
        Do("wait 3.7");
        Assert.Equal((2, "hard"), (PlayerPrefs.GetInt("Difficulty"), Sprite("UICanvas/DifficultyImage")));
        Assert.Contains("Level3", Me.Achievements);

        Boot(null);
        Remote("TimeToNextLevel", 2);
        Play();
        // With adaptive difficulty off, the run still climbs to hard but saves no difficulty.
        Do("tap ObstacleManager disableAdaptiveDifficulty true", "wait 3.7");
        Assert.Equal("hard", Sprite("UICanvas/DifficultyImage"));
        Assert.False(PlayerPrefs.HasKey("Difficulty"));
    }

    [Fact]
    public void Coins_ColumnsBiasedToSideWithMoreSpikes()
    {
        foreach (int side in new[] { -1, 1, 0 })
        {
            Boot(null);
            // Spikes come every half second, coins every 3 s and wind not at all. A 2.7 s wait
            // lets spikes pile up on the ball's side before the first coins.
            Remote("EasySpikeDelay", 0.5, "CoinSpawnDelay", 3, "EasyWindChance", -1);
            Play();
            Ball(side * 2);
            Do("wait 2.7");
            int rounds = 0;
            for (int r = 0; r < 12; r++)
            {
                // Coins are sorted into left, middle and right by the sign of their rounded x. For
                // example, x 0.4 rounds to 0 (middle) and x -1.6 rounds to -2 (left).
                List<int> cols = Live("Coin").Select(c => Math.Sign(Math.Round(c.transform.position.x))).Distinct().ToList();
                Hide("Coin", "Spike");
                Do("wait 3");
                // Rounds without coins are skipped, and rounds must end above 0, so the checks ran
                // on at least one spawn.
                if (cols.Count == 0)
                    continue;
                rounds++;
                if (side == 0)
                    Assert.Contains(0, cols);
                else
                    Assert.True(cols.Contains(side) || !cols.Contains(-side), "column on the side with fewer spikes alone");
                Assert.True(side == 0 || cols.Count < 3);
            }
            Assert.True(rounds > 0);
        }
    }

    [Fact]
    public void Bubbles_NeverSamePlaceTwice_NoneWithDisableBG()
    {
        Play();
        List<float> xs = new List<float>();
        // Each bubble is hidden before the next 1 s wait, so exactly one live bubble is read each
        // round.
        for (int i = 0; i < 20; i++)
        {
            xs.Add(Assert.Single(Live("Bubble")).transform.position.x);
            Hide("Bubble");
            Do("wait 1");
        }
        // No two bubbles in a row share a position, and the 20 bubbles use exactly three
        // positions.
        Assert.All(xs.Zip(xs.Skip(1)), p => Assert.NotEqual(p.First, p.Second));
        Assert.Equal(3, xs.Distinct().Count());

        // With DisableBG set, no bubble spawns.
        Boot(() => PlayerPrefs.SetInt("DisableBG", 1));
        Play();
        Do("wait 3");
        Assert.Empty(Live("Bubble"));
    }

    [Fact]
    public void SurvivalPopUp_CountdownToUtcMidnight_AnyTimeZone()
    {
        // The old TZ value is restored in finally. If it was unset, passing null removes the
        // variable again.
        string tz = Environment.GetEnvironmentVariable("TZ");
        try
        {
            Refused();
            foreach (string zone in new[] { "Etc/GMT+12", "Asia/Tokyo" })
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                // ClearCachedData makes TimeZoneInfo.Local read the new TZ. The non-zero offset
                // shows that the change took effect before the frame redraws the countdown.
                TimeZoneInfo.ClearCachedData();
                Assert.NotEqual(TimeSpan.Zero, TimeZoneInfo.Local.BaseUtcOffset);
                Host.Frame();
                TimeSpan left = TimeSpan.Parse(Text("UICanvas/SurvivalAttemptedPopUp/TimeText"));
                DateTime now = DateTime.UtcNow;
                // In a zone behind UTC and in one ahead of it, the countdown still ends at UTC
                // midnight.
                Assert.InRange((now.Date.AddDays(1) - now - left).TotalSeconds, -2, 2);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", tz);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void GameStatus_OnePausePopUp_ResumeAllowsNextPause_NoPauseAfterGameOver()
    {
        Play();
        Do("focus off");
        // Losing focus creates exactly one pause pop-up under the canvas.
        Assert.Single(Find("UICanvas").transform.Cast<Transform>(), t => t.name == "PausePopUp");
        // Regaining focus before resuming leaves the status at Playing once the pop-up closes.
        Do("focus on", "tap UICanvas/PausePopUp/ResumeButton DestroyPopUp");
        Assert.Equal(GameStatus.Playing, GameStatusManager.instance.CurrentStatus);
        Die();
        // After a game over, losing focus opens no pause. The status stays GameOver and time keeps
        // running.
        Do("focus off");
        Assert.False(Open("PausePopUp"));
        Assert.Equal((1f, GameStatus.GameOver), (Time.timeScale, GameStatusManager.instance.CurrentStatus));
    }
}
