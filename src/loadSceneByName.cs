/*
 * Loads whatever scene is named in the argument, for example from a UI button event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadSceneByName : MonoBehaviour
{
    public void loadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);

    }
}
