/*
 * Holds the game status, the loss count and the extra-life flag for other scripts through a static
 * instance, and pauses the game when the app loses focus or is paused. Awake resets this state,
 * loads the saved loss count and closes a pop-up left open, so PopUpManager.instance must already
 * exist. PauseGame acts only while Playing. It shows the pause pop-up, sets Paused and freezes
 * time. ResetGame respawns the ball and restarts the obstacle, coin and bubble loops and the
 * camera scroll.
 */
using UnityEngine;
using UnityEngine.UI;

//has a static reference for anything in the game to use
public class GameStatusManager : MonoBehaviour
{
    public static GameStatusManager instance = null;

    private GameStatus currentStatus;

    public GameObject extraLifeIcon;
    private bool extraLifeSpawned;

    public GameObject ball;

    [SerializeField]
    private int losses;

    public GameStatus CurrentStatus
    {
        get
        {
            return currentStatus;
        }
        set
        {
            currentStatus = value;
        }
    }

    public bool ExtraLifeSpawned
    {
        get
        {
            return extraLifeSpawned;
        }
    }

    public int Losses
    {
        get
        {
            return losses;
        }
        set
        {
            losses = value;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Awake carries on after this call, and Destroy takes effect at the end of the frame,
            // so the lines below also run on a duplicate.
            Destroy(gameObject);
        }

        extraLifeSpawned = false;
        // The key defaults to 0 when no losses have been saved.
        losses = PlayerPrefs.GetInt("Losses", 0);

        currentStatus = GameStatus.Playing;

        // When popUpOpen is true, an object tagged "PopUp" with a PopUpControl component must
        // exist.
        if (PopUpManager.instance.popUpOpen)
        {
            GameObject popUp = GameObject.FindGameObjectWithTag("PopUp");
            popUp.GetComponent<PopUpControl>().DestroyPopUp();
        }
    }

    private void Start()
    {
        // Depends on EveryplayManager.instance already being set and on its ReadyForRecording
        // result.
        if (EveryplayManager.instance.enableEveryplay)
        {
            Everyplay.StartRecording();
        }
    }

    /// <summary>
    /// Losing focus and being paused both go to PauseGame, whose status check makes a second call
    /// while Paused do nothing.
    /// </summary>
    private void OnApplicationFocus(bool inFocus)
    {
        if (!inFocus)
        {
            PauseGame();
        } else
        {
            ResumeGame();
        }
    }

    private void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            PauseGame();
        } else
        {
            ResumeGame();
        }
    }

    private void PauseGame()
    {
        // Only Playing moves to Paused; GameOver and an existing Paused state are left as they
        // are.
        if (currentStatus != GameStatus.GameOver)
        {
            if (currentStatus == GameStatus.Playing)
            {
                PopUpManager.instance.ShowPopUp(PopUpType.PausePopUp);
                currentStatus = GameStatus.Paused;
                // A timeScale of 0 halts scaled time, so the WaitForSeconds-based spawn loops in
                // the other managers stop advancing too.
                Time.timeScale = 0;
            }
        }
    }

    private void ResumeGame()
    {
    }

    public void ShowExtraLifeIcon()
    {
        extraLifeIcon.SetActive(true);
        extraLifeSpawned = true;
    }

    public void RespawnBall()
    {
        // Takes the world point at the viewport centre, then forces z to -1 for the new ball.
        UnityEngine.Vector3 screenCentre = UnityEngine.Camera.main.ViewportToWorldPoint(new UnityEngine.Vector3(.5f, 0.5f, 0f));
        UnityEngine.Vector3 position = new UnityEngine.Vector3(screenCentre.x, screenCentre.y, -1f);
        Instantiate(ball, position, UnityEngine.Quaternion.identity);
    }

    public void ResetGame()
    {

        RespawnBall();
        ObstacleManager.instance.StartCoroutines();
        // CoinManager has no StartCoroutines method, so its loop is started directly on its
        // instance.
        CoinManager.instance.StartCoroutine(CoinManager.instance.ChooseCoinLocations());
        BubbleManager.instance.StartCoroutines();
        CameraScroll.instance.changeScroll();
        // Background scrolling is turned off only if the camera has a BackgroundScroll child.
        BackgroundScroll bgScroll = Camera.main.GetComponentInChildren<BackgroundScroll>();
        if (bgScroll != null)
        {
            bgScroll.enabled = false;
        }
        currentStatus = GameStatus.Playing;
    }
}
