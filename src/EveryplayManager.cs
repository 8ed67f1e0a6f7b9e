/*
 * Keeps one Everyplay flag holder that survives scene loads. It copies the SDK's ReadyForRecording
 * result into enableEveryplay, which GameStatusManager checks before it starts recording.
 */
using UnityEngine;

public class EveryplayManager : MonoBehaviour
{

    public static EveryplayManager instance = null;

    public bool enableEveryplay;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(this);

        // Only the surviving instance subscribes, since duplicates return above.
        Everyplay.ReadyForRecording += OnReadyForRecording;
    }

    private void OnReadyForRecording(bool enabled)
    {
        if (enabled)
        {
            enableEveryplay = true;
        }
        else
        {
            enableEveryplay = false;
        }
    }

}
