/*
 * Spawns columns of pooled coins at intervals in Normal mode, leaning towards the wall that got
 * more spikes since the last tick. ObstacleManager reports each spike through IncreaseLeftSpikes
 * or IncreaseRightSpikes. ChooseCoinLocations compares these counts, then zeroes them on every
 * tick. The leading side picks one of three choosers, which maps a random number to Left, Right
 * and/or Middle columns. SpawnCoins stacks a random count of coins upward from each chosen start.
 * In other modes the object deactivates itself in Start and spawns nothing.
 */
using System.Collections;
using UnityEngine;

public class CoinManager : MonoBehaviour
{
    public static CoinManager instance = null;

    private ObjectPool coinPool;

    enum CoinPosition { Left, Right, Middle };

    /// <summary>
    /// Spikes placed on each side since the last coin tick; both are reset to zero after every
    /// tick.
    /// </summary>
    private int numberOfLeftSpikes;
    private int numberOfRightSpikes;

    private WaitForSeconds delay;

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
    }

    private void Start() 
    {
        // Each tick waits UtilityControl.CoinSpawnDelay seconds, using one shared wait object.
        delay = new WaitForSeconds(UtilityControl.CoinSpawnDelay);
        if (UtilityControl.instance.currentGameMode == GameMode.Normal)
        {
            coinPool = GetComponent<ObjectPool>();
            // Uses the same seed scheme as the other managers; the last call made sets Unity's
            // shared random state.
            Random.InitState(System.DateTime.Now.Second + System.DateTime.Now.Minute + System.DateTime.Now.Hour);
            StartCoroutine(ChooseCoinLocations());
        } else
        {
            // Outside Normal mode the pool is never fetched and no coroutine starts here.
            gameObject.SetActive(false);
        }
    }

    public void IncreaseLeftSpikes()
    {
        numberOfLeftSpikes++;
    }
    public void IncreaseRightSpikes()
    {
        numberOfRightSpikes++;
    }

    //if side coins are chosen, they will be placed nearest a side with more spikes on it
    public IEnumerator ChooseCoinLocations()
    {
        // The first coins appear only after one full delay.
        yield return delay;
        while (true)
        {
            // This gives 0 to 4, but each chooser handles only 0 to 3, so a 4 spawns no coins that
            // tick (one chance in five).
            int randomNumber = Random.Range(0, 5);

            // For example, 3 left spikes against 1 right spike picks the left-biased set; equal
            // counts, including 0 and 0, use the middle set.
            if (numberOfLeftSpikes > numberOfRightSpikes)
            {
                ChooseLeftLocations(randomNumber);
            }
            else if (numberOfLeftSpikes < numberOfRightSpikes)
            {
                ChooseRightLocations(randomNumber);
            }
            else
            {
                ChooseMiddleLocations(randomNumber);
            }

            // Resetting here means the next comparison counts only spikes placed during the next
            // delay.
            numberOfLeftSpikes = 0;
            numberOfRightSpikes = 0;

            yield return delay;
        }
    }

    /// <summary>
    /// All four cases include the left column or the middle column, so coins appear near the busier
    /// left wall.
    /// </summary>
    private void ChooseLeftLocations(int n)
    {
        switch (n)
        {
            case 0: //left
                SpawnCoins(CoinPosition.Left);
                break;
            case 1: //middle
                SpawnCoins(CoinPosition.Middle);
                break;
            case 2: //left and middle
                SpawnCoins(CoinPosition.Left);
                SpawnCoins(CoinPosition.Middle);
                break;
            case 3: //left and right
                SpawnCoins(CoinPosition.Left);
                SpawnCoins(CoinPosition.Right);
                break;
        }
    }

    private void ChooseRightLocations(int n)
    {
        switch (n)
        {
            case 0: //right
                SpawnCoins(CoinPosition.Right);
                break;
            case 1: //middle
                SpawnCoins(CoinPosition.Middle);
                break;
            case 2: //right and middle
                SpawnCoins(CoinPosition.Right);
                SpawnCoins(CoinPosition.Middle);
                break;
            case 3: //left and right
                SpawnCoins(CoinPosition.Left);
                SpawnCoins(CoinPosition.Right);
                break;

        }
    }

    /// <summary>
    /// Every case includes the middle column, and case 3 adds both sides.
    /// </summary>
    private void ChooseMiddleLocations(int n)
    {
        switch (n)
        {
            case 0: //middle
                SpawnCoins(CoinPosition.Middle);
                break;
            case 1: //left and middle
                SpawnCoins(CoinPosition.Left);
                SpawnCoins(CoinPosition.Middle);
                break;
            case 2: //right and middle
                SpawnCoins(CoinPosition.Right);
                SpawnCoins(CoinPosition.Middle);
                break;
            case 3: //left and right and middle
                SpawnCoins(CoinPosition.Left);
                SpawnCoins(CoinPosition.Middle);
                SpawnCoins(CoinPosition.Right);
                break;
        }
    }

    //spawn the chosen coin columns
    private void SpawnCoins(CoinPosition position)
    {
        // The integer Range excludes its maximum, so the +1 makes MaxCoinSpawn reachable. For
        // example, a minimum of 3 and a maximum of 5 gives 3, 4 or 5 coins.
        int amount = Random.Range(UtilityControl.MinCoinSpawn, (UtilityControl.MaxCoinSpawn + 1));
        GameObject[] coins = new GameObject[amount];

        for (int i = 0; i < coins.Length; i++)
        {
            coins[i] = coinPool.RetrieveObjectFromPool();

            // A null means the pool had no free coin; that slot stays null and the loop moves on.
            if (coins[i] == null)
            {
                continue;
            }

            // Only the first coin gets a column base; each later coin is placed relative to the
            // one before it.
            if (i == 0)
            {
                switch (position)
                {
                    case CoinPosition.Left: 
                        // Side columns start one unit inside the wall at the top border, with z
                        // -1.
                        coins[i].transform.position = new Vector3(WallManager.instance.GetLeftBorder() + 1, WallManager.instance.GetTopBorder(), -1f);
                        break;
                    case CoinPosition.Right:
                        coins[i].transform.position = new Vector3(WallManager.instance.GetRightBorder() - 1, WallManager.instance.GetTopBorder(), -1f);
                        break;
                    case CoinPosition.Middle:
                        // Here z 9 is a distance in front of the camera, not a world z, and
                        // viewport y 1 is the top edge.
                        coins[i].transform.position = UnityEngine.Camera.main.ViewportToWorldPoint(new UnityEngine.Vector3(0.5f, 1, 9f));
                        break;
                }
            }
            else
            {
                // Each coin sits one unit above the previous one, so a base at y 10 gives 11, 12
                // and so on.
                coins[i].transform.position = new Vector3(coins[i - 1].transform.position.x, coins[i - 1].transform.position.y + 1, -1f);
            }

            coins[i].SetActive(true);
        }
    }

    public void StopCoinSpawn()
    {
        // Ends the ChooseCoinLocations loop; GameStatusManager.ResetGame starts it again directly
        // on this instance.
        StopAllCoroutines();
    }
}
