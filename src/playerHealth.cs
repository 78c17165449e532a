/*
 * Holds the player's alive flag and respawn point. killPlayer marks the player dead and respawns
 * at once: it resets the world except the player, signals the reset, teleports to the respawn
 * point, cancels velocity and zeroes the camera tilt. playerAlive stays false until Update lets a
 * frame pass, so replay scripts polling getPlayerDead see the death. Start runs this same path
 * once from the spawn position.
 */
using UnityEngine;

public class playerHealth : MonoBehaviour
{
    public bool playerAlive = true;
    GameObject player;
    Controller movement;
    cameraTilt cameraTilt;
    Rigidbody rb;
    int frameCount = 0;
    public Vector3 respawnPoint;
    private bool aliveDelay;
    public GameObject resetManager;


    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        movement = gameObject.GetComponent<Controller>();
        cameraTilt = gameObject.GetComponent<cameraTilt>();
        rb = gameObject.GetComponent<Rigidbody>();
        resetManager = GameObject.FindGameObjectWithTag("ResetManager");
    }

    void Start()
    {
        setRespawnPoint(gameObject.transform.position);
        killPlayer();
    }

    public bool getPlayerDead()
    {
        return !playerAlive;
    }




    public void setRespawnPoint(Vector3 x)
    {
        respawnPoint = x;
    }

    public void killPlayer()
    {
        playerAlive = false;
        respawnPlayer();
    }

    public void respawnPlayer()
    {



        resetManager.GetComponent<mapReset>().resetAllButPlayer();
        Debug.Log("respawned");
        resetManager.GetComponent<broadcastReset>().setReset(true);
        player.transform.position = respawnPoint;
        // An impulse changes velocity by impulse divided by mass, so with a mass of 1 this brings
        // the body to rest.
        rb.AddForce((rb.velocity) * -1, ForceMode.Impulse);
        cameraTilt.tilt = 0f;

        aliveDelay = true;
    }

    void Update()
    {
        if (aliveDelay)
        {
            // After a respawn the first Update raises frameCount from 0 to 1, and the second
            // restores playerAlive.
            if (frameCount > 0)
            {
                playerAlive = true;
                aliveDelay = false;
                frameCount = 0;
            }
            else
            {
                frameCount += 1;
            }
        }
    }
}
