/*
 * Turns an enemy into a ragdoll and back: killEnemy stops attacking, gives the wand physics,
 * disables the animator and pushes every child Rigidbody away from the killer. respawnEnemy
 * re-enables the animator and removes the wand's physics.
 */
using UnityEngine;

public class enemyDeathManager : MonoBehaviour
{
    public GameObject wand;

    public enemyAttack attack;

    private Component[] rbs;
    
    [SerializeField]
    public Animator animate;

    public void killEnemy(Vector3 killerLocation)
    {
        Debug.Log("killed");
        attack.attack = false;
        
        wand.AddComponent(typeof(Rigidbody));
        wand.GetComponent<BoxCollider>().enabled = true;

        rbs = GetComponentsInChildren<Rigidbody>();
        
        animate.enabled = false;

        foreach (Rigidbody _rb in rbs)
        {
            // Force 300 within radius 25; bodies farther than 25 from killerLocation get no push.
            _rb.AddExplosionForce(300, killerLocation, 25);
        }

    }

    public void respawnEnemy()
    {
        animate.enabled = true;
        wand.GetComponent<BoxCollider>().enabled = false;

        if (wand.GetComponent<Rigidbody>())
        {
            Destroy(wand.GetComponent<Rigidbody>());
        }
    }
}
