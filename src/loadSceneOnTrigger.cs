/*
 * Loads the scene named in toLoad when a Player-tagged collider enters this trigger; other
 * colliders are ignored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadSceneOnTrigger : MonoBehaviour
{
    public string toLoad;
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            SceneManager.LoadScene(toLoad);
        }
    }
}
