/*
 * UnlockColour marks the colour unlocked and hides the button's LockImage child.
 */
using UnityEngine;

public class BallColourButton : MonoBehaviour {

    bool colourUnlocked;

    public void UnlockColour()
    {
        colourUnlocked = true;
        transform.Find("LockImage").gameObject.SetActive(false);
    }
}
