/*
 * A singleton giving the main camera's visible edges in world units. Viewport x 0 and 1 map to the
 * left and right borders, and viewport y 1 maps to the top. Each call reads the camera anew.
 */
using UnityEngine;

public class WallManager : MonoBehaviour
{
    public static WallManager instance = null;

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

    public float GetLeftBorder()
    {
        return Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).x;
    }

    public float GetRightBorder()
    {
        return Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x;
    }

    public float GetTopBorder()
    {
        return Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)).y;
    }
}
