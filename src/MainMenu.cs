using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{

    public void playMenu()
    {
        // Opens the level the save names; currentPlayData places the player there.
        SceneManager.LoadScene(SaveSystem.LoadPlayer().currentLevel);
    }

    public void QuitGame()
    {
        Debug.Log("Quit");
        // Application.Quit has no effect in the editor, hence the log.
        Application.Quit();


    }
}
