/*
 * Runs the options panel. On load it sets the sound and music buttons, the background,
 * colour-blind and vibration toggles, and the difficulty button to match the current or saved
 * state, writing defaults for any missing setting. Each click handler then changes one setting,
 * updates its control, stores the value in PlayerPrefs as an int and plays the click sound.
 * OnEnable returns the panel to its main screen whenever it opens. The main menu's back handler
 * uses the same public panel fields to leave a sub-screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class OptionsControl : MonoBehaviour
{
    public Text difficultyLabel;
    public Button difficultyButton, soundButton, musicButton,customiseBallButton;
    public Toggle bgToggle,  hapticsToggle, colourblindToggle;

    public Sprite soundOn, soundOff;
    public Sprite musicOn, musicOff;

    public GameObject demoText, mainPanel, colourblindUnavailable, hapticsUnavailable,
                feedbackForm, mainMenuButton, feedbackAlert;

    /// <summary>
    /// Counts taps toward admin mode; it stops at 5 and is never reset here.
    /// </summary>
    [SerializeField] private int optionTaps = 0;

    public BallColourPanelControl ballColourPanelControl;
    public TrailColourPanelControl trailColourPanelControl;
    public CustomiseBallPanelControl customiseBallPanelControl;
    void Awake()
    {
        if (SoundManager.instance.IsSoundMuted())
        {
            soundButton.image.sprite = soundOff;
        }
        else
        {
            soundButton.image.sprite = soundOn;
        }

        if (MusicManager.instance.IsMusicMuted())
        {
            musicButton.image.sprite = musicOff;
        }
        else
        {
            musicButton.image.sprite = musicOn;
        }

        // A missing key is written with its default so the stored value and the toggle agree from
        // the first run: DisableBG 0, and colour-blind mode 0 below.
        if (PlayerPrefs.HasKey("DisableBG"))
        {
            bgToggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("DisableBG"));
        }
        else
        {
            PlayerPrefs.SetInt("DisableBG", 0);
            bgToggle.isOn = false;
        }

        if (PlayerPrefs.HasKey("EnableColourBlindMode"))
        {
            colourblindToggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("EnableColourBlindMode"));
        }
        else
        {
            PlayerPrefs.SetInt("EnableColourBlindMode", 0);
            colourblindToggle.isOn = false;
        }

        // Vibration is offered only on Android devices that report a vibrator, and it defaults to
        // on there. Elsewhere the toggle is swapped for an unavailable notice and the key is left
        // untouched.
        if (Application.platform == RuntimePlatform.Android && Vibration.HasVibrator())
        {
            if (PlayerPrefs.HasKey("EnableHaptics"))
            {
                hapticsToggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("EnableHaptics"));
            }
            else
            {
                PlayerPrefs.SetInt("EnableHaptics", 1);
                hapticsToggle.isOn = true;
            }
        }
        else
        {
            hapticsToggle.gameObject.SetActive(false);
            hapticsUnavailable.SetActive(true);
        }

        // A missing key reads 0, so Easy is the default. A value outside 0 to 2 leaves both the
        // label and the button colour as set in the scene.
        int difficultyNumber = PlayerPrefs.GetInt("Difficulty");

        switch (difficultyNumber)
        {
            case 0:
                difficultyLabel.text = "Easy";
                break;
            case 1:
                difficultyLabel.text = "Medium";
                break;
            case 2:
                difficultyLabel.text = "Hard";
                break;
        }

        changeDifficultyButtonColor(difficultyNumber);
    }

    /// <summary>
    /// Runs on every activation, so the panel always opens on its main screen, with every
    /// sub-panel, the feedback form and its alert closed.
    /// </summary>
    public void OnEnable()
    {
        mainPanel.SetActive(true);
        mainMenuButton.SetActive(true);
        ballColourPanelControl.gameObject.SetActive(false);
        trailColourPanelControl.gameObject.SetActive(false);
        customiseBallPanelControl.gameObject.SetActive(false);
        feedbackForm.SetActive(false);
        feedbackAlert.SetActive(false);
    }

    public void HideMainPanel()
    {
        mainPanel.SetActive(false);
    }

    public void ShowMainPanel()
    {
        mainPanel.SetActive(true);
    }

    public void HideMainMenuButton()
    {
        mainMenuButton.SetActive(false);
    }

    public void ShowMainMenuButton()
    {
        mainMenuButton.SetActive(true);
    }

    /// <summary>
    /// Works only in debug builds: the fifth call turns on admin mode and reveals the difficulty
    /// button, and calls after that do nothing.
    /// </summary>
    public void EnableAdminMode()
    {
        if(Debug.isDebugBuild)
        {
            if (optionTaps < 5)
            {
                optionTaps += 1;

                if (optionTaps == 5)
                {
                    UtilityControl.instance.enableAdminMode = true;
                    difficultyButton.gameObject.SetActive(true);
                }
            }
        }
    }

    public void SoundButtonClick()
    {
        // The manager is toggled first and then read back, so the sprite and the saved value
        // follow its actual state.
        SoundManager.instance.MuteUnmuteSound();

        if (SoundManager.instance.IsSoundMuted())
        {
            soundButton.image.sprite = soundOff;
        }
        else
        {
            soundButton.image.sprite = soundOn;
        }

        // A bool's hash code is 1 for true and 0 for false, so this stores 1 when muted.
        PlayerPrefs.SetInt("MuteSoundFX", SoundManager.instance.IsSoundMuted().GetHashCode());
        SoundManager.instance.playClickSound();
    }

    public void MusicButtonClick()
    {
        MusicManager.instance.MuteUnmuteMusic();

        if (MusicManager.instance.IsMusicMuted())
        {
            musicButton.image.sprite = musicOff;
        }
        else
        {
            musicButton.image.sprite = musicOn;
        }

        PlayerPrefs.SetInt("MuteMusic", MusicManager.instance.IsMusicMuted().GetHashCode());
        SoundManager.instance.playClickSound();
    }

    public void SetDifficulty()
    {
        // The next difficulty is chosen from the label text, cycling Easy, Medium, Hard and back
        // to Easy. An int enum's hash code is its value, which matches the 0, 1 and 2 that Awake
        // reads.
        switch (difficultyLabel.text)
        {
            case "Easy":
                difficultyLabel.text = "Medium";
                PlayerPrefs.SetInt("Difficulty", Difficulty.Medium.GetHashCode());
                break;
            case "Medium":
                difficultyLabel.text = "Hard";
                PlayerPrefs.SetInt("Difficulty", Difficulty.Hard.GetHashCode());
                break;
            case "Hard":
                difficultyLabel.text = "Easy";
                PlayerPrefs.SetInt("Difficulty", Difficulty.Easy.GetHashCode());
                break;
        }

        // The colour is taken from the saved value, so an unrecognised label leaves the colour
        // matching whatever is stored.
        changeDifficultyButtonColor(PlayerPrefs.GetInt("Difficulty"));
    }

    private void changeDifficultyButtonColor(int difficulty)
    {
        switch (difficulty)
        {
            case 0: //Easy Mode
                difficultyButton.image.color = ColorManager.GetColor(Colors.Green);
                break;
            case 1: //Medium Mode
                difficultyButton.image.color = ColorManager.GetColor(Colors.Orange);
                break;
            case 2: //Hard Mode
                difficultyButton.image.color = ColorManager.GetColor(Colors.Red);
                break;
        }
    }

    public void ToggleBG()
    {
        // Convert.ToInt32 turns the toggle state into 1 or 0.
        PlayerPrefs.SetInt("DisableBG", System.Convert.ToInt32(bgToggle.isOn));

        SoundManager.instance.playClickSound();

        if (!Debug.isDebugBuild && bgToggle.isOn)
        {
            Analytics.CustomEvent("Background Disabled");
        }
    }

    public void ToggleColourBlindMode()
    {
        PlayerPrefs.SetInt("EnableColourBlindMode", System.Convert.ToInt32(colourblindToggle.isOn));

        SoundManager.instance.playClickSound();

        // Reported only when turned on, away from its off default.
        if (!Debug.isDebugBuild && colourblindToggle.isOn)
        {
            Analytics.CustomEvent("Colourblind Mode Enabled");
        }
    }

    public void ToggleHaptics()
    {
        PlayerPrefs.SetInt("EnableHaptics", System.Convert.ToInt32(hapticsToggle.isOn));

        SoundManager.instance.playClickSound();

        // Reported only when turned off, away from its on default.
        if (!Debug.isDebugBuild && !hapticsToggle.isOn)
        {
            Analytics.CustomEvent("Haptics Disabled");
        }
    }

    public void SendFeedback()
    {
        // Opens the feedback form in the system browser.
        Application.OpenURL("http://goo.gl/forms/exampleform");
    }
}
