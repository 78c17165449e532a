/*
 * Turns this object toward the grapple point while the linked grappler reports grappling, and
 * otherwise toward its parent's rotation, moving a turnSpeed times deltaTime share of the way each
 * frame (about 0.117 at 60 fps).
 */
using UnityEngine;

public class RotateGun : MonoBehaviour
{
    public grappler grappling;
    float turnSpeed = 7f;
    Quaternion desiredRotate;

    // Update is called once per frame
    void Update()
    {
        if(!grappling.isGrappling())
        {
            desiredRotate = transform.parent.rotation;
            
        }else
        {
            desiredRotate = Quaternion.LookRotation(grappling.GetGrapplePoint() - transform.position);
        }
        transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotate, turnSpeed * Time.deltaTime);
    }
}
