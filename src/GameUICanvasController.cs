/*
 * Runs the game-over screen. Awake picks, by game mode, which panel-filling and restart methods
 * the two delegates call. StartGameOverButtonsRoutine waits for particles to stop, then
 * EnableGameOverButtons fills the normal or survival panel, posts the score through GameSparks
 * events, refreshes the leaderboard and may show an ad, a tip and a rating pop-up. In normal mode
 * it also counts low-scoring games and lowers the saved difficulty after enough of them. Escape
 * closes an open pop-up or returns to the main menu. Sharing plays the last Everyplay recording,
 * or else sends a screenshot through an Android share intent.
 */
using System;
using System.Collections;
using System.Text;
using GameSparks.Api.Requests;
using GameSparks.Core;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Advertisement = UnityEngine.Advertisements.Advertisement;
using File = System.IO.File;

public class GameUICanvasController : ManagedBehaviour 
{

    /// <summary>
    /// Bound in Awake to UpdatePanel or UpdatePanelSurvival, so EnableGameOverButtons needs no mode
    /// check to fill the panel.
    /// </summary>
    private delegate void UpdatePanelDelegate();

    /// <summary>
    /// Bound in Awake to RestartNormal, RestartSurvival or RestartAdmin; RestartGame calls
    /// whichever is set.
    /// </summary>
    private delegate void RestartButtonDelegate();
	
    private GameObject gameOverButtons;

    public TextMeshProUGUI timeText;

    public TextMeshProUGUI coinsCollectedText;

    public TextMeshProUGUI coinMultiplierText;

    public TextMeshProUGUI coinScoreText;

    public TextMeshProUGUI bonusValueText;

    public TextMeshProUGUI finalScoreValueText;

    public TextMeshProUGUI levelUpText;

    public TextMeshProUGUI tipsText;

    public TextMeshProUGUI timeTextSurvival;

    /// <summary>
    /// Read from PlayerPrefs in Start, so a difficulty change saved during this game-over does not
    /// alter the bonus or level checks made here.
    /// </summary>
    private Difficulty difficultyAtStart;

    private int scoreBonus;

    private int finalScore;

    public GameObject leaderboard;

    public GameObject rewardText;

    public TextAsset tipsFile;

    private AsyncOperation restartOperation;

    public GameObject normalModeObjects;

    public GameObject survivalModeObjects;

    [SerializeField]
    private string[] tips;

    private UpdatePanelDelegate updatePanelDelegate;

    private RestartButtonDelegate restartButtonDelegate;

	private void Awake()
	{

        // Splitting on both '\r' and '\n' with RemoveEmptyEntries handles either line ending,
        // because the empty piece between '\r' and '\n' is dropped. Each remaining line becomes
        // one tip.
        tips = tipsFile.text.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

        // Both mode panels start hidden. Only the update delegate turns one on, at game over.
        normalModeObjects.SetActive(false);
        survivalModeObjects.SetActive(false);

        // GameObject.Find only returns active objects, so this lookup has to run before the
        // buttons are deactivated on the next line. The reference is kept so they can be
        // re-enabled later.
        gameOverButtons = GameObject.Find("GameOverButtons");
        gameOverButtons.SetActive(false);

        // If the mode is neither Normal nor Survival, both delegates stay null and the null checks
        // in EnableGameOverButtons and RestartGame skip them.
        if (UtilityControl.instance.currentGameMode == GameMode.Normal)
        {
            updatePanelDelegate = UpdatePanel;
            
            restartButtonDelegate = RestartNormal;
        }

        else if (UtilityControl.instance.currentGameMode == GameMode.Survival)
        {
            updatePanelDelegate = UpdatePanelSurvival;

            restartButtonDelegate = RestartSurvival;
        }

		// Admin mode replaces only the restart action, so the panel still updates according to the
		// game mode.
		if (UtilityControl.instance.enableAdminMode)
		{
			restartButtonDelegate = RestartAdmin;
		}

    }

    // Use this for initialization
    void Start ()
    {
        PopUpManager.instance.SetPopUpCanvas(GameObject.Find("UICanvas").transform);

        // An absent key yields 0, which the cast turns into the enum member with value 0.
        difficultyAtStart = (Difficulty)PlayerPrefs.GetInt("Difficulty",0);
	}

    public override void ManagedUpdate()
    {
        // Escape is ignored while an ad plays, because ShowSkippableAd sets advertIsPlaying until
        // the ad's callback clears it. An open pop-up is closed first. Only when no pop-up is
        // open, the game is over and the buttons are showing does Escape leave for the main menu.
        if (Input.GetKeyUp(KeyCode.Escape) && !PopUpManager.instance.advertIsPlaying)
        {
            if (PopUpManager.instance.popUpOpen)
                GameObject.FindGameObjectWithTag("PopUp").GetComponent<PopUpControl>().DestroyPopUp();

            else if(GameStatusManager.instance.CurrentStatus == GameStatus.GameOver && gameOverButtons.activeInHierarchy)
                MainMenu();

        }
    }

    IEnumerator MainMenuRoutine()
    {
        yield return new WaitUntil(() => Input.GetKeyUp(KeyCode.Escape));

        MainMenu();
    }

    public void StartGameOverButtonsRoutine()
    {
        StartCoroutine(GameOverButtonsRoutine());
    }

    IEnumerator GameOverButtonsRoutine()
    {
        // WaitUntil calls IsNotPlaying once per frame and resumes on the first frame it returns
        // true.
        yield return new WaitUntil(ParticleManager.instance.IsNotPlaying);

        EnableGameOverButtons();

    }

	IEnumerator RestartGameAsync()
	{ 
		yield return null;


		 restartOperation = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
		 restartOperation.allowSceneActivation = false;
		while (restartOperation.isDone != true)
		{
			yield return null;
		}

	}

	void EnableGameOverButtons()
	{
		// The buttons are activated before the lookups below, because GameObject.Find cannot see
		// children of an inactive parent.
		gameOverButtons.SetActive(true);

		if(EveryplayManager.instance.enableEveryplay)
			GameObject.Find("ShareButton").SetActive(false);
		else
			GameObject.Find("ReplayVideoButton").SetActive(false);

		ScoreManager.instance.scoreUIObject.SetActive(false);

        if (updatePanelDelegate != null)
        {
            updatePanelDelegate();
        }

		if ((UtilityControl.instance.currentGameMode == GameMode.Normal) &&
		   (!ObstacleManager.instance.disableAdaptiveDifficulty))
		{
			// A game scoring below MinimumScore counts as a loss unless the game started on Easy.
			// When Losses reaches MinimumLosses, the saved difficulty drops one step, the counter
			// resets and an ad is offered.
			if (ScoreManager.instance.getScore() < UtilityControl.MinimumScore && difficultyAtStart != Difficulty.Easy)
            {
                GameStatusManager.instance.Losses++;

                if (GameStatusManager.instance.Losses >= UtilityControl.MinimumLosses)
                {
                    // GetHashCode on an enum returns its underlying value, so this stores the next
                    // lower numeric difficulty. Because Easy is excluded above, the step is never
                    // taken from Easy.
                    PlayerPrefs.SetInt("Difficulty", difficultyAtStart.GetHashCode() - 1);

                    levelUpText.gameObject.SetActive(true);
                    levelUpText.text = "Level Down";
                    levelUpText.color = Color.red;

                    GameStatusManager.instance.Losses = 0;

                    if (!Debug.isDebugBuild)
                    {
                        Analytics.CustomEvent("Levelled Down");
                    }

                    ShowSkippableAd();

                }

                // The loss count is saved whether or not it triggered a level down, so it carries
                // over between sessions.
                PlayerPrefs.SetInt("Losses", GameStatusManager.instance.Losses);

            }

            else if (ScoreManager.instance.getScore() >= UtilityControl.MinimumScore)
			{
                // A passing score clears the loss streak. Level Up is only announced here: the
                // saved difficulty is not changed in this method.
                GameStatusManager.instance.Losses = 0;

                PlayerPrefs.SetInt("Losses", GameStatusManager.instance.Losses);

                if (ObstacleManager.HasLeveledUp && difficultyAtStart != Difficulty.Hard)
				{
                    levelUpText.gameObject.SetActive(true);
                    levelUpText.text = "Level Up";
                    levelUpText.color = Color.green;

                    if (!Debug.isDebugBuild)
                    {
                        Analytics.CustomEvent("Levelled Up");
                    }
				}

                // The ad is shown only once the score reaches TimeUntilAd, so short passing games
                // skip it.
                if (ScoreManager.instance.getScore() >= UtilityControl.TimeUntilAd)
                {
                    ShowSkippableAd();
                }

            }

        }

        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
        // Length-1. The tips file needs at least one non-blank line.
        int randomNumber = UnityEngine.Random.Range(0, tips.Length);

        StringBuilder myText = new StringBuilder();
        myText.Append("Tip: ");
        myText.Append(tips[randomNumber]);
        tipsText.text = myText.ToString();

        if (!UtilityControl.instance.isBeta)
        {

            // Counting stops once RatedGame is non-zero. While it stays 0, the count grows by one
            // per game over and is saved.
            if (PlayerPrefs.GetInt("RatedGame", 0) == 0)
            {
                UtilityControl.instance.playsUntilRating++;
                if (UtilityControl.instance.playsUntilRating >= UtilityControl.PlaysToRating)
                {
                    PopUpManager.instance.ShowPopUp(PopUpType.RatingPopUp);

                    // Only debug builds reset the count after showing the pop-up. In other builds
                    // it stays at or above PlaysToRating, so every later game over shows the
                    // pop-up again while RatedGame is 0.
                    if (Debug.isDebugBuild)
                        UtilityControl.instance.playsUntilRating = 0;
                }

                PlayerPrefs.SetInt("PlaysUntilRating", UtilityControl.instance.playsUntilRating);
            }

        }

    }

    public void ShowSkippableAd()
    {
        if (!UtilityControl.instance.isBeta)
        {

            // The ad is shown only when one is ready and the device reports some network
            // reachability.
            if (Advertisement.IsReady() && (Application.internetReachability != NetworkReachability.NotReachable))
            {

                if (!Debug.isDebugBuild)
                {
                    Analytics.CustomEvent("Skippable Ad Shown");
                }

                // This flag stays true until the result callback fires. Meanwhile ManagedUpdate
                // ignores Escape, so the player cannot close pop-ups or leave the scene during the
                // ad.
                PopUpManager.instance.advertIsPlaying = true;

                Advertisement.Show("video", new ShowOptions { resultCallback = delegate (ShowResult result)
                {

                    // Each of the three ShowResult values clears the flag.
                    if (result == ShowResult.Finished || result == ShowResult.Skipped || result == ShowResult.Failed)
                    {
                        PopUpManager.instance.advertIsPlaying = false;
                    }

                } });

            }

        }

    }

    void UpdatePanelSurvival()
    {
        survivalModeObjects.SetActive(true);

        // In survival mode the score is the survival time, and it is posted unchanged as the
        // survival score.
        timeTextSurvival.text = ScoreManager.instance.getScore().ToString();

        PostSurvivalScore(ScoreManager.instance.getScore());

        leaderboard.GetComponent<LeaderboardScript>().GetLeaderboard();

        StartCoroutine(StopRecording());
    }



    void UpdatePanel()
    {
        normalModeObjects.SetActive(true);

        timeText.text = ScoreManager.instance.getScore().ToString();

        coinsCollectedText.text = ScoreManager.instance.coinsCollected.ToString();

        // Worked example with a multiplier of 10: a score of 120 and 5 coins give a coin total of
        // 50. With a difficulty bonus of 2, the final score is (120 + 50) × 2 = 340.
        int coinMultiplier = UtilityControl.CoinBonus;

        coinMultiplierText.text = string.Format("(x{0})", coinMultiplier);

        int coinTotal = ScoreManager.instance.coinsCollected * coinMultiplier;

        coinScoreText.text = coinTotal.ToString();

        // A difficulty outside these three cases leaves scoreBonus at its previous value, which is
        // 0 on the first call and makes the final score 0.
        switch (difficultyAtStart)
        {
            case Difficulty.Easy:
                scoreBonus = UtilityControl.ScoreBonusEasy;
                break;

            case Difficulty.Medium:
                scoreBonus = UtilityControl.ScoreBonusMedium;
                break;

            case Difficulty.Hard:
                scoreBonus = UtilityControl.ScoreBonusHard;
                break;
        }

        bonusValueText.text = scoreBonus.ToString();

        finalScore = (ScoreManager.instance.getScore() + coinTotal) * scoreBonus;

        finalScoreValueText.text = finalScore.ToString();

        PostScore(finalScore);

        leaderboard.GetComponent<LeaderboardScript>().GetLeaderboard();

        // The coins collected this game are sent to the server to be added to the player's total.
        // The failure branch of the response does nothing.
        AddCoins(ScoreManager.instance.coinsCollected);

        StartCoroutine(StopRecording());

    }

    void AddCoins(int coinsToAdd)
    {
        new GameSparks.Api.Requests.LogEventRequest_addCoins()
            .Set_coinsToAdd(coinsToAdd)
            .Send(
                (GameSparks.Api.Responses.LogEventResponse response) =>
                {
                    if (response.HasErrors)
                    {
                    }
                }
            );
    }

    IEnumerator StopRecording()
    {
        // Recording is stopped one second after the panel is filled, and only if Everyplay is
        // enabled.
        yield return new WaitForSeconds(1f);

        if (EveryplayManager.instance.enableEveryplay)
        {
            Everyplay.StopRecording();
        }
    }

    void PostScore(int scoreToBePassed)
    {

        new GameSparks.Api.Requests.LogEventRequest_postScore()
        .Set_score(scoreToBePassed)
        .Send((response) =>
        {

            if (response.HasErrors)
            {

            }

        });

    }

    void PostSurvivalScore(int scoreToBePassed)
    {

        new GameSparks.Api.Requests.LogEventRequest_postSurvivalScore()
        .Set_score(scoreToBePassed)
        .Send((response) =>
        {

        });

    }

    public void PlaySoundOnClick()
    {
        SoundManager.instance.playClickSound();
    }

    public void RestartGame()
    {
        if (restartButtonDelegate != null)
        {
            restartButtonDelegate();
        }
    }

    /// <summary>
    /// Reloads the active scene by name, with no server check and no analytics event.
    /// </summary>
    static void RestartAdmin()
    {
        UtilityControl.instance.LoadScene(SceneManager.GetActiveScene().name);
    }

    public static void RestartSurvival()
    {
        // Survival restarts need server approval. Any missing authentication or response error
        // shows the no-connection pop-up instead of loading.
        if (GS.Authenticated)
        {
            new GameSparks.Api.Requests.LogEventRequest_canPlaySurvival()
            .Send((response) =>
            {

                if (!response.HasErrors)
                {
                    // Authentication is checked again inside the callback, because the connection
                    // state can change between sending the request and receiving the reply.
                    if (GS.Authenticated)
                    {
                        // The server script's enableSurvivalMode flag decides whether to load the
                        // game scene or show the survival-refused pop-up, which has a separate
                        // beta variant.
                        bool enableSurvival = response.ScriptData.GetBoolean("enableSurvivalMode").Value;

                        if (enableSurvival)
                        {
                            UtilityControl.instance.LoadScene("game");

                            if (!Debug.isDebugBuild)
                            {
                                Analytics.CustomEvent("Survival Mode Started");
                            }
                        }

                        else
                        {
                            if (UtilityControl.instance.isBeta)
                            {
                                PopUpManager.instance.ShowPopUp(PopUpType.SurvivalAttemptedBetaPopUp);
                            }

                            else
                            {
                                PopUpManager.instance.ShowPopUp(PopUpType.SurvivalAttemptedPopUp);
                            }

                        }

                    }

                    else
                    {
                        PopUpManager.instance.ShowPopUp(PopUpType.NoConnectionPopUp);
                    }

                }

                else
                {
                    PopUpManager.instance.ShowPopUp(PopUpType.NoConnectionPopUp);
                }

            });

        }

        else
        {
            PopUpManager.instance.ShowPopUp(PopUpType.NoConnectionPopUp);
        }

    }

    static void RestartNormal()
    {

        // The analytics event is sent after the scene load call, and outside debug builds only.
        UtilityControl.instance.LoadScene(SceneManager.GetActiveScene().name);

        if (!Debug.isDebugBuild)
        {
            Analytics.CustomEvent("Normal Mode Started");
        }
    }

    public void MainMenu()
    {

        UtilityControl.instance.LoadScene("mainmenu");
    }

    public void Share()
    {
        // With Everyplay enabled, Share replays the last recording. Otherwise it shares a
        // screenshot, and that path calls only Android classes.
        if (EveryplayManager.instance.enableEveryplay)
        {
            Everyplay.PlayLastRecording();
        }

        else
        {
            StartCoroutine(FallbackShare());
        }

    }

    //https://forum.unity.com/threads/share-android-message-with-text-image-link.69777/#post-1871760
    IEnumerator FallbackShare()
    {
        // The screen can only be read once the frame is drawn.
        yield return new WaitForEndOfFrame();

        // Stays empty when the game mode is neither Normal nor Survival, so the intent text is
        // then blank.
        string playMessage = string.Empty;

        if (UtilityControl.instance.currentGameMode == GameMode.Normal)
        {
            playMessage = string.Format("I just scored {0} points on Balls!! #PlayBallsGame", finalScore);
        }

        else if(UtilityControl.instance.currentGameMode == GameMode.Survival)
        {
            // The survival message reuses the panel's displayed time text rather than reading the
            // score again.
            playMessage = string.Format("I just survived for {0} seconds in Survival Mode on Balls!! #PlayBallsGame", timeTextSurvival.text);
        }

        var width = Screen.width;
        var height = Screen.height;

        // RGB24 stores no alpha. ReadPixels copies the full screen into the texture, and Apply
        // uploads it before PNG encoding.
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        // Encode texture into PNG
        byte[] bytes = tex.EncodeToPNG();
        string path = Application.persistentDataPath + "/MyImage.png";

        // Once encoded, the texture is no longer needed and is destroyed. The PNG bytes then
        // overwrite the same file on every share.
        Destroy(tex);
        File.WriteAllBytes(path, bytes);


        // Builds an Android ACTION_SEND intent for images, carrying a subject, a title and the
        // score message as text.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call("setType", "image/*");
        intentObject.Call("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Share your score");
        intentObject.Call("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Balls");
        intentObject.Call("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), playMessage);



        AndroidJavaClass fileClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaClass cljFile = new AndroidJavaClass("java.io.File");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", path);
        // Uri.fromFile turns the saved PNG path into a file URI for the EXTRA_STREAM attachment.
        AndroidJavaObject uriObject = fileClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

        bool fileexist = fileObject.Call<bool>("exists");
        Debug.Log("File exist : " + fileexist);
        // The image is attached only if the file exists, so the text is still shared if the write
        // produced nothing.
        if (fileexist)
        {
            intentObject.Call("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }

        AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The intent is started from Unity's current activity, which is where Android shows the
        // share chooser.
        AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }
}
