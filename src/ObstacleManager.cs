/*
 * Spawns spikes and wind zones at a rate set by the current difficulty, and raises the difficulty
 * from Easy to Medium to Hard on a timer. Awake picks the starting difficulty: the saved one in
 * Normal mode, otherwise Easy. StartCoroutines runs SpawnDynamicObstacle, plus IncreaseDifficulty
 * below Hard. Each level-up stops all coroutines, updates the saved difficulty, icon and
 * animation, and restarts spawning with the new delay. TriggerManager's current status decides
 * which side gets a spike, and in Normal mode each spike is reported to CoinManager.
 */
using System.Collections;
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.UI;

public class ObstacleManager : MonoBehaviour
{

    public static ObstacleManager instance = null;

    private Difficulty currentDifficulty;
    public Difficulty CurrentDifficulty
    {
        get
        {
            return currentDifficulty;
        }
    }

    /// <summary>
    /// Set true when a run reaches Medium with adaptive difficulty on, and false again on reaching
    /// Hard.
    /// </summary>
    public static bool HasLeveledUp { get; private set; }

    [Header("Debug")]
    public bool overrideDifficultySettings;
    
    public bool disableAdaptiveDifficulty;

    public Difficulty startingDifficulty;

    [Header("Settings")]
    private ObjectPool spikePool;

    private ObjectPool windPool;

    public Sprite[] difficultySprites = new Sprite[3];
    public Image difficultyImage;
    public Animator difficultyStarAnimator;

    private WaitForSeconds timeToNextLevel;

    private WaitForSeconds delay;

    /// <summary>
    /// Starts as Both, so the first tick uses TriggerManager's status unless that status is also
    /// Both.
    /// </summary>
    private TriggerStatus lastStatus = TriggerStatus.Both;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        } else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }


        ObjectPool[] pools = GetComponents<ObjectPool>();
        // Relies on component order on this object: the first ObjectPool holds spikes and the
        // second holds wind zones, so at least two must be attached.
        spikePool = pools[0];
        windPool = pools[1];

        Random.InitState(System.DateTime.Now.Second + System.DateTime.Now.Minute + System.DateTime.Now.Hour);

        HasLeveledUp = false;
        //set current difficulty
        if (UtilityControl.instance.currentGameMode == GameMode.Normal)
        {
            // The stored int is cast straight to Difficulty, and a missing key reads as 0.
            currentDifficulty = (Difficulty) PlayerPrefs.GetInt("Difficulty", 0);
        }
        else
        {
            currentDifficulty = Difficulty.Easy;
        }        

        // The enum value is used as an index into the three sprites, so it must be 0, 1 or 2.
        difficultyImage.sprite = difficultySprites[currentDifficulty.GetHashCode()];
    }

    private void Start()
    {
        StartCoroutines();
    }

    public void StartCoroutines()
    {
        if (GameStatusManager.instance.ExtraLifeSpawned)
        {
            // After an extra life, the first level-up waits only until the score reaches the next
            // multiple of TimeToNextLevel. With a fractional quotient, a score of 37 and an
            // interval of 20 give 37 / 20 = 1.85, which ceils to 2, so the wait is 40 - 37 = 3
            // seconds.
            float modifiedTime = (Mathf.CeilToInt(ScoreManager.instance.getScore() / UtilityControl.TimeToNextLevel) * UtilityControl.TimeToNextLevel) - ScoreManager.instance.getScore();
            timeToNextLevel = new WaitForSeconds(modifiedTime);
        }
        else
        {
            timeToNextLevel = new WaitForSeconds(UtilityControl.TimeToNextLevel);
        }
        // Hard is the last level, so no level-up timer is started there.
        if (currentDifficulty != Difficulty.Hard)
        {
            StartCoroutine(IncreaseDifficulty());
        }
        StartCoroutine(SpawnDynamicObstacle());
    }

    private void initSpawn()
    {
        switch (currentDifficulty)
        {
            case Difficulty.Easy:
                StartCoroutine(SpawnDynamicObstacle());
                break;

            case Difficulty.Medium:
                StartCoroutine(SpawnDynamicObstacle());
                break;
                    
            case Difficulty.Hard:
                StartCoroutine(SpawnDynamicObstacle());
                break;
        }
    }

    //make sure that if an extra life is spawned, it takes that into account
    private IEnumerator IncreaseDifficulty()
    {
        yield return timeToNextLevel;
        // Stops the running spawn loop, whose delay was fixed for the old difficulty; it is
        // restarted at the end of this method.
        StopAllCoroutines();

        if (GameStatusManager.instance.ExtraLifeSpawned)
        {
            // A shortened first wait applies once; later levels wait the full interval.
            timeToNextLevel = new WaitForSeconds(UtilityControl.TimeToNextLevel);
        }

        if (currentDifficulty == Difficulty.Easy)
        {
            currentDifficulty = Difficulty.Medium;
            // Only the step to Medium schedules another level-up, so progress stops at Hard.
            StartCoroutine(IncreaseDifficulty());

                //sets player prefs difficulty automatically everytime the player gets to level 2
                if (UtilityControl.instance.currentGameMode == GameMode.Normal)
                {
                    if (!disableAdaptiveDifficulty)
                    {
                        // With adaptive difficulty on, reaching Medium becomes the starting
                        // difficulty of the next Normal-mode run.
                        PlayerPrefs.SetInt("Difficulty", currentDifficulty.GetHashCode());
                        HasLeveledUp = true;
                    }
                
                }
                if (UtilityControl.instance.currentGameMode == GameMode.Normal)
                {
                     // Reports reaching level 2 to GameSparks; this happens in Normal mode only.
                     new LogEventRequest_awardLevel2Achievement().Send((response) =>
                    {
                        if (!response.HasErrors)
                        {
                        }
                    });
                }
        }
        else if (currentDifficulty == Difficulty.Medium) 
        {
            currentDifficulty = Difficulty.Hard;
            if (UtilityControl.instance.currentGameMode == GameMode.Normal)
            {
                if (!disableAdaptiveDifficulty)
                {
                    // Saves Hard as the next starting difficulty; HasLeveledUp is cleared at this
                    // step.
                    PlayerPrefs.SetInt("Difficulty", currentDifficulty.GetHashCode());
                    HasLeveledUp = false;
                }
                
            }

            if (UtilityControl.instance.currentGameMode == GameMode.Normal)
            {
                 new LogEventRequest_awardLevel3Achievement().Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                    }
                });
            }
        }

        difficultyImage.sprite = difficultySprites[currentDifficulty.GetHashCode()];
        // Runs for both level-ups, so the icon changes before the "LevelUpTrigger" animation
        // plays.
        difficultyStarAnimator.SetTrigger("LevelUpTrigger");

        StartCoroutine(SpawnDynamicObstacle());
    }

    private IEnumerator SpawnDynamicObstacle()
    {
        // Each start or restart of the loop waits one second before its first obstacle.
        yield return new WaitForSeconds(1);

        // The delay is chosen once per run of this coroutine, which is why a level-up must restart
        // it to change the rate.
        switch (currentDifficulty)
        {
            case Difficulty.Easy:
                delay = new WaitForSeconds(UtilityControl.EasySpikeDelay);
                break;

            case Difficulty.Medium:
                delay = new WaitForSeconds(UtilityControl.MediumSpikeDelay);
                break;
                    
            case Difficulty.Hard:
                delay = new WaitForSeconds(UtilityControl.HardSpikeDelay);
                break;
        }

        while (true)
        {
            // When the trigger status matches the last tick's choice, Both is used instead, so one
            // side never gets spikes on two ticks in a row. For example, Left then Left again
            // gives Both; on the next tick lastStatus is Both, so Left spikes again.
            TriggerStatus status = (!lastStatus.Equals(TriggerManager.instance.CurrentTriggerStatus)) ? TriggerManager.instance.CurrentTriggerStatus : TriggerStatus.Both;
            switch (status)
            {
                case TriggerStatus.Left:
                    SpawnSpikes(false);
                    break;

                case TriggerStatus.Right:
                    SpawnSpikes(true);
                    break;

                case TriggerStatus.Both:
                    // Wind zones start only after 5 seconds of level time.
                    if (Time.timeSinceLevelLoad > 5) //wind zones not spawning too early
                    {
                        // This gives a roll of 0 to 100, and a wind zone spawns when the roll is
                        // at or below the level's chance. For example, a chance of 30 passes on 31
                        // of the 101 possible values.
                        int randomNum = 100 - Random.Range(0,101);
                        if ((currentDifficulty == Difficulty.Easy && randomNum <= UtilityControl.EasyWindChance)
                        || (currentDifficulty == Difficulty.Medium && randomNum <= UtilityControl.MediumWindChance)
                        || (currentDifficulty == Difficulty.Hard && randomNum <= UtilityControl.HardWindChance))
                        {
                            SpawnWindZone();
                        }
                    }
                        break;
            }

            // Stores the status actually used, which may be the substituted Both rather than
            // TriggerManager's value.
            lastStatus = status;
            yield return delay;
        }
    }

    private void SpawnObstacle()
    {
        int randomNumber = Random.Range(1, 3); //determines the next obstacle, decides what type

        switch (randomNumber)
        {
            case 1: //left spawn
                SpawnSpikes(false);
                break;
            
            case 2: //right spawn
                SpawnSpikes(true);
                break;

            default:
                SpawnWindZone();
                break;
        }
    
    }

    /// <summary>
    /// false places the spike on the left wall unflipped; true places it on the right wall with its
    /// sprite mirrored.
    /// </summary>
    private void SpawnSpikes(bool facingRight)
    {
        GameObject spike = spikePool.RetrieveObjectFromPool();
        if (spike == null)
        {
            return;
        }

        if (!facingRight)
        {
            // Starts at the wall edge, 1.5 units above the top border, with z -1.
            spike.transform.position = new Vector3(WallManager.instance.GetLeftBorder(), WallManager.instance.GetTopBorder() + 1.5f, -1f);
            spike.GetComponent<SpriteRenderer>().flipX = false;

            if (UtilityControl.instance.currentGameMode == GameMode.Normal)
            {
                // Normal mode only, since CoinManager deactivates itself in other modes.
                CoinManager.instance.IncreaseLeftSpikes();
            }
            
        } else
        {
            spike.transform.position = new Vector3(WallManager.instance.GetRightBorder(), WallManager.instance.GetTopBorder() + 1.5f, -1f);
            spike.GetComponent<SpriteRenderer>().flipX = true;

            if (UtilityControl.instance.currentGameMode == GameMode.Normal)
            {
                 CoinManager.instance.IncreaseRightSpikes();
            }
        }
        spike.SetActive(true);

        
    }


    private void SpawnWindZone()
    {
        // Gives 0 or 1, so each wind direction is equally likely.
        int randInt = Random.Range(0, 2);

        GameObject windZone = windPool.RetrieveObjectFromPool();

        if (windZone == null)
        {
            return;
        }

        WindZoneScript wind = windZone.GetComponent<WindZoneScript>();

        // Wind zones are centred at x 0, 1.5 units above the top border.
        windZone.transform.position = new Vector3(0, WallManager.instance.GetTopBorder() + 1.5f, 0f);
        
        if (randInt == 1)
        {
            wind.SetFacingRight(true);
        } else
        {
            wind.SetFacingRight(false);
        }
        windZone.SetActive(true);
    }

    public void StopObstacleSpawn()
    {
        // Stops both the spawn loop and any pending level-up; StartCoroutines restarts them.
        StopAllCoroutines();
    }
}
