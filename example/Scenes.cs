/*
 * Builds each scene's objects in code and registers one builder per scene name with Host. A root
 * is created inactive by Go, its components added and their fields filled, and only then
 * activated; children are attached to the still-inactive root. Objects that serve as templates
 * (pop-ups, shop, leaderboard rows, pooled items, the spare ball) are passed to Host.MakePrefab
 * and stored in a field instead of being activated. The names given matter: Tap paths use them,
 * and game scripts look up children such as "LockImage" and "RandomTextPro" by name.
 */
using System;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

// The scenes' objects, built in code the way the editor's scene and prefab files would hold them.
public static class Scenes
{
    /// <summary>
    /// The "empty" scene is a single EmptySceneLoader root, activated at once.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("mainmenu", MainMenu);
        Host.RegisterScene("empty", () => Single<EmptySceneLoader>("EmptySceneLoader"));
        Host.RegisterScene("game", Game);
        Host.RegisterScene("tutorial", Tutorial);
    }

    /// <summary>
    /// Each manager root is activated right after its fields are set; the canvas is activated last,
    /// after every panel has been built and hidden.
    /// </summary>
    static void MainMenu()
    {
        GameObject go = Go("UtilityControl", null);
        go.AddComponent<UtilityControl>().currentAppStore = AppStore.GooglePlay;
        go.SetActive(true);

        go = Go("MusicManager", null);
        go.AddComponent<AudioSource>();
        go.AddComponent<MusicManager>();
        go.SetActive(true);

        go = Go("SoundManager", null);
        go.AddComponent<AudioSource>();
        go.AddComponent<SoundManager>().clickSound = new AudioClip { name = "click" };
        go.SetActive(true);

        go = Go("PopUpManager", null);
        PopUpManager popUps = go.AddComponent<PopUpManager>();
        // Each prefab is stored at the index of its enum value, and the array is sized by the
        // count of values, so this holds only while PopUpType values run from 0 without gaps.
        Array types = Enum.GetValues(typeof(PopUpType));
        popUps.popUpPrefabs = new GameObject[types.Length];
        foreach (PopUpType type in types)
        {
            popUps.popUpPrefabs[(int)type] = PopUp(type);
        }
        // The shop prefab has its own field and is not part of popUpPrefabs.
        popUps.shopPopUpPrefab = Shop();
        go.SetActive(true);

        go = Go("GameSparksManager", null);
        GameSparksAPIManager gs = go.AddComponent<GameSparksAPIManager>();
        // Set writes non-public instance fields named from each key, e.g. devApiKey and
        // devApiSecret, six fields in all.
        foreach (string key in new[] { "dev", "test", "release" })
        {
            Set(gs, key + "ApiKey", key + "-api-key");
            Set(gs, key + "ApiSecret", key + "-api-secret");
        }
        Set(gs, "gameSparksConfig", GameSparksConfig.Development);
        // This follows Debug.isDebugBuild, which Main clears with --release, so a release run sets
        // debugBuild false.
        gs.debugBuild = Debug.isDebugBuild;
        gs.isPreviewBuild = true;
        go.AddComponent<GameSparksUnity>();
        go.SetActive(true);

        go = Go("EveryplayManager", null);
        go.AddComponent<EveryplayManager>();
        go.SetActive(true);

        MakeCamera().SetActive(true);
        // Single suits components that need no fields: it creates and activates the root in one
        // step.
        Single<EventSystem>("EventSystem");

        GameObject canvas = Go("MainMenuCanvas", null);
        MainMenuUICanvasController menu = canvas.AddComponent<MainMenuUICanvasController>();

        // The chained assignment makes the field and the local main the same object.
        GameObject main = menu.mainMenu = Go("MainMenu", canvas);
        menu.gameLogo = Img(main, "GameLogo", "logo");
        // SocialLabelText sits inside a SocialLabel child; the build label starts with empty text.
        menu.socialLabelPro = Tmp(Go("SocialLabel", main), "SocialLabelText");
        menu.buildLabelValueTextPro = Tmp(main, "BuildLabel");
        Tmp(main, "BetaVersionText(Pro)", "Beta");
        menu.demoLabel = Tmp(main, "DemoLabel", "Demo").gameObject;
        menu.demoLabel.SetActive(false);
        // These buttons get no listeners; a tap on one reaches a handler by climbing to a
        // component up the hierarchy, such as the controller on the canvas, that has a method of
        // the tapped name.
        Buttons(main, "PlayButton", "InstructionsButton", "CreditsButton", "OptionsButton", "SocialButton",
            "LeaderboardsButton", "TrophiesButton", "WebsiteButton", "FacebookButton", "TwitterButton");

        // Panel adds a PanelAnimator child holding an Animator.
        menu.credits = Panel(canvas, "Credits");
        Tmp(menu.credits, "CreditsText", "Credits\nDesign, code and art: the studio\nMusic and sounds: the studio");

        menu.options = Panel(canvas, "Options");
        Options(menu.options);

        menu.social = Panel(canvas, "Social");
        SocialControl social = menu.social.AddComponent<SocialControl>();
        social.loggedInAsText = Tmp(menu.social, "LoggedInAsText");
        Go("DisplayInputField", menu.social).AddComponent<Image>();
        social.displayChangeStatusText = Tmp(menu.social, "DisplayChangeStatusText");
        GameObject fb = Btn(menu.social, "FBButton").gameObject;
        social.facebookButtonText = Tmp(fb, "FBButtonText");
        Img(fb, "FBImage", "facebook");

        menu.leaderboards = Panel(canvas, "Leaderboards");
        Leaderboard(menu.leaderboards);

        menu.achievements = Panel(canvas, "Achievements");
        Tmp(menu.achievements, "AchievementsText", "Trophies");

        // Every panel but Options gets its own MainMenuButton, because Options makes one in its
        // builder; all five start hidden so only MainMenu shows.
        foreach (GameObject panel in new[] { menu.credits, menu.options, menu.social, menu.leaderboards, menu.achievements })
        {
            if (panel != menu.options)
                Btn(panel, "MainMenuButton");
            panel.SetActive(false);
        }
        // Activated last so the controller's fields are all set when its scripts start.
        canvas.SetActive(true);
    }

    static void Options(GameObject options)
    {
        // The Options panel lies under the still-inactive canvas, so every field set below is in
        // place before this control's Awake.
        OptionsControl control = options.AddComponent<OptionsControl>();
        GameObject main = control.mainPanel = Go("MainPanel", options);
        Tmp(main, "OptionsTitle", "Options");
        control.soundButton = Btn(main, "SoundButton");
        control.musicButton = Btn(main, "MusicButton");
        // The sprites are named so that Show reports which one each button displays.
        control.soundOn = new Sprite { name = "soundOn" };
        control.soundOff = new Sprite { name = "soundOff" };
        control.musicOn = new Sprite { name = "musicOn" };
        control.musicOff = new Sprite { name = "musicOff" };
        control.bgToggle = Tgl(main, "BackgroundToggle");
        control.colourblindToggle = Tgl(main, "ColourblindToggle");
        // Hidden returns the GameObject, so these fields hold hidden text objects rather than text
        // components.
        control.colourblindUnavailable = Hidden(Tmp(main, "ColourblindUnavailable", "Colour-blind mode is not available"));
        control.hapticsToggle = Tgl(main, "HapticsToggle");
        control.hapticsUnavailable = Hidden(Tmp(main, "HapticsUnavailable", "Vibration is not available on this device"));
        control.difficultyButton = Btn(main, "DifficultyButton");
        // The difficulty label is a legacy Text inside the button, and the whole button starts
        // hidden.
        control.difficultyLabel = Go("DifficultyLabel", control.difficultyButton.gameObject).AddComponent<Text>();
        control.difficultyButton.gameObject.SetActive(false);
        control.customiseBallButton = Btn(main, "CustomiseBallButton");
        Buttons(main, "FeedbackButton");
        control.demoText = Hidden(Tmp(main, "DemoText", "Demo"));
        // The options MainMenuButton sits at panel level beside MainPanel, so it stays visible
        // when MainPanel is swapped for a sub-panel.
        control.mainMenuButton = Btn(options, "MainMenuButton").gameObject;

        control.feedbackForm = Go("FeedbackForm", options);
        Buttons(control.feedbackForm, "SendButton");
        control.feedbackAlert = Tmp(options, "FeedbackAlert", "Thank you for your feedback!").gameObject;

        GameObject ball = Go("BallColourPanel", options);
        control.ballColourPanelControl = ball.AddComponent<BallColourPanelControl>();
        // The ball panel's colour buttons are not stored anywhere; the trail panel's are kept in
        // trailColourButtons.
        ColourButtons(ball);
        Buttons(ball, "CloseButton");

        GameObject customise = Go("CustomiseBallPanel", options);
        CustomiseBallPanelControl customiseControl = control.customiseBallPanelControl = customise.AddComponent<CustomiseBallPanelControl>();
        Buttons(customise, "BallColourButton");
        customiseControl.trailColorButton = Btn(customise, "TrailColourButton");
        // The name RandomTextPro must match the lookup in CustomiseBallPanelControl.Awake.
        Tmp(customiseControl.trailColorButton.gameObject, "RandomTextPro", "Random");
        customiseControl.trailImage = Img(customise, "TrailImage", "trail");
        Buttons(customise, "BackButton");

        GameObject trail = Go("TrailColourPanel", options);
        TrailColourPanelControl trailControl = control.trailColourPanelControl = trail.AddComponent<TrailColourPanelControl>();
        Buttons(trail, "RandomButton");
        trailControl.trailColourButtons = ColourButtons(trail);
        Buttons(trail, "CloseButton");

        // The sub-panels start hidden while MainPanel stays active.
        foreach (GameObject go in new[] { control.feedbackForm, control.feedbackAlert, ball, customise, trail })
        {
            go.SetActive(false);
        }
    }

    // One button per colour (Red to Violet), each locked until unlocked; a TrailColourButton on the trail panel.
    static GameObject[] ColourButtons(GameObject panel)
    {
        GameObject[] buttons = new GameObject[7];
        // Starting at 1 skips Colors.Random; each button is named after its colour, from "Red" (1)
        // to "Violet" (7), and stored at index i - 1.
        for (int i = 1; i <= 7; i++)
        {
            Button button = Btn(panel, ((Colors)i).ToString());
            button.image.color = ColorManager.GetColor((Colors)i);
            // The name LockImage must match what BallColourButton.UnlockColour hides.
            Img(button.gameObject, "LockImage", "lock");
            // The panel's name picks the script: only "TrailColourPanel" gets TrailColourButton,
            // with trailID equal to the colour's value, e.g. Orange gives 2.
            if (panel.name == "TrailColourPanel")
                button.gameObject.AddComponent<TrailColourButton>().trailID = i;
            else
                button.gameObject.AddComponent<BallColourButton>();
            buttons[i - 1] = button.gameObject;
        }
        return buttons;
    }

    static GameObject Leaderboard(GameObject parent)
    {
        GameObject board = Go("Leaderboard", parent);
        LeaderboardScript script = board.AddComponent<LeaderboardScript>();
        script.leaderboardTypeText = Tmp(board, "TypeText");
        Buttons(board, "PreviousButton", "NextButton");
        GameObject view = Go("ScrollView", board);
        view.AddComponent<ScrollRect>();
        // Content is made with a RectTransform because the grid lays its rows out inside it.
        script.leaderboardGrid = Go("Content", view, true).AddComponent<GridLayoutGroup>();

        // With no parent the row starts as an inactive root, and it only becomes the prefab for
        // leaderboard rows.
        GameObject entry = Go("LeaderboardEntry", null, true);
        entry.AddComponent<Image>();
        LeaderboardEntryScript row = entry.AddComponent<LeaderboardEntryScript>();
        row.rank = Tmp(entry, "Rank");
        row.username = Tmp(entry, "Username");
        row.score = Tmp(entry, "Score");
        script.leaderboardEntryPrefab = Host.MakePrefab(entry);

        GameObject error = Go("LeaderboardError", null, true);
        error.AddComponent<TextMeshProUGUI>().text = "Unable to load the leaderboard.";
        script.leaderboardErrorPrefab = Host.MakePrefab(error);
        return board;
    }

    static GameObject PopUp(PopUpType type)
    {
        // Named after its type, e.g. "PausePopUp", and tagged PopUp.
        GameObject popUp = Go(type.ToString(), null);
        popUp.tag = "PopUp";
        switch (type)
        {
            case PopUpType.PausePopUp:
                popUp.AddComponent<PausePopUpControl>();
                Tmp(popUp, "Text", "Paused");
                Buttons(popUp, "ResumeButton");
                break;
            case PopUpType.RatingPopUp:
                popUp.AddComponent<RatingPopUpControl>();
                Tmp(popUp, "Text", "Enjoying the game? Rate it on the store!");
                Buttons(popUp, "RateButton", "CancelButton");
                break;
            case PopUpType.GameModePopUp:
                popUp.AddComponent<GameModePopUpControl>();
                Buttons(popUp, "NormalButton", "SurvivalButton", "CloseButton");
                break;
            case PopUpType.SurvivalAttemptedPopUp:
            // Both survival types share one layout and control.
            case PopUpType.SurvivalAttemptedBetaPopUp:
                SurvivalPopupControl survival = popUp.AddComponent<SurvivalPopupControl>();
                Tmp(popUp, "Text", "You have played survival today. It resets in:");
                survival.time = Tmp(popUp, "TimeText");
                survival.watchAdText = Tmp(Btn(popUp, "WatchAdButton").gameObject, "WatchAdText");
                Buttons(popUp, "CloseButton");
                break;
            // Every other type gets the plain control: FirstTimePopUp and NoConnectionPopUp get
            // their own text, and the rest get the not-available text.
            default:
                popUp.AddComponent<PopUpControl>();
                Tmp(popUp, "Text", type == PopUpType.FirstTimePopUp ? "First time? Learn how to play first."
                    : type == PopUpType.NoConnectionPopUp ? "No connection to the game's server." : "Not available in this version.");
                Buttons(popUp, "CloseButton");
                break;
        }
        // The root stays inactive; only the returned prefab is kept.
        return Host.MakePrefab(popUp);
    }

    static GameObject Shop()
    {
        GameObject shop = Go("ShopPopUp", null);
        shop.tag = "PopUp";
        shop.AddComponent<Animator>().AddEvent("CloseAnimation", "DestroyOnAnimation");
        ShopPopUpControl control = shop.AddComponent<ShopPopUpControl>();
        Img(shop, "ColourImage", "trail");
        // The error text starts hidden and is not stored in any field.
        Hidden(Tmp(shop, "ErrorStatusText(Pro)"));
        control.coinsText = Tmp(shop, "CoinsText");
        control.coinPriceText = Tmp(Btn(shop, "BuyWithCoinsButton").gameObject, "CoinPriceText");
        control.IAPPriceText = Tmp(Btn(shop, "BuyWithIAPButton").gameObject, "IAPPriceText");
        Buttons(shop, "CloseButton");
        return Host.MakePrefab(shop);
    }

    static void Game()
    {
        // The Background is a child of the camera, so its world position moves with CameraScroll
        // while BackgroundScroll shifts it down: at the default speeds of 1 and 0.5, the camera
        // rises 1 unit per second and the background 0.5.
        GameObject camera = MakeCamera();
        camera.AddComponent<CameraScroll>();
        GameObject background = Go("Background", camera);
        background.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "background" };
        background.AddComponent<BackgroundScroll>();
        camera.SetActive(true);
        Single<EventSystem>("EventSystem");
        Single<WallManager>("WallManager");
        Single<TriggerManager>("TriggerManager");

        GameObject ui = Go("UICanvas", null);
        GameUICanvasController controller = ui.AddComponent<GameUICanvasController>();
        // tips.txt is read from the app's base directory; if it is missing, ReadAllText throws and
        // the scene is not built.
        controller.tipsFile = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "tips.txt")));
        // The score text starts at "0", and its GameObject goes to ScoreManager below.
        GameObject score = Tmp(ui, "ScoreText", "0").gameObject;
        GameObject extraLife = Hidden(Img(ui, "ExtraLifeIcon", "extraLife"));
        Image difficultyImage = Img(ui, "DifficultyImage");
        Animator star = Img(ui, "DifficultyStar", "star").gameObject.AddComponent<Animator>();
        GameObject buttons = Go("GameOverButtons", ui);
        GameObject normal = controller.normalModeObjects = Go("NormalModeObjects", buttons);
        controller.timeText = Tmp(normal, "TimeText");
        controller.coinsCollectedText = Tmp(normal, "CoinsCollectedText");
        controller.coinMultiplierText = Tmp(normal, "CoinMultiplierText");
        controller.coinScoreText = Tmp(normal, "CoinScoreText");
        controller.bonusValueText = Tmp(normal, "BonusValueText");
        controller.finalScoreValueText = Tmp(normal, "FinalScoreValueText");
        controller.survivalModeObjects = Go("SurvivalModeObjects", buttons);
        controller.timeTextSurvival = Tmp(controller.survivalModeObjects, "TimeText");
        controller.levelUpText = Tmp(buttons, "LevelUpText");
        // levelUpText is hidden but its field keeps the text component, whereas rewardText gets
        // the GameObject returned by Hidden.
        controller.levelUpText.gameObject.SetActive(false);
        controller.rewardText = Hidden(Tmp(buttons, "RewardText", "Reward!"));
        controller.tipsText = Tmp(buttons, "TipsText");
        controller.leaderboard = Leaderboard(buttons);
        Buttons(buttons, "RestartButton", "MainMenuButton", "ShareButton", "ReplayVideoButton");

        // Two balls are made: one stays in the scene and is activated near the end, the other
        // becomes the prefab kept by GameStatusManager.
        GameObject ball = Sprited("Ball");
        ball.tag = "Ball";
        GameObject ballPrefab = Sprited("Ball");
        ballPrefab.tag = "Ball";

        GameObject go = Go("GameStatusManager", null);
        GameStatusManager status = go.AddComponent<GameStatusManager>();
        status.ball = Host.MakePrefab(ballPrefab);
        status.extraLifeIcon = extraLife;
        go.SetActive(true);

        go = Go("ScoreManager", null);
        go.AddComponent<ScoreManager>().scoreUIObject = score;
        go.SetActive(true);

        go = Go("ObstacleManager", null);
        // The pools hold 6 spikes, 3 wind zones (with WindZoneScript), 20 coins and 6 bubbles,
        // each filled with copies when its owner is activated.
        Pool(go, "Spike", 6);
        Pool(go, "WindZone", 3, true);
        ObstacleManager obstacles = go.AddComponent<ObstacleManager>();
        obstacles.difficultySprites = new[] { new Sprite { name = "easy" }, new Sprite { name = "medium" }, new Sprite { name = "hard" } };
        obstacles.difficultyImage = difficultyImage;
        obstacles.difficultyStarAnimator = star;
        go.SetActive(true);

        go = Go("CoinManager", null);
        Pool(go, "Coin", 20);
        go.AddComponent<CoinManager>();
        go.SetActive(true);

        go = Go("BubbleManager", null);
        Pool(go, "Bubble", 6);
        go.AddComponent<BubbleManager>();
        go.SetActive(true);

        go = Go("ParticleManager", null);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<ParticleManager>();
        go.SetActive(true);

        // The ball and the UI are activated after every manager has been activated.
        ball.SetActive(true);
        ui.SetActive(true);
    }

    static void Tutorial()
    {
        MakeCamera().SetActive(true);
        Single<EventSystem>("EventSystem");
        GameObject ui = Go("UICanvas", null);
        Tmp(ui, "InstructionsText", "Tap a side of the screen to bounce the ball up that wall. Dodge the spikes and wind, collect the coins.");
        ui.SetActive(true);
        Single<PauseManager>("PauseManager");
        // No script of the tutorial hands PopUpManager its canvas, so the scene does.
        PopUpManager.instance.SetPopUpCanvas(ui.transform);
    }

    static GameObject MakeCamera()
    {
        GameObject camera = Go("MainCamera", null);
        camera.tag = "MainCamera";
        // A z of -10 puts the camera in front of sprites at z = 0; the MainCamera tag is what
        // Camera.main looks for.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        return camera;
    }

    static T Single<T>(string name) where T : Component
    {
        GameObject go = Go(name, null);
        T component = go.AddComponent<T>();
        go.SetActive(true);
        return component;
    }

    /// <summary>
    /// An inactive root with a sprite named after the object, used both for the scene ball and for
    /// prefab sources.
    /// </summary>
    static GameObject Sprited(string name)
    {
        GameObject go = Go(name, null);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return go;
    }

    /// <summary>
    /// The owner is still inactive here, so poolSize and objectPrefab are set before ObjectPool's
    /// Awake makes the copies.
    /// </summary>
    static ObjectPool Pool(GameObject owner, string item, int size, bool wind = false)
    {
        GameObject prefab = Sprited(item);
        if (wind)
            prefab.AddComponent<WindZoneScript>();
        ObjectPool pool = owner.AddComponent<ObjectPool>();
        pool.objectPrefab = Host.MakePrefab(prefab);
        pool.poolSize = size;
        return pool;
    }

    // A root is made inactive so its fields can be filled before Awake; a child joins its parent.
    static GameObject Go(string name, GameObject parent, bool rect = false)
    {
        // With rect true the object has a RectTransform from the start; SetParent with false keeps
        // its local position, rotation and scale.
        GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent == null)
            go.SetActive(false);
        else
            go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject Panel(GameObject canvas, string name)
    {
        GameObject panel = Go(name, canvas);
        Go("PanelAnimator", panel).AddComponent<Animator>();
        return panel;
    }

    /// <summary>
    /// Text defaults to empty, so fields meant for scripts to fill start blank.
    /// </summary>
    static TextMeshProUGUI Tmp(GameObject parent, string name, string text = "")
    {
        TextMeshProUGUI tmp = Go(name, parent).AddComponent<TextMeshProUGUI>();
        tmp.text = text;
        return tmp;
    }

    /// <summary>
    /// The sprite is optional; when given, it is a new sprite with that name.
    /// </summary>
    static Image Img(GameObject parent, string name, string sprite = null)
    {
        Image image = Go(name, parent).AddComponent<Image>();
        if (sprite != null)
            image.sprite = new Sprite { name = sprite };
        return image;
    }

    /// <summary>
    /// The Button is added to an object that already has an Image.
    /// </summary>
    static Button Btn(GameObject parent, string name)
    {
        return Img(parent, name).gameObject.AddComponent<Button>();
    }

    static void Buttons(GameObject parent, params string[] names)
    {
        foreach (string name in names)
            Btn(parent, name);
    }

    static Toggle Tgl(GameObject parent, string name)
    {
        return Go(name, parent).AddComponent<Toggle>();
    }

    /// <summary>
    /// Returns the GameObject so a caller can store the hidden object directly.
    /// </summary>
    static GameObject Hidden(Component component)
    {
        component.gameObject.SetActive(false);
        return component.gameObject;
    }

    /// <summary>
    /// Only non-public instance fields are found; a wrong name makes GetField return null and the
    /// SetValue call throws.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
