/*
 * Places the Player-tagged object at the position held by SaveSystem when the scene wakes. It also
 * saves the current position with the scene name, and loads either the saved level or a named
 * scene. Because Awake applies the save, the saved position is used in every scene that has this
 * component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class currentPlayData : MonoBehaviour
{
    public GameObject player;
    public string levelName;
    void Awake()
    {
        levelName = SceneManager.GetActiveScene().name;
        player = GameObject.FindGameObjectWithTag("Player");
        PlayerData playerData = SaveSystem.LoadPlayer();
        // The saved position is three floats in x, y, z order.
        player.transform.position = new Vector3(playerData.position[0], playerData.position[1], playerData.position[2]);
        Debug.Log("2Loaded player at" + new Vector3(playerData.position[0], playerData.position[1], playerData.position[2]).ToString() + "on level" + playerData.currentLevel);

    }

    public void SavePlayer()
    {
        // levelName is the scene that was active when this component woke.
        SaveSystem.SavePlayer(player.transform.position, levelName);
    }

    public void LoadPlayer()
    {
        PlayerData playerData = SaveSystem.LoadPlayer();
        Debug.Log("1Loaded player at" + new Vector3(playerData.position[0], playerData.position[1], playerData.position[2]).ToString() + "on level" + playerData.currentLevel);

        // Only the scene is switched here; the position is applied by Awake in the loaded scene,
        // if that scene has this component.
        SceneManager.LoadScene(playerData.currentLevel);
    }

    public void loadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);

    }
}
