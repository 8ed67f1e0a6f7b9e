/*
 * Sets GameSparks credentials at start-up from one of three key pairs set in the inspector, chosen
 * by gameSparksConfig. It also copies the preview and debug flags into GameSparksSettings and then
 * subscribes to GS.GameSparksAvailable. Only the first instance does this work; later copies
 * destroy themselves, and the survivor persists across scenes.
 */
using UnityEngine;
using GameSparks.Core;

public class GameSparksAPIManager : MonoBehaviour
{

    [SerializeField]
    private string devApiKey;

    [SerializeField]
    private string devApiSecret;

    [SerializeField]
    private string testApiKey;

    [SerializeField]
    private string testApiSecret;
    
    [SerializeField]
    private string releaseApiKey;

    [SerializeField]
    private string releaseApiSecret;

    [SerializeField]
    private GameSparksConfig gameSparksConfig;

    public bool debugBuild;

    /// <summary>
    /// Defaults to true unless it is changed in the inspector.
    /// </summary>
    public bool isPreviewBuild = true;

    public static GameSparksAPIManager instance = null;

    // Use this for initialization
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        } else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Passing a component keeps its whole GameObject alive across scene loads.
        DontDestroyOnLoad(this); 

        // A config value without a matching case leaves the key and secret in GameSparksSettings
        // unchanged.
        switch (gameSparksConfig)
        {
            case GameSparksConfig.Development:
                GameSparksSettings.ApiKey = devApiKey;
                GameSparksSettings.ApiSecret = devApiSecret;
                break;

            case GameSparksConfig.Testing:
                GameSparksSettings.ApiKey = testApiKey;
                GameSparksSettings.ApiSecret = testApiSecret;
                break;
            case GameSparksConfig.Release:
                GameSparksSettings.ApiKey = releaseApiKey;
                GameSparksSettings.ApiSecret = releaseApiSecret;
                break;
        }

        GameSparksSettings.PreviewBuild = isPreviewBuild;
        GameSparksSettings.DebugBuild = debugBuild;

        GS.GameSparksAvailable += HandleGameSparksAvailable;
    }

	private void FBInitialised()
    {

    }

    private void HandleGameSparksAvailable(bool obj)
    {
        if (!GS.Authenticated)
        {
        }
    }
}
