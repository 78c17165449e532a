/*
 * Button handler that loads the scene named "sandbox", which must be in the build's scene list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class levelSelect : MonoBehaviour
{
    public void LoadSandbox()
    {
        SceneManager.LoadScene("sandbox");
    }
}
