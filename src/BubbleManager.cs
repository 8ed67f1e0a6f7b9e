/*
 * Spawns pooled background bubbles once per second at one of three spots above the play area.
 * Awake registers the single instance and grabs the ObjectPool on the same object. It also seeds
 * Unity's random generator, reads the "DisableBG" preference and starts the spawn loop unless
 * bubbles are disabled. SetBubblePosition remembers the last spot in lastPosition, so two bubbles
 * in a row never share a spot. CancelBubbleSpawn stops the loop, and StartCoroutines can start it
 * again.
 */
using System.Collections;
using System;
using UnityEngine;

public class BubbleManager : MonoBehaviour
{
    public static BubbleManager instance = null;

    private ObjectPool bubbles;

    /// <summary>
    /// Built once and reused on every pass of the spawn loop, so no new wait object is made each
    /// second.
    /// </summary>
    private UnityEngine.WaitForSeconds delay = new UnityEngine.WaitForSeconds(1);

    private int lastPosition;

    [SerializeField]
    private bool editorOverrideToggle;

    public bool disableBubbles;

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

        bubbles = GetComponent<ObjectPool>();
        // The seed is second + minute + hour, so it ranges from 0 to 141 (59 + 59 + 23). Unity's
        // random state is global, so this reseeds it for every other caller too.
        UnityEngine.Random.InitState(DateTime.Now.Second + DateTime.Now.Minute + DateTime.Now.Hour);
        // -1 matches none of the spots 0 to 2, so the first draw is always accepted.
        lastPosition = -1;
        // Any nonzero stored value counts as disabled; a missing key reads as 0, so bubbles are on
        // by default.
        disableBubbles = Convert.ToBoolean(PlayerPrefs.GetInt("DisableBG", 0));
        StartCoroutines();
    }
    
    public void StartCoroutines()
    {
        if (!disableBubbles)
        {
            StartCoroutine(SpawnBubble());
        }
    }

    private IEnumerator SpawnBubble()
    {
        yield return null;

        while (true)
        {
            // When the pool returns null, nothing spawns this tick and the loop tries again after
            // the next delay.
            GameObject bubble = bubbles.RetrieveObjectFromPool();

            if (bubble != null)
            {
                bubble.transform.position = SetBubblePosition();
                bubble.SetActive(true);
            }

            yield return delay;
        }
    }

    private Vector3 SetBubbleScale()
    {
        float num = UnityEngine.Random.Range(.5f, .8f);
        return new Vector3(num, num, 1f);
    }

    private Vector3 SetBubblePosition()
    {
        bool repeat = true;
        int num = 0;

        do
        {
            // The integer Range excludes its maximum, so this draws 0, 1 or 2. For example, if
            // lastPosition is 1, a draw of 1 repeats the loop and a draw of 2 is accepted and
            // stored.
            num = UnityEngine.Random.Range(0, 3);
            if (num != lastPosition)
            {
                lastPosition = num;
                repeat = false;
            }
        } while (repeat);

        switch(num)
        {
            case 0:
                // Spot 0 is one unit inside the left wall and 1.5 units above the top border, so
                // the bubble starts off screen.
                return new Vector3(WallManager.instance.GetLeftBorder() + 1, WallManager.instance.GetTopBorder() + 1.5f);
            case 1:
                return new Vector2(WallManager.instance.GetRightBorder() - 1, WallManager.instance.GetTopBorder() + 1.5f);
            case 2:
                // Viewport y 1.5 is half a screen height above the top edge, with x at the
                // horizontal centre. The z of 1 is a distance in front of the camera.
                return Camera.main.ViewportToWorldPoint(new Vector3(.5f, 1.5f, 1));
        }

        return Vector3.zero;
    }

    public void CancelBubbleSpawn()
    {
        // Stops every coroutine on this component, which here is only the spawn loop;
        // StartCoroutines restarts it.
        StopAllCoroutines();
    }
}
