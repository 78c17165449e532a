/*
 * Gathers Enemy, Terrain and Player objects at Awake and restores them through their resetScript
 * components. Update follows the player's beacon: while one exists it snapshots the current state
 * into each resetScript once, and when it is gone it clears those snapshots once. resetAll
 * restores the beacon snapshots for everything. resetAllButPlayer uses the beacon snapshots or the
 * checkpoint state from Awake, depending on whether a beacon exists, and both methods also reset
 * enemy attacks and set broadcastReset.
 */
using System.Collections.Generic;
using UnityEngine;

public class mapReset : MonoBehaviour
{
    public List<GameObject> listOfObjects;
    private resetScript rs;
    public BeaconSpawn beacon;

    private bool hasGottenBeaconDefaults;
    private bool hasClearedDefaults;

    public GameObject physicsObjectsParent;

    broadcastReset broadcastReset;

    void Update()
    {

        // The two flags make each transition act once. hasGottenBeaconDefaults stops repeated
        // snapshots while the beacon stays, hasClearedDefaults stops repeated clears while it is
        // absent, and each branch re-arms the other.
        if (beacon.getBeaconSpawned())
        {
            hasClearedDefaults = false;
            if (!hasGottenBeaconDefaults)
            {
                foreach (GameObject x in listOfObjects)
                {
                    if (x.GetComponent<resetScript>())
                    {
                        x.GetComponent<resetScript>().getDefaults();
                    }
                }
                // The parent of the physics objects is handled outside the list, and its
                // resetScript snapshots all of its descendants in one pass.
                physicsObjectsParent.GetComponent<resetScript>().getDefaults();
                hasGottenBeaconDefaults = true;
            }
        }
        else
        {
            hasGottenBeaconDefaults = false;
            if (!hasClearedDefaults)
            {
                foreach (GameObject x in listOfObjects)
                {
                    if (x.GetComponent<resetScript>())
                    {
                        x.GetComponent<resetScript>().clearDefaults();
                    }

                }
                physicsObjectsParent.GetComponent<resetScript>().clearDefaults();
                hasClearedDefaults = true;
            }
        }

    }

    void Awake()
    {
        broadcastReset = gameObject.GetComponent<broadcastReset>();
        beacon = GameObject.FindGameObjectWithTag("Player").GetComponent<BeaconSpawn>();
        // This runs in Awake, so it lists only the objects that are tagged and active then, and
        // any entries set in the inspector are kept.
        getDefaults();
    }

    void getDefaults()
    {
        
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject x in enemies)
        {
            listOfObjects.Add(x);
        }
        GameObject[] terrain = GameObject.FindGameObjectsWithTag("Terrain");
        foreach (GameObject x in terrain)
        {
            listOfObjects.Add(x);
        }

        // The player is added last, and resetAllButPlayer skips it by tag.
        listOfObjects.Add(GameObject.FindGameObjectWithTag("Player"));



    }

    public void resetAll()
    {


        broadcastReset.setReset(true);
        foreach (GameObject x in listOfObjects)
        {
            if (x.GetComponent<resetScript>())
            {
                x.GetComponent<resetScript>().resetTransform();
            }
            if (x.CompareTag("Enemy") && x.GetComponent<enemyAttack>())
            {
                x.GetComponent<enemyAttack>().reset();
            }
        }
        physicsObjectsParent.GetComponent<resetScript>().resetTransform();
        
    }

    public void resetAllButPlayer()
    {

        

        broadcastReset.setReset(true);
        // With a beacon, the world returns to its state when the beacon snapshot was taken;
        // without one, to the state each resetScript captured in Awake.
        if (beacon.getBeaconSpawned())
        {
            foreach (GameObject x in listOfObjects)
            {
                // The player is left out because playerHealth positions the player itself after
                // calling this.
                if (!x.CompareTag("Player") && x.GetComponent<resetScript>())
                {
                    x.GetComponent<resetScript>().resetTransform();
                }
                if (x.CompareTag("Enemy") && x.GetComponent<enemyAttack>())
                {
                    x.GetComponent<enemyAttack>().reset();
                }
            }
            physicsObjectsParent.GetComponent<resetScript>().resetTransform();
        }
        else
        {
            foreach (GameObject x in listOfObjects)
            {
                if (!x.CompareTag("Player") && x.GetComponent<resetScript>())
                {
                    x.GetComponent<resetScript>().resetTransformCheckPoint();
                }
                if (x.CompareTag("Enemy") && x.GetComponent<enemyAttack>())
                {
                    x.GetComponent<enemyAttack>().reset();
                }
            }
            physicsObjectsParent.GetComponent<resetScript>().resetTransformCheckPoint();
        }

        
        

    }




}
