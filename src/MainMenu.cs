using UnityEngine;

public class MainMenu : MonoBehaviour
{

    public void playMenu()
    {
    }

    public void QuitGame()
    {
        Debug.Log("Quit");
        // Application.Quit has no effect in the editor, hence the log.
        Application.Quit();


    }
}
