/*
 * A persistent singleton wrapping this object's AudioSource for click sounds and muting. On first
 * run it saves the source's current mute state under MuteSoundFX as 1 or 0, since a bool's hash
 * code is 1 for true and 0 for false. On later runs it restores that saved state. MuteUnmuteSound
 * changes only the AudioSource and writes nothing to PlayerPrefs.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public static SoundManager instance = null;

    private AudioSource audioSource;

    public AudioClip clickSound;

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

        DontDestroyOnLoad(this);
        audioSource = GetComponent<AudioSource>();

        if (!PlayerPrefs.HasKey("MuteSoundFX"))
        {
            PlayerPrefs.SetInt("MuteSoundFX", audioSource.mute.GetHashCode());
        } else
        {
            audioSource.mute = System.Convert.ToBoolean(PlayerPrefs.GetInt("MuteSoundFX", 0));
        }
    }

    public void playClickSound()
    {
        audioSource.PlayOneShot(clickSound);
    }

    public void MuteUnmuteSound()
    {
        audioSource.mute = !audioSource.mute;
    }

    public bool IsSoundMuted()
    {
        return audioSource.mute;
    }

}
