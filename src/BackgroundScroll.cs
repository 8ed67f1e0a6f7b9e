using UnityEngine;

public class BackgroundScroll : MonoBehaviour
{
    public float scrollSpeed = 0.5f;

    //moves the background down behind the camera while enabled
    private void Update()
    {
        transform.position += new Vector3(0, -scrollSpeed * Time.deltaTime, 0);
    }
}
