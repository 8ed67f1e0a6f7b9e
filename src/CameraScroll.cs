/*
 * While scrolling is on, moves the camera up by scrollSpeed units per second, and changeScroll
 * switches scrolling on and off. The first instance to wake becomes the static instance, and any
 * later one destroys its own GameObject in Awake.
 */
using UnityEngine;

public class CameraScroll : MonoBehaviour
{
    public static CameraScroll instance = null;

    public float scrollSpeed = 1f;

    private bool isScrolling = true;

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

    private void Update()
    {
        if (isScrolling)
        {
            transform.position += new Vector3(0, scrollSpeed * Time.deltaTime, 0);
        }
    }

    //stops the scrolling, or starts it again
    public void changeScroll()
    {
        isScrolling = !isScrolling;
    }
}
