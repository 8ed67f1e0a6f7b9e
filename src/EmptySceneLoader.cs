using UnityEngine;
using UnityEngine.SceneManagement;

//the "empty" scene's script: loads the scene UtilityControl.LoadScene asked for
public class EmptySceneLoader : MonoBehaviour
{
    private void Start()
    {
        SceneManager.LoadScene(UtilityControl.instance.GetNextScene());
    }
}
