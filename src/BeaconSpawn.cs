/*
 * Pressing B places the Beacon prefab one unit below this object, but only while the linked
 * Controller reports ground and no beacon is placed. Any other B press destroys the first object
 * tagged Beacon and clears the flag that getBeaconSpawned returns.
 */
using UnityEngine;

public class BeaconSpawn : MonoBehaviour
{
    public GameObject Beacon;

    public Controller control;

   
    bool spawned = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public bool getBeaconSpawned()
    {
        return spawned;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.B) )
        {
            if(!spawned && control.GroundCheck())
            {
            Instantiate(Beacon, new Vector3(transform.position.x, transform.position.y - 1, transform.position.z), transform.rotation);
            spawned = true;
            }
            else
            {
                Destroy(GameObject.FindGameObjectWithTag("Beacon"));
                spawned = false;
            }
        }
    }
}
