/*
 * Drives the main menu scene through scripted steps and checks each of its screens. Path constants
 * and small helpers, such as On for visibility, Rows for leaderboard text and Trail for opening
 * the colour panel, keep the steps short. Tests change the server's records, the Facebook token,
 * the platform or the debug flag, then Boot a new menu or open a panel and compare text, colours,
 * PlayerPrefs and the printed log (Out). Some tests use Out's length to read only the output that
 * follows a step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Facebook.Unity;
using GameSparks.Core;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The main menu scene's jobs and the rules they rest on.
public class MenuTests : World
{
    /// <summary>
    /// Paths under the main menu canvas. Empty is the text of the single row an empty leaderboard
    /// shows.
    /// </summary>
    const string M = "MainMenuCanvas", MM = M + "/MainMenu", Label = MM + "/SocialLabel/SocialLabelText", O = M + "/Options",
        OP = O + "/MainPanel", TP = O + "/TrailColourPanel", SP = O + "/ShopPopUp", SO = M + "/Social", FBT = SO + "/FBButton/FBButtonText",
        LB = M + "/Leaderboards/Leaderboard", Empty = "Leaderboard is empty.\n\nBe the first to set the highest scores!";

    static GameSparksServer.Player Me => GameSparksServer.Players[0];
    string Out => Printed.ToString();
    static string Scene => SceneManager.GetActiveScene().name;
    static Image Img(string p) => Find(p).GetComponent<Image>();
    static Color C(Colors c) => ColorManager.GetColor(c);
    static string Diff => Find(OP + "/DifficultyButton/DifficultyLabel").GetComponent<Text>().text;

    /// <summary>
    /// A path that no longer exists counts as off, as does one whose parent is inactive.
    /// </summary>
    static bool On(string path)
    {
        GameObject go = Find(path);
        return go != null && go.activeInHierarchy;
    }

    static void Options() => Do($"tap {MM}/OptionsButton Options");

    // Options -> customise ball -> trail colours, as the panel buttons do.
    static void Trail() => Do($"tap {MM}/OptionsButton Options", $"tap {O} HideMainPanel",
        $"tap {O}/CustomiseBallPanel SetActive true", $"tap {TP} OpenPanel", "wait 0.1");

    static void Leaderboards() => Do($"tap {MM}/LeaderboardsButton Leaderboards", "wait 0.1");

    /// <summary>
    /// A leaderboard entry becomes "rank name score". Any other child is read as a plain message,
    /// such as the empty-board or load-error row.
    /// </summary>
    static List<string> Rows()
    {
        var rows = new List<string>();
        foreach (Transform t in Find(LB + "/ScrollView/Content").transform)
        {
            var e = t.GetComponent<LeaderboardEntryScript>();
            rows.Add(e == null ? t.GetComponent<TextMeshProUGUI>().text : $"{e.rank.text} {e.username.text} {e.score.text}");
        }
        return rows;
    }

    /// <summary>
    /// Logs in with no permissions and ignores the result. Passed to Boot, it gives the new world a
    /// Facebook token before sign-in.
    /// </summary>
    static void FacebookUser() => FB.LogInWithReadPermissions(new List<string>(), r => { });

    [Fact]
    public void SignIn_DeviceLoginNamesNewPlayerAnonymous()
    {
        // Boots the main menu directly on the host, so the label can be read before the service is
        // up and again after a second of running.
        Host.Reset();
        Scenes.Register();
        Host.Boot("mainmenu");
        Assert.Equal("Service N/A", Text(Label));
        Host.Run(1);
        Assert.Equal("Logged in as: Anonymous", Text(Label));
        // A device login creates one player, named Anonymous, with no linked accounts.
        var p = Assert.Single(GameSparksServer.Players);
        Assert.Equal("Anonymous", p.DisplayName);
        Assert.Empty(p.ExternalIds);
    }

    [Fact]
    public void MenuPanels_SwitchCarryPopUpsAndShowVersion()
    {
        // The trophies button opens the panel named Achievements, so panel names are listed apart
        // from button names.
        foreach (var (button, method, panel) in new[] { ("CreditsButton", "Credits", "Credits"), ("OptionsButton", "Options", "Options"),
            ("SocialButton", "Social", "Social"), ("LeaderboardsButton", "Leaderboards", "Leaderboards"), ("TrophiesButton", "Trophies", "Achievements") })
        {
            Do($"tap {MM}/{button} {method}");
            Assert.True(On(M + "/" + panel), panel);
            Assert.False(On(MM));
            // A pop-up opens under whichever panel is active. Closing it and going back to the
            // main menu leaves neither the pop-up nor the panel.
            Do("tap PopUpManager ShowPopUp UnavailablePopUp");
            Assert.True(On($"{M}/{panel}/UnavailablePopUp"), panel);
            Do($"tap {M}/{panel}/UnavailablePopUp/CloseButton DestroyPopUp", $"tap {M}/{panel}/MainMenuButton MainMenu");
            Assert.Null(Find($"{M}/{panel}/UnavailablePopUp"));
            Assert.True(On(MM));
            Assert.False(On(M + "/" + panel));
        }
        Do("tap PopUpManager ShowPopUp UnavailablePopUp");
        Assert.True(On(MM + "/UnavailablePopUp"));
        Assert.False(Find(MM + "/BetaVersionText(Pro)").activeSelf);
        // The build label shows Application.version, read when the menu boots.
        Boot(() => Application.version = "2.5");
        Assert.Equal("2.5", Text(MM + "/BuildLabel"));
    }

    [Fact]
    public void BackKey_ClosesPopUpSubScreenPanelThenQuits()
    {
        // Escape works from the innermost level out: first-time pop-up, options sub-panel,
        // options, leaderboards, and finally quitting from the bare main menu.
        Do($"tap {MM}/PlayButton StartGame", "key Escape");
        Assert.Null(Find(MM + "/FirstTimePopUp"));
        Assert.False(PopUpManager.instance.popUpOpen);
        Assert.True(On(MM));
        Options();
        Do($"tap {O} HideMainPanel", $"tap {O}/CustomiseBallPanel SetActive true", "key Escape");
        Assert.True(On(OP));
        Assert.False(On(O + "/CustomiseBallPanel"));
        // While an advert is playing, Escape is ignored and Options stays open.
        Do("tap PopUpManager advertIsPlaying true", "key Escape");
        Assert.True(On(O));
        Do("tap PopUpManager advertIsPlaying false", "key Escape");
        Assert.True(On(MM));
        Assert.False(On(O));
        Do($"tap {MM}/LeaderboardsButton Leaderboards", "key Escape");
        Assert.True(On(MM));
        Assert.False(On(M + "/Leaderboards"));
        Assert.DoesNotContain("Application.Quit", Out);
        Do("key Escape");
        Assert.Contains("Application.Quit", Out);
    }

    [Fact]
    public void Play_FirstTimeTutorialThenNormalAndSurvival()
    {
        // Before the tutorial has been opened, Play shows a first-time pop-up with only a text and
        // a close button, and no mode choice.
        Do($"tap {MM}/PlayButton StartGame");
        Assert.True(On(MM + "/FirstTimePopUp"));
        Assert.Null(Find(MM + "/GameModePopUp"));
        Assert.Equal(new[] { "Text", "CloseButton" }, Find(MM + "/FirstTimePopUp").transform.Cast<Transform>().Select(t => t.name));
        Do($"tap {MM}/FirstTimePopUp/CloseButton DestroyPopUp", $"tap {MM}/InstructionsButton Instructions", "wait 0.2");
        Assert.Equal("tutorial", Scene);
        // Opening the instructions records OpenedTutorial, after which Play starts a normal game.
        Assert.Equal(1, PlayerPrefs.GetInt("OpenedTutorial"));
        Boot(null);
        Play();
        Assert.Equal("game", Scene);
        Assert.Equal(GameMode.Normal, UtilityControl.instance.currentGameMode);
        Boot(null);
        Assert.DoesNotContain("canPlaySurvival", Out);
        // Only the survival choice asks the server canPlaySurvival before loading the game.
        Play("SurvivalButton PlaySurvival");
        Assert.Contains("LogEventRequest canPlaySurvival -> ok", Out);
        Assert.Equal("game", Scene);
        Assert.Equal(GameMode.Survival, UtilityControl.instance.currentGameMode);
    }

    [Fact]
    public void Links_OpenInBrowserWithAnalyticsOnlyOutsideDebug()
    {
        string[] taps = { $"tap {MM}/WebsiteButton GoToSite", $"tap {MM}/FacebookButton GoToFBPage", $"tap {MM}/TwitterButton GoToTwitter",
            $"tap {OP}/FeedbackButton SendFeedback" };
        // In the debug build the links open with no analytics. Outside it, the website, Facebook
        // and Twitter links each log their link type. The feedback link's analytics is not
        // checked.
        Do(taps);
        foreach (string url in new[] { "https://studio.example/", "https://www.facebook.com/examplestudio/", "https://twitter.com/exampledev", "http://goo.gl/forms/exampleform" })
            Assert.Contains("OpenURL: " + url + "\n", Out);
        Assert.DoesNotContain("Analytics:", Out);
        Boot(() => Debug.isDebugBuild = false);
        Do(taps);
        foreach (string link in new[] { "Website", "Facebook", "Twitter" })
            Assert.Contains("Analytics: External Link Opened {Link Type: " + link + "}", Out);
    }

    [Fact]
    public void Options_SettingsSavedAndPanelReopensOnMainScreen()
    {
        Options();
        Do($"tap {OP}/SoundButton SoundButtonClick");
        Assert.Equal("soundOff", Img(OP + "/SoundButton").sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("MuteSoundFX"));
        // Each toggle's isOn is set before its handler runs, in the order a click would produce.
        Do($"tap {OP}/BackgroundToggle isOn true", $"tap {OP}/BackgroundToggle ToggleBG",
            $"tap {OP}/ColourblindToggle isOn true", $"tap {OP}/ColourblindToggle ToggleColourBlindMode");
        Assert.Equal(1, PlayerPrefs.GetInt("DisableBG"));
        Assert.Equal(1, PlayerPrefs.GetInt("EnableColourBlindMode"));
        // Colourblind mode is saved at once, but UtilityControl applies it only when the game
        // scene loads.
        Assert.False(UtilityControl.instance.colourblindMode);
        // The options screen reopens on its main panel even though the trail panel was open when
        // the menu was left.
        Do($"tap {O} HideMainPanel", $"tap {TP} SetActive true", $"tap {O}/MainMenuButton MainMenu");
        Options();
        Assert.True(On(OP));
        Assert.False(On(TP));
        Do($"tap {O}/MainMenuButton MainMenu");
        Play();
        Assert.Equal("game", Scene);
        Assert.True(UtilityControl.instance.colourblindMode);
    }

    [Fact]
    public void TrailColour_OwnedColourUnlockedSavedAndShown()
    {
        // An owned virtual good unlocks its colour, and colours not owned stay locked.
        Me.VirtualGoods["TrailColourItemBlue"] = 1;
        Trail();
        Assert.False(On(TP + "/Blue/LockImage"));
        Assert.True(On(TP + "/Red/LockImage"));
        // Picking colour 5 saves it and tints the trail image and button. It hides the "Random"
        // label and returns to the customise panel without opening the shop.
        Do($"tap {TP}/Blue ChangeTrailColour 5");
        Assert.Equal(5, PlayerPrefs.GetInt("TrailColor"));
        Assert.Equal(C(Colors.Blue), Img(O + "/CustomiseBallPanel/TrailImage").color);
        Assert.Equal(C(Colors.Blue), Img(O + "/CustomiseBallPanel/TrailColourButton").color);
        Assert.False(On(O + "/CustomiseBallPanel/TrailColourButton/RandomTextPro"));
        Assert.False(On(TP));
        Assert.True(On(O + "/CustomiseBallPanel"));
        Assert.Null(Find(SP));
        // after a reload the saved colour shows without the "Random" label
        Do("tap UtilityControl LoadScene mainmenu", "wait 0.1", $"tap {MM}/OptionsButton Options", $"tap {O} HideMainPanel",
            $"tap {O}/CustomiseBallPanel SetActive true");
        Assert.Equal(C(Colors.Blue), Img(O + "/CustomiseBallPanel/TrailColourButton").color);
        Assert.False(On(O + "/CustomiseBallPanel/TrailColourButton/RandomTextPro"));
    }

    [Fact]
    public void Shop_LockedColourBoughtWithCoins()
    {
        Me.Currency1 = 500;
        Trail();
        // Picking a locked colour opens the shop. With 500 coins, exactly the coin price, buying
        // spends them all, grants the good and the Shop achievement, unlocks the colour and closes
        // the pop-up.
        Do($"tap {TP}/Red ChangeTrailColour 1", "wait 0.1");
        Assert.True(On(SP));
        Assert.Equal("500", Text(SP + "/CoinsText"));
        Assert.Equal("500", Text(SP + "/BuyWithCoinsButton/CoinPriceText"));
        Assert.Equal("$0.99", Text(SP + "/BuyWithIAPButton/IAPPriceText"));
        Do($"tap {SP}/BuyWithCoinsButton BuyWithCoins", "wait 0.1");
        Assert.Equal(1, Me.VirtualGoods["TrailColourItemRed"]);
        Assert.Equal(0, Me.Currency1);
        Assert.Contains("Shop", Me.Achievements);
        Assert.False(On(TP + "/Red/LockImage"));
        Assert.Null(Find(SP));
        Assert.False(PopUpManager.instance.popUpOpen);
    }

    [Fact]
    public void Social_RenameThenLinkAndUnlinkFacebook()
    {
        Do($"tap {MM}/SocialButton Social", "wait 0.1");
        Assert.Equal("Display Name: Anonymous", Text(SO + "/LoggedInAsText"));
        Assert.Equal("Log in with", Text(FBT));
        // The new name is confirmed on screen and saved on the player.
        Do($"tap {SO}/DisplayInputField ChangeDisplayName Bob", "wait 0.1");
        Assert.Equal("Display name changed", Text(SO + "/DisplayChangeStatusText"));
        Assert.True(On(SO + "/DisplayChangeStatusText"));
        Assert.Equal("Bob", Me.DisplayName);
        Assert.Equal("Display Name: Bob", Text(SO + "/LoggedInAsText"));
        // Linking Facebook attaches the id to the same player instead of creating a second one.
        // Tapping again unlinks it and clears the token.
        Do($"tap {SO}/FBButton FBButton", "wait 0.1");
        Assert.Single(GameSparksServer.Players);
        Assert.Equal("fbuser1", Me.ExternalIds["FB"]);
        Assert.Equal("Log out of", Text(FBT));
        Do($"tap {SO}/FBButton FBButton", "wait 0.1");
        Assert.Empty(Me.ExternalIds);
        Assert.Null(AccessToken.CurrentAccessToken);
        Assert.Equal("Log in with", Text(FBT));
        // In beta the Facebook button opens the unavailable pop-up and logs nothing in.
        Do("tap UtilityControl isBeta true", $"tap {SO}/FBButton FBButton");
        Assert.True(On(SO + "/UnavailablePopUp"));
        Assert.Null(AccessToken.CurrentAccessToken);
        // opened once while the service was down, the panel hides the field and image; both come back with it
        Do($"tap {SO}/MainMenuButton MainMenu");
        GS.Disconnect();
        Do($"tap {MM}/SocialButton Social");
        Assert.False(On(SO + "/DisplayInputField"));
        GS.Reconnect();
        Do($"tap {SO}/MainMenuButton MainMenu", $"tap {MM}/SocialButton Social", "wait 0.1");
        Assert.Equal("Display Name: Bob", Text(SO + "/LoggedInAsText"));
        Assert.True(On(SO + "/DisplayInputField"));
        Assert.True(On(SO + "/FBButton/FBImage"));
    }

    [Fact]
    public void Leaderboards_RowsWithOwnRowGreenAndTypeSaved()
    {
        // The current player has two scores. Only the 20 is shown, next to the other player's 50.
        GameSparksServer.Players.Add(new GameSparksServer.Player { UserId = "z", DisplayName = "Zed" });
        GameSparksServer.Scores["highScoreLeaderboard"] = new List<(string, long)> { ("z", 50), (Me.UserId, 20), (Me.UserId, 12) };
        Leaderboards();
        Assert.True(On(M + "/Leaderboards"));
        Assert.Equal("All Time", Text(LB + "/TypeText"));
        Assert.Equal(new[] { "1 Zed 50", "2 Anonymous 20" }, Rows());
        Transform content = Find(LB + "/ScrollView/Content").transform;
        // The player's own row is green and other rows are white.
        Assert.Equal(Color.white, content.GetChild(0).GetComponent<Image>().color);
        Assert.Equal(C(Colors.Green), content.GetChild(1).GetComponent<Image>().color);
        // Moving to the next board saves its index as CurrentLeaderboardType.
        Do($"tap {LB}/NextButton GoToNextLeaderboard", "wait 0.1");
        Assert.Equal("Daily", Text(LB + "/TypeText"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLeaderboardType"));
        Assert.Equal(new[] { Empty }, Rows());
    }

    [Fact]
    public void Music_PlaysWithSavedMuteTogglesAndSetsVolume()
    {
        // Saved mute leaves music playing but silent. The button shows the off sprite until
        // clicked, and the click unmutes and saves 0.
        Boot(() => PlayerPrefs.SetInt("MuteMusic", 1));
        AudioSource music = Find("MusicManager").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.True(music.mute);
        Options();
        Assert.Equal("musicOff", Img(OP + "/MusicButton").sprite.name);
        Do($"tap {OP}/MusicButton MusicButtonClick");
        Assert.False(music.mute);
        Assert.Equal(0, PlayerPrefs.GetInt("MuteMusic"));
        Assert.Equal("musicOn", Img(OP + "/MusicButton").sprite.name);
        Do("tap MusicManager SetMusicVolume 0.25");
        Assert.Equal(0.25f, music.volume);
    }

    [Fact]
    public void Leaderboard_ShortCodeOfEachTypeForTodayAndWrapBothWays()
    {
        // a device whose culture has another calendar still reads the Gregorian boards
        CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
        DateTime d = DateTime.UtcNow.Date;
        // Week codes are built with the invariant calendar, weeks beginning on Monday and the
        // first-day rule, then the year and a two-digit week. For example, week 7 ends the code in
        // "07".
        int week = CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
        var boards = new[] { ("All Time", "highScoreLeaderboard"),
            ("Daily", "highScoreLeaderboardDaily.day." + d.ToString("yyyyMMdd", CultureInfo.InvariantCulture)),
            ("Weekly", "highScoreLeaderboardWeekly.week." + d.Year.ToString(CultureInfo.InvariantCulture) + week.ToString("00", CultureInfo.InvariantCulture)),
            ("Monthly", "highScoreLeaderboardMonthly.month." + d.ToString("yyyyMM", CultureInfo.InvariantCulture)),
            ("Survival", "highScoreLeaderboardSurvival") };
        for (int i = 0; i < boards.Length; i++)
            GameSparksServer.Scores[boards[i].Item2] = new List<(string, long)> { (Me.UserId, 10 + i) };
        Leaderboards();
        for (int i = 0; i < boards.Length; i++)
        {
            Assert.Equal(boards[i].Item1, Text(LB + "/TypeText"));
            Assert.Equal(new[] { "1 Anonymous " + (10 + i) }, Rows());
            // Five Next taps wrap from Survival back to All Time, index 0. Previous wraps the
            // other way to Survival, index 4, then to Monthly.
            Do($"tap {LB}/NextButton GoToNextLeaderboard", "wait 0.1");
        }
        Assert.Equal("All Time", Text(LB + "/TypeText"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentLeaderboardType"));
        Do($"tap {LB}/PreviousButton GoToPreviousLeaderboard", "wait 0.1");
        Assert.Equal("Survival", Text(LB + "/TypeText"));
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentLeaderboardType"));
        Assert.Equal(new[] { "1 Anonymous 14" }, Rows());
        Do($"tap {LB}/PreviousButton GoToPreviousLeaderboard", "wait 0.1");
        Assert.Equal("Monthly", Text(LB + "/TypeText"));
    }

    [Fact]
    public void Leaderboard_TapsIgnoredWhilePendingErrorRowAndEmptyBoard()
    {
        Leaderboards();
        Assert.Equal(new[] { Empty }, Rows());
        LeaderboardScript board = Find(LB).GetComponent<LeaderboardScript>();
        // The second call comes while the first board is still loading and is ignored, so only one
        // step, to Daily, happens.
        board.GoToNextLeaderboard();
        board.GoToNextLeaderboard();
        Do("wait 0.1");
        Assert.Equal("Daily", Text(LB + "/TypeText"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLeaderboardType"));
        GS.Disconnect();
        // A failed load shows a single error row, but the type index still moves. After
        // reconnecting, Next goes on from Weekly to Monthly.
        Do($"tap {LB}/NextButton GoToNextLeaderboard", "wait 0.1");
        Assert.Equal(new[] { "Unable to load the leaderboard." }, Rows());
        GS.Reconnect();
        Do($"tap {LB}/NextButton GoToNextLeaderboard", "wait 0.1");
        Assert.Equal("Monthly", Text(LB + "/TypeText"));
        Assert.Equal(new[] { Empty }, Rows());
    }

    [Fact]
    public void SignIn_FacebookTokenForgedTokenFallsBackNoServiceNoSocial()
    {
        // Out's length before Boot marks where this boot's output begins.
        int n = Out.Length;
        Boot(FacebookUser);
        var p = Assert.Single(GameSparksServer.Players);
        // With a Facebook token at boot, the player signs in through Facebook, with no device
        // login.
        Assert.Equal("fbuser1", p.ExternalIds["FB"]);
        Assert.DoesNotContain("DeviceAuthenticationRequest", Out.Substring(n));
        Assert.StartsWith("Logged in as: ", Text(Label));
        // A forged token makes the Facebook connect request fail. Sign-in then falls back to an
        // anonymous device login, and the server still holds a single player.
        Boot(() => AccessToken.CurrentAccessToken = new AccessToken("forged"));
        Assert.Contains("FacebookConnectRequest -> error", Out);
        p = Assert.Single(GameSparksServer.Players);
        Assert.Empty(p.ExternalIds);
        Assert.Equal("Logged in as: Anonymous", Text(Label));
        n = Out.Length;
        // Dropping the connection as soon as it comes up makes the device login fail. No player is
        // created, the label reads "Not Logged In" and the Social button stays on the main menu.
        Boot(() => GS.GameSparksAvailable += up => { if (up) GS.Disconnect(); });
        Assert.Contains("DeviceAuthenticationRequest -> error", Out.Substring(n));
        Assert.Empty(GameSparksServer.Players);
        Assert.Equal("Not Logged In", Text(Label));
        Do($"tap {MM}/SocialButton Social");
        Assert.True(On(MM));
        Assert.False(On(SO));
    }

    [Fact]
    public void Options_FirstRunDefaultsAndHapticsOnlyOnAndroidWithVibrator()
    {
        Options();
        foreach (string key in new[] { "DisableBG", "EnableColourBlindMode", "MuteSoundFX", "MuteMusic" })
            Assert.Equal(0, PlayerPrefs.GetInt(key, -1));
        Assert.False(Find(OP + "/BackgroundToggle").GetComponent<Toggle>().isOn);
        // Android without a vibrator and iPhone with one both show the haptics-unavailable label
        // and never save EnableHaptics.
        foreach (Action setup in new Action[] { () => Application.platform = RuntimePlatform.Android,
            () => { Application.platform = RuntimePlatform.IPhonePlayer; Vibration.hasVibrator = true; } })
        {
            Boot(setup);
            Options();
            Assert.False(On(OP + "/HapticsToggle"));
            Assert.True(On(OP + "/HapticsUnavailable"));
            Assert.False(PlayerPrefs.HasKey("EnableHaptics"));
        }
        // Only Android with a vibrator shows the toggle. It starts on and saves 1, and switching
        // it off saves 0.
        Boot(() => { Application.platform = RuntimePlatform.Android; Vibration.hasVibrator = true; });
        Options();
        Assert.False(On(OP + "/HapticsUnavailable"));
        Assert.True(Find(OP + "/HapticsToggle").GetComponent<Toggle>().isOn);
        Assert.Equal(1, PlayerPrefs.GetInt("EnableHaptics"));
        Do($"tap {OP}/HapticsToggle isOn false", $"tap {OP}/HapticsToggle ToggleHaptics");
        Assert.Equal(0, PlayerPrefs.GetInt("EnableHaptics"));
        // Saved values set the toggles at boot: haptics off and background disabled.
        Boot(() => { Application.platform = RuntimePlatform.Android; Vibration.hasVibrator = true; PlayerPrefs.SetInt("EnableHaptics", 0); PlayerPrefs.SetInt("DisableBG", 1); });
        Options();
        Assert.False(Find(OP + "/HapticsToggle").GetComponent<Toggle>().isOn);
        Assert.True(Find(OP + "/BackgroundToggle").GetComponent<Toggle>().isOn);
        Assert.Equal(1, PlayerPrefs.GetInt("DisableBG"));
    }

    [Fact]
    public void Options_DifficultyCycleAndAdminModeOnFifthTapInDebugOnly()
    {
        Options();
        Assert.Equal("Easy", Diff);
        Assert.Equal(C(Colors.Green), Img(OP + "/DifficultyButton").color);
        // Four taps on the title do nothing. The fifth enables admin mode, which reveals the
        // difficulty button.
        for (int i = 0; i < 4; i++)
            Do($"tap {OP}/OptionsTitle EnableAdminMode");
        Assert.False(UtilityControl.instance.enableAdminMode);
        Assert.False(On(OP + "/DifficultyButton"));
        Do($"tap {OP}/OptionsTitle EnableAdminMode");
        Assert.True(UtilityControl.instance.enableAdminMode);
        Assert.True(On(OP + "/DifficultyButton"));
        // Each tap moves to the next difficulty, colours the button and saves the level: Medium
        // orange 1, Hard red 2, then back to Easy green 0.
        foreach (var (label, colour, value) in new[] { ("Medium", Colors.Orange, 1), ("Hard", Colors.Red, 2), ("Easy", Colors.Green, 0) })
        {
            Do($"tap {OP}/DifficultyButton SetDifficulty");
            Assert.Equal(label, Diff);
            Assert.Equal(C(colour), Img(OP + "/DifficultyButton").color);
            Assert.Equal(value, PlayerPrefs.GetInt("Difficulty", -1));
        }
        Do($"tap {O}/MainMenuButton MainMenu");
        Trail();
        // In admin mode every trail colour, from index 1 to 7, is unlocked.
        for (int i = 1; i <= 7; i++)
            Assert.False(On($"{TP}/{(Colors)i}/LockImage"));
        // Outside the debug build the saved Hard still shows in red, but even six taps on the
        // title do not enable admin mode.
        Boot(() => { Debug.isDebugBuild = false; PlayerPrefs.SetInt("Difficulty", 2); });
        Options();
        Assert.Equal("Hard", Diff);
        Assert.Equal(C(Colors.Red), Img(OP + "/DifficultyButton").color);
        for (int i = 0; i < 6; i++)
            Do($"tap {OP}/OptionsTitle EnableAdminMode");
        Assert.False(UtilityControl.instance.enableAdminMode);
        Assert.False(On(OP + "/DifficultyButton"));
    }

    [Fact]
    public void Shop_CoinsShortStoreUnpaidAndSignedOutNoConnection()
    {
        Me.Currency1 = 499;
        Trail();
        // One coin short, the shop shows an error and never sends a purchase request.
        Do($"tap {TP}/Red ChangeTrailColour 1", "wait 0.1", $"tap {SP}/BuyWithCoinsButton BuyWithCoins", "wait 0.1");
        Assert.True(On(SP + "/ErrorStatusText(Pro)"));
        Assert.Equal("Error: You do not have enough coins.", Text(SP + "/ErrorStatusText(Pro)"));
        Assert.DoesNotContain("BuyVirtualGoodsRequest", Out);
        Do($"tap {SP}/BuyWithIAPButton BuyWithIAP", "wait 0.1");
        Assert.Contains("Purchasing: InitiatePurchase com.example.game.trailcolouritemred on GooglePlay -> unpaid", Out);
        // On iPhone, buying with real money shows the beta-unavailable error instead of starting a
        // purchase.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Do($"tap {SP}/ErrorStatusText(Pro) SetActive false", $"tap {SP}/BuyWithIAPButton BuyWithIAP");
        Assert.True(On(SP + "/ErrorStatusText(Pro)"));
        Assert.Equal("Error: This feature is not available in the beta.", Text(SP + "/ErrorStatusText(Pro)"));
        Application.platform = RuntimePlatform.LinuxPlayer;
        ShopPopUpControl shop = Find(SP).GetComponent<ShopPopUpControl>();
        // A Google Play receipt whose payload has no usable content is rejected before any request
        // is sent, and the shop stays open.
        shop.ProcessPurchase(new PurchaseEventArgs(new Product("x", "{\"Store\":\"GooglePlay\",\"Payload\":\"{}\"}", "")));
        Do("wait 0.1");
        Assert.Contains("Invalid receipt, not unlocking content", Out);
        Assert.DoesNotContain("GooglePlayBuyGoodsRequest", Out);
        Assert.True(On(SP));
        UtilityControl.instance.currentAppStore = AppStore.AmazonAppStore;
        // An Amazon receipt is sent to the server. When the server fails, the shop closes but
        // nothing is granted: the colour stays locked and the coins stay at 499.
        shop.ProcessPurchase(new PurchaseEventArgs(new Product("x", "{\"Store\":\"AmazonAppStore\",\"Payload\":\"{\\\"receiptId\\\":\\\"r1\\\"}\"}", "")));
        Do("wait 0.1");
        Assert.Contains("AmazonBuyGoodsRequest -> error", Out);
        Assert.Null(Find(SP));
        Assert.True(On(TP + "/Red/LockImage"));
        Assert.Empty(Me.VirtualGoods);
        Assert.Equal(499, Me.Currency1);
        // Without a connection, picking a locked colour opens the no-connection pop-up instead of
        // the shop.
        GS.Disconnect();
        Do($"tap {TP}/Red ChangeTrailColour 1");
        Assert.True(On(O + "/NoConnectionPopUp"));
        Assert.Null(Find(SP));
    }

    [Fact]
    public void Social_EmptyNameSendsNothingAndUnlinkErrorsResetThenRetry()
    {
        Do($"tap {MM}/SocialButton Social", "wait 0.1");
        int sent = Out.Length;
        // An empty name sends no request, shows no status and leaves the name Anonymous.
        Do($"tap {SO}/DisplayInputField ChangeDisplayName \"\"", "wait 0.1");
        Assert.DoesNotContain("ChangeUserDetailsRequest", Out.Substring(sent));
        Assert.False(On(SO + "/DisplayChangeStatusText"));
        Assert.Equal("Anonymous", Me.DisplayName);
        Boot(FacebookUser);
        Do($"tap {MM}/SocialButton Social", "wait 0.1");
        Assert.Equal("Log out of", Text(FBT));
        Assert.Null(Me.UserName);
        Assert.Null(Me.Password);
        // A Facebook-only player has no user name or password, so the first disconnect fails on
        // both. The menu then sets a generated user name and an empty password and retries, which
        // unlinks Facebook and clears the token.
        Do($"tap {SO}/FBButton FBButton", "wait 0.3");
        Assert.Contains("SocialDisconnectRequest -> error {userName: REQUIRED}", Out);
        Assert.Contains("SocialDisconnectRequest -> error {password: REQUIRED}", Out);
        DateTime today = DateTime.UtcNow;
        // The generated name is "Player" followed by day, month and year without padding. For
        // example, day 5 of month 3 gives "Player53" followed by the year.
        Assert.Contains("Player" + today.Day + today.Month + today.Year, Me.UserName);
        Assert.Equal("", Me.Password);
        Assert.Empty(Me.ExternalIds);
        Assert.Null(AccessToken.CurrentAccessToken);
        Assert.Equal("Log in with", Text(FBT));
    }
}
