/*
 * Checkpoint trigger. It plays a sound on the first entry, and for the Player it sets the respawn
 * point and passes it to SaveSystem with the active scene name, on the first player entry only.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class setPlayerRespawn : MonoBehaviour
{
    public bool hasSaved;
    public Vector3 respawnPoint;
    public AudioClip audioclip;
    public AudioSource source;
    public bool hasPlayedAudio;

    void OnTriggerEnter(Collider other)
    {
        // The sound plays on the first entry of any collider, not only the player.
        if(!hasPlayedAudio)
        {
            source.PlayOneShot(audioclip);
            hasPlayedAudio = true;
        }


        if (other.CompareTag("Player"))
        {
            // The respawn point is updated on every player entry, though the save happens only
            // once.
            other.GetComponent<playerHealth>().setRespawnPoint(respawnPoint);
            if(!hasSaved)
            {
                SaveSystem.SavePlayer(respawnPoint, SceneManager.GetActiveScene().name);
                hasSaved = true; 
            }

        }
    }
}
