/*
 * Closes a pop-up: it plays a click, clears PopUpManager's open flag and destroys itself.
 */
using UnityEngine;

public class PopUpControl : MonoBehaviour
{
	public virtual void DestroyPopUp ()
	{
        SoundManager.instance.playClickSound();
        PopUpManager.instance.popUpOpen = false;

        Destroy(this.gameObject);
	}
}
