/*
 * Keeps one persistent instance that holds app-wide flags, tuning values, haptic feedback and
 * scene routing. The tuning values are static properties, set to their defaults in Start and
 * overwritten each time Unity Remote Settings raises Updated; any key the remote data lacks falls
 * back to its default. LoadScene passes through the "empty" scene and records the real target so
 * that GetNextScene can return it later. Colourblind mode is read again from PlayerPrefs on every
 * scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class UtilityControl : MonoBehaviour {

    /// <summary>
    /// The first instance to run Awake claims this; later copies destroy themselves.
    /// </summary>
    public static UtilityControl instance = null;

    public bool isBeta;

    public bool colourblindMode;

    private int bounceId;

    private int explosionId;

    string nextScene;

    public AppStore currentAppStore;

    public GameMode currentGameMode;

    #region Admin and Remote Settings Features

    public bool enableAdminMode;

    public int playsUntilRating;
    
    public static int ScoreBonusEasy { get; private set; }
    private int ScoreBonusEasyDefault = 1;

    public static int ScoreBonusMedium { get; private set; }
    private int ScoreBonusMediumDefault = 2;

    public static int ScoreBonusHard { get; private set; }
    private int ScoreBonusHardDefault = 3;

    public static int MinimumScore { get; private set; }
    private int MinimumScoreDefault = 30;

    public static int MinimumLosses { get; private set; }
    private int MinimumLossesDefault = 3;

    public static int TimeUntilAd { get; private set; }
    private int TimeUntilAdDefault = 30;

    public static int PlaysToRating { get; private set; }
    private int PlaysToRatingDefault;

    public static int CoinBonus { get; private set; }
    private int CoinBonusDefault = 5;

    public static float TimeToNextLevel { get; private set; }
    private float TimeToNextLevelDefault = 60f;

    public static float EasySpikeDelay { get; private set; }
    private float EasySpikeDelayDefault = 4f;

    public static float MediumSpikeDelay { get; private set; }
    private float MediumSpikeDelayDefault = 3f;

    public static float HardSpikeDelay { get; private set; }
    private float HardSpikeDelayDefault = 2f;

    public static int EasyWindChance { get; private set; }
    private int EasyWindChanceDefault = 25;

    public static int MediumWindChance { get; private set; }
    private int MediumWindChanceDefault = 50;

    public static int HardWindChance { get; private set; }
    private int HardWindChanceDefault = 50;

    public static float BallPower { get; private set; }
    private float BallPowerDefault = 150f;

    public static float CoinSpawnDelay { get; private set; }
    private float CoinSpawnDelayDefault = 10f;

    public static int MinCoinSpawn { get; private set; }
    private int MinCoinSpawnDefault = 3;

    public static int MaxCoinSpawn { get; private set; }
    private int MaxCoinSpawnDefault = 5;

    public static float ExtraLifeTime { get; private set; }
    private float ExtraLifeTimeDefault = 3f;

    #endregion Admin and Remote Settings Features

    /// <summary>
    /// A duplicate returns before DontDestroyOnLoad and the sceneLoaded subscription, so only the
    /// surviving instance registers the handler.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(this);

        // Defaults to 0 when the preference has never been saved.
        playsUntilRating = PlayerPrefs.GetInt("PlaysUntilRating", 0);

        SceneManager.sceneLoaded += UtilityManagerLoaded;
    }

    /// <summary>
    /// The static values stay at 0 until this runs, so scripts that read them in their own Awake
    /// see zeros.
    /// </summary>
    private void Start()
    {
        ScoreBonusEasy = ScoreBonusEasyDefault;
        ScoreBonusMedium = ScoreBonusMediumDefault;
        ScoreBonusHard = ScoreBonusHardDefault;
        MinimumScore = MinimumScoreDefault;
        MinimumLosses = MinimumLossesDefault;
        TimeUntilAd = TimeUntilAdDefault;

        // This default is also the fallback in HandleRemoteUpdate, so debug builds use 10 and
        // release builds use 50 whenever the remote key is missing.
        if (Debug.isDebugBuild)
        {
            PlaysToRatingDefault = 10;
        } else
        {
            PlaysToRatingDefault = 50;
        }

        PlaysToRating = PlaysToRatingDefault;
        CoinBonus = CoinBonusDefault;
        TimeToNextLevel = TimeToNextLevelDefault;
        EasySpikeDelay = EasySpikeDelayDefault;
        MediumSpikeDelay = MediumSpikeDelayDefault;
        HardSpikeDelay = HardSpikeDelayDefault;
        EasyWindChance = EasyWindChanceDefault;
        MediumWindChance = MediumWindChanceDefault;
        HardWindChance = HardWindChanceDefault;
        BallPower = BallPowerDefault;
        CoinSpawnDelay = CoinSpawnDelayDefault;
        MinCoinSpawn = MinCoinSpawnDefault;
        MaxCoinSpawn = MaxCoinSpawnDefault;
        ExtraLifeTime = ExtraLifeTimeDefault;

        // The handler is subscribed only after every default is assigned, so a fallback never uses
        // an unset default.
        RemoteSettings.Updated += HandleRemoteUpdate;
    }

    void HandleRemoteUpdate()
    {
        ScoreBonusEasy = RemoteSettings.GetInt("ScoreBonusEasy", ScoreBonusEasyDefault);
        ScoreBonusMedium = RemoteSettings.GetInt("ScoreBonusMedium", ScoreBonusMediumDefault);
        ScoreBonusHard = RemoteSettings.GetInt("ScoreBonusHard", ScoreBonusHardDefault);
        MinimumScore = RemoteSettings.GetInt("MinimumScore", MinimumScoreDefault);
        MinimumLosses = RemoteSettings.GetInt("MinimumLosses", MinimumLossesDefault);
        TimeUntilAd = RemoteSettings.GetInt("TimeUntilAd", TimeUntilAdDefault);
        PlaysToRating = RemoteSettings.GetInt("PlaysToRating", PlaysToRatingDefault);
        CoinBonus = RemoteSettings.GetInt("CoinBonus", CoinBonusDefault);
        TimeToNextLevel = RemoteSettings.GetFloat("TimeToNextLevel", TimeToNextLevelDefault);
        EasySpikeDelay = RemoteSettings.GetFloat("EasySpikeDelay", EasySpikeDelayDefault);
        MediumSpikeDelay = RemoteSettings.GetFloat("MediumSpikeDelay", MediumSpikeDelayDefault);
        HardSpikeDelay = RemoteSettings.GetFloat("HardSpikeDelay", HardSpikeDelayDefault);
        EasyWindChance = RemoteSettings.GetInt("EasyWindChance", EasyWindChanceDefault);
        MediumWindChance = RemoteSettings.GetInt("MediumWindChance", MediumWindChanceDefault);
        HardWindChance = RemoteSettings.GetInt("HardWindChance", HardWindChanceDefault);
        BallPower = RemoteSettings.GetFloat("BallPower", BallPowerDefault);
        CoinSpawnDelay = RemoteSettings.GetFloat("CoinSpawnDelay", CoinSpawnDelayDefault);
        MinCoinSpawn = RemoteSettings.GetInt("MinCoinSpawn", MinCoinSpawnDefault);
        MaxCoinSpawn = RemoteSettings.GetInt("MaxCoinSpawn", MaxCoinSpawnDefault);
        ExtraLifeTime = RemoteSettings.GetFloat("ExtraLifeTime", ExtraLifeTimeDefault);
    }

    void UtilityManagerLoaded(Scene arg0, LoadSceneMode arg1)
    {
        // Any nonzero stored int means enabled; the default of 0 means disabled.
        colourblindMode = System.Convert.ToBoolean(PlayerPrefs.GetInt("EnableColourBlindMode", 0));
    }

    public void PlayBounceHapticEffect()
    {
        if (Application.isMobilePlatform)
        {
            if (Vibration.HasVibrator())
            {
                // Haptics count as enabled when the preference has never been saved (default 1).
                bool hapticsEnabled = System.Convert.ToBoolean(PlayerPrefs.GetInt("EnableHaptics", 1));

                if (hapticsEnabled)
                {
                    Vibration.Vibrate(75);
                }
            }
        }
    }

    public void PlayExplosionHapticEffect()
    {
        if (Application.isMobilePlatform)
        {
            if (Vibration.HasVibrator())
            {
                bool hapticsEnabled = System.Convert.ToBoolean(PlayerPrefs.GetInt("EnableHaptics", 1));

                if (hapticsEnabled)
                {
                    long[] pattern = new long[] { 0, 500, 0, 250 };
                    Vibration.Vibrate(pattern, -1);
                }
            }
        }
    }

    public void LoadScene(string scene)
    {
        // A single-mode LoadScene completes on a later frame, so nextScene is already set by the
        // time the empty scene runs.
        SceneManager.LoadScene("empty");
        nextScene = scene;
    }

    /// <summary>
    /// Returns null until LoadScene has been called.
    /// </summary>
    public string GetNextScene()
    {
        return nextScene;
    }

    void OnApplicationQuit()
    {
        Caching.ClearCache();
    }
}
