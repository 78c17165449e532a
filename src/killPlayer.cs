using UnityEngine;

public class killPlayer : MonoBehaviour
{
    playerHealth playerHealth;

    // Start is called before the first frame update
    void Start()
    {

    }

    void Awake()
    {
        playerHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<playerHealth>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Kills the player whatever entered the trigger, with no tag check.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        playerHealth.killPlayer();
    }

}
