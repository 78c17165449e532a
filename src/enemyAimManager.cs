/*
 * Aims this object, found under an enemy that has enemyConstants and enemyAttack, at the nearest
 * target while that enemyAttack's attack flag is set. getClosestPlayer rebuilds playerTransforms
 * from every object tagged Ghost plus the player found in Awake. It keeps the closest one within
 * 1000 units in target. LookAt then turns toward that target only when it lies inside enemyRange.
 */
using System.Collections.Generic;
using UnityEngine;

public class enemyAimManager : MonoBehaviour
{
    //take in player transform
    //should be attached to gun transform
    public List<Transform> playerTransforms;
    private Transform playerTransform;

    public Transform targetTransform;
    private enemyConstants constants;
    public bool lookAtY;
    public GameObject target;

    private float enemyRange;
    private float yPos;
    void Awake()
    {
        // Needs an object tagged Player and the parent components; enemyRange is copied once here.
        playerTransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        constants = GetComponentInParent<enemyConstants>();
        enemyRange = constants.enemyRange;
        attack = gameObject.GetComponentInParent<enemyAttack>();


    }

    /// <summary>
    /// Called from enemyAttack.reset; after this, a search with nothing within 1000 returns null.
    /// </summary>
    public void reset()
    {
        target = null;
    }

    public GameObject returnTarget()
    {
        return target;
    }

    

    void Start()
    {
        
    }

    public enemyAttack attack;
    // Update is called once per frame
    void Update()
    {

        

        if (attack.attack)
        {
            targetTransform = getClosestPlayer().transform;

            

            // With lookAtY off, the aim point uses this object's own height, so LookAt only turns
            // it horizontally.
            if (lookAtY)
            {
                yPos = targetTransform.position.y;
            }
            else { yPos = transform.position.y; }
            //if target is in range, look at it
            if (Vector3.Distance(transform.position, targetTransform.position) < enemyRange)
            {
                transform.LookAt(new Vector3(targetTransform.position.x, yPos, targetTransform.position.z));
            }
        }

        
    }


    public GameObject getClosestPlayer()
    {
        // 1000 works as a search limit; when nothing is nearer, target keeps whatever it held
        // before.
        float closestTransformDistance = 1000;
        playerTransforms.Clear();

        
        

        GameObject[] ghosts = GameObject.FindGameObjectsWithTag("Ghost");
        foreach(GameObject ghost in ghosts)
        {
            playerTransforms.Add(ghost.transform);
            if(Vector3.Distance(transform.position, ghost.transform.position) < closestTransformDistance)
            {
                closestTransformDistance = Vector3.Distance(transform.position, ghost.transform.position);
                target = ghost;
            }
        }

        
        playerTransforms.Add(playerTransform);
        // Strict less-than: a ghost at exactly the player's distance stays the target.
        if (Vector3.Distance(transform.position, playerTransform.position) < closestTransformDistance)
        {
            target = playerTransform.gameObject;
            
            closestTransformDistance = Vector3.Distance(transform.position, playerTransform.position);
        }


        
        
        

        return target;
    }
    
}
