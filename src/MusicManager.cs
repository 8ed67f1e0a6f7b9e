/*
 * Plays background music from one persistent AudioSource and stores its mute state in PlayerPrefs
 * under "MuteMusic". On first run the source's inspector mute value is saved; later runs apply the
 * saved value before playback. SetMusicVolume and MuteUnmuteMusic change only the live source.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{

    public static MusicManager instance = null;

    private AudioSource audioSource;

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

        if (!PlayerPrefs.HasKey("MuteMusic"))
        {
            // true.GetHashCode() is 1 and false.GetHashCode() is 0, so this matches the
            // Convert.ToBoolean read below.
            PlayerPrefs.SetInt("MuteMusic", audioSource.mute.GetHashCode());
        } else
        {
            audioSource.mute = System.Convert.ToBoolean(PlayerPrefs.GetInt("MuteMusic", 0));
        }

        audioSource.Play();
    }

    public void SetMusicVolume(float value)
    {
        audioSource.volume = value;
    }

    public void MuteUnmuteMusic()
    {
        audioSource.mute = !audioSource.mute;
    }

    public bool IsMusicMuted()
    {
        return audioSource.mute;
    }

}
