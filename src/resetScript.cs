/*
 * Snapshots the world position, rotation and Rigidbody velocity of this object and every
 * descendant, and restores them. There are two independent snapshot sets: the checkpoint set,
 * taken in Awake, and the plain set, filled by getDefaults and emptied by clearDefaults as
 * mapReset follows the beacon. Each restore walks childrensTransform and reads the chosen lists at
 * the same index.
 */
using System.Collections.Generic;
using UnityEngine;

public class resetScript : MonoBehaviour
{
    public Vector3 myPos;
    public Quaternion myRot;
    public Vector3 myScale;

    //myPosC/myRotC/myScaleC are the defaults used by checkpoints
    public Vector3 myPosC;
    public Quaternion myRotC;
    public Vector3 myScaleC;
    public Vector3 myVelC;

    public Rigidbody rb;
    public Vector3 myVel;
    
    /// <summary>
    /// Both restore methods use this array, and each snapshot method overwrites it with the current
    /// descendants.
    /// </summary>
    public Transform[] childrensTransform;
    public List<Vector3> childrensPositions;
    public List<Quaternion> childrensRotations;

    public List<Vector3> childrensVelocity;


    public List<Vector3> checkPointChildrensPositions;
    public List<Quaternion> checkPointChildrensRotations;
    public List<Vector3> checkPointChildrensVelocity;

    

    void Awake()
    {
        // Captures the start-of-scene state that resetTransformCheckPoint restores.
        checkPointGetDefaults();
    }


    /// <summary>
    /// Only the descendant lists are emptied; myPos, myRot, myScale and myVel keep their values.
    /// </summary>
    public void clearDefaults()
    {
        childrensPositions.Clear();
        childrensRotations.Clear();
        childrensVelocity.Clear();
    }

    public void checkPointGetDefaults()
    {
        // GetComponentsInChildren puts this object's own transform at index 0, so the root is in
        // the lists too and is written again after the loop.
        childrensTransform = GetComponentsInChildren<Transform>();
        foreach (Transform child in childrensTransform)
        {
            checkPointChildrensPositions.Add(child.position);
            checkPointChildrensRotations.Add(child.rotation);
            // Objects without a Rigidbody store zero so every list stays index-aligned with the
            // transforms.
            if (child.gameObject.GetComponent<Rigidbody>())
            {
                checkPointChildrensVelocity.Add(child.gameObject.GetComponent<Rigidbody>().velocity);
            }
            else
            {
                checkPointChildrensVelocity.Add(new Vector3(0, 0, 0));
            }
        }


        myPosC = gameObject.transform.position;
        myRotC = gameObject.transform.rotation;
        myScaleC = gameObject.transform.localScale;
        rb = gameObject.GetComponent<Rigidbody>();
        if(rb)
        {
            myVelC = rb.velocity;
        }

    }

    public void getDefaults()
    {
        childrensTransform = GetComponentsInChildren<Transform>();
        foreach(Transform child in childrensTransform)
        {
            // The lists are appended to, not replaced. They hold a single snapshot only because
            // mapReset clears them whenever the beacon disappears, before the next snapshot.
            childrensPositions.Add(child.position);
            childrensRotations.Add(child.rotation);
            if (child.gameObject.GetComponent<Rigidbody>())
            {
                childrensVelocity.Add(child.gameObject.GetComponent<Rigidbody>().velocity);
            }else
            {
                childrensVelocity.Add(new Vector3(0,0,0));
            }
        }

        myPos = gameObject.transform.position;
        myRot = gameObject.transform.rotation;
        myScale = gameObject.transform.localScale;
        rb = gameObject.GetComponent<Rigidbody>();
        if (rb)
        {
            myVel = rb.velocity;
        }
        
    }

    public void resetTransform()
    {
        int counter = 0;
        foreach (Transform child in childrensTransform)
        {
            // counter pairs each transform with the entry captured at the same position in the
            // list.
            child.position = childrensPositions[counter];
            child.rotation = childrensRotations[counter];
            if (child.gameObject.GetComponent<Rigidbody>())
            {
                child.gameObject.GetComponent<Rigidbody>().velocity = childrensVelocity[counter];
            }


            counter += 1;
        }

        // The root is restored after its children, and localScale is restored for the root only.
        gameObject.transform.position = myPos;
        gameObject.transform.rotation = myRot;
        gameObject.transform.localScale = myScale;
        // rb is whichever Rigidbody the most recent snapshot method found.
        if (rb)
        {
            rb.velocity = myVel;
        }

    }

    public void resetTransformCheckPoint()
    {
        int counter = 0;
        foreach (Transform child in childrensTransform)
        {
            // The checkpoint lists are indexed by position in childrensTransform, which the latest
            // snapshot method filled.
            child.position = checkPointChildrensPositions[counter];
            child.rotation = checkPointChildrensRotations[counter];
            if (child.gameObject.GetComponent<Rigidbody>())
            {
                child.gameObject.GetComponent<Rigidbody>().velocity = checkPointChildrensVelocity[counter];
            }


            counter += 1;
        }

        gameObject.transform.position = myPosC;
        gameObject.transform.rotation = myRotC;
        gameObject.transform.localScale = myScaleC;
        if (rb)
        {
            rb.velocity = myVelC;
        }

    }




}
