/*
 * A singleton that reports which side of the screen the ball is on, finding the ball by tag each
 * time the property is read. The ball's x offset from the main camera's x is compared with
 * middleBand. With the default of 1, an offset of -1.5 gives Left, 0.8 gives Both and 1.2 gives
 * Right. When no ball is found, the result is Both.
 */
using UnityEngine;

public class TriggerManager : MonoBehaviour
{
    public static TriggerManager instance = null;

    //half the width of the band around the camera's centre that counts as both sides
    public float middleBand = 1f;

    public TriggerStatus CurrentTriggerStatus
    {
        get
        {
            GameObject ball = GameObject.FindGameObjectWithTag("Ball");

            if (ball == null)
            {
                return TriggerStatus.Both;
            }

            float offset = ball.transform.position.x - Camera.main.transform.position.x;

            if (offset < -middleBand)
            {
                return TriggerStatus.Left;
            } else if (offset > middleBand)
            {
                return TriggerStatus.Right;
            }

            return TriggerStatus.Both;
        }
    }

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
}
