/*
 * Keeps one player save as JSON in a fixed file under Application.persistentDataPath. PlayerData
 * holds the position as a three-float array plus the level name. LoadPlayer returns the parsed
 * save, or a default start on level1 when the file is missing or parsing throws ArgumentException.
 */
using System.IO;
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    public float[] position;
    public string currentLevel;
    public PlayerData(Vector3 playerPosition, string currentPlayerLevel)
    {
        position = new float[3];
        position[0] = playerPosition.x;
        position[1] = playerPosition.y;
        position[2] = playerPosition.z;
        currentLevel = currentPlayerLevel;
    }
}

public static class SaveSystem
{
    public static void SavePlayer(Vector3 position, string level)
    {
        string path = Application.persistentDataPath + "/playerData.belvanorIsTheCoolest";

        PlayerData data = new PlayerData(position, level);
        Debug.Log("Saved player at position" + position + " on level" + level);
        // Overwrites any earlier save, so there is a single slot.
        File.WriteAllText(path, JsonUtility.ToJson(data));
    }

    public static PlayerData LoadPlayer()
    {
        string path = Application.persistentDataPath + "/playerData.belvanorIsTheCoolest";
        if (File.Exists(path))
        {
            try
            {
                return JsonUtility.FromJson<PlayerData>(File.ReadAllText(path));
            }
            catch (System.ArgumentException)
            {
            }
        }

        Debug.Log("no player data");
        // Fallback used when there is no file and after a failed parse.
        return new PlayerData(new Vector3(-0.83f,46.8f,-93), "level1");
    }
}
