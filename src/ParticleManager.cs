/*
 * Plays a burst from this object's ParticleSystem at a given point, tinted with the colour of the
 * object tagged "Ball". Awake caches the system and its main module.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    public static ParticleManager instance = null;

    private ParticleSystem pSystem;
    /// <summary>
    /// A MainModule copy still controls its particle system, so setting startColor through this
    /// cached value changes the system itself.
    /// </summary>
    private ParticleSystem.MainModule mMain;

    private void Awake() 
    {
        if (instance == null)
        {
            instance = this;
        } else if (instance != this)
        {
            // Awake carries on after this call, so a duplicate still fetches its own particle
            // system.
            Destroy(gameObject);
        }

        pSystem = GetComponent<ParticleSystem>();

        if (pSystem != null)
        {
            mMain = pSystem.main;
        }
    }

   public void SpawnParticles(Vector2 location)
    {
        // A "Ball"-tagged object with a SpriteRenderer must exist when this is called.
        Color parentColor = GameObject.FindGameObjectWithTag("Ball").GetComponent<SpriteRenderer>().color;
        mMain.startColor = parentColor;
        transform.position = location;
        // Clear removes particles left from the previous burst, so the replay starts fresh at the
        // new position.
        pSystem.Clear();
        pSystem.Play();

    }

    public bool IsNotPlaying()
    {
        return pSystem.isStopped;
    }
}
