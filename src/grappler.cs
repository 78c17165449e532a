/*
 * Casts a ray from the camera each frame to colour the crosshair. A left click attaches a
 * SpringJoint from the player to the hit point, drawn as a two-point line from the gun tip, and
 * releasing the button destroys it. isGrappling reports whether a joint exists, and playerAttack
 * uses it to refuse swings while grappling, just as this class checks isAttacking before it
 * grapples.
 */
using UnityEngine;
using UnityEngine.UI;

public class grappler : MonoBehaviour
{
    private LineRenderer lr;
    private Vector3 grapplePoint;
    public LayerMask whatIsGrapple; //grapple surface
    public Transform gunTip, Camera, player;
    private SpringJoint joint;
    public LayerMask enemyLayer;
    public playerAttack attack;
    public Image crossHair;

    void Awake()
    {
        lr = GetComponent<LineRenderer>();
        
    }


    void Update()
    {
        RaycastHit hit;
        // The ray reaches 30 units and tests only whatIsGrapple layers; on a miss the crosshair
        // keeps its last colour.
        if(Physics.Raycast(Camera.position, Camera.forward, out hit, 30, whatIsGrapple))
        {
            if(hit.collider.gameObject.GetComponent<notGrapplable>())
            {
                // Red marks a surface that carries a notGrapplable component.
                crossHair.color = new Color32(255, 000, 000, 255);
                
            }else
            {
                crossHair.color = new Color32(255, 255, 255, 255);
            }
        }


        LateUpdate();

        if (Input.GetMouseButtonDown(0) && attack.isAttacking()==false)
        {
            StartGrapple();
        }
        else if (Input.GetMouseButtonUp(0) && isGrappling())
        {
            EndGrapple();
        }
    }


    void LateUpdate()
    {
        Draw();
    }

    void StartGrapple()
    {
        RaycastHit hit;
        if(Physics.Raycast(Camera.position, Camera.forward, out hit, 30, whatIsGrapple) && !hit.collider.gameObject.GetComponent<notGrapplable>())
        {
            grapplePoint = hit.point;
            // With no connectedBody and auto-configure off, connectedAnchor is a fixed world
            // point.
            joint = player.gameObject.AddComponent<SpringJoint>();
            joint.autoConfigureConnectedAnchor = false;
            joint.connectedAnchor = grapplePoint;

            float distanceFromPoint = Vector3.Distance(player.position, grapplePoint);

            // The maximum length is the starting distance and the minimum is zero. The rope can
            // shorten freely, but a player 12 units away is pulled back whenever they pass 12.
            joint.maxDistance = distanceFromPoint * 1f;
            joint.minDistance = distanceFromPoint * 0;

            joint.spring = 15f;
            joint.damper = 3.0f;

            //the weight of tthe grapplling shot
            joint.massScale = 4.5f;

            // Two points make the line visible, and Draw updates them while a joint exists.
            lr.positionCount = 2;

        }else if (Physics.Raycast(Camera.position, Camera.forward, out hit, 30, enemyLayer))
        {
            grapplePoint = hit.point;
            joint = player.gameObject.AddComponent<SpringJoint>();
            joint.autoConfigureConnectedAnchor = false;
            joint.connectedAnchor = grapplePoint;

            // On an enemy hit, short fixed lengths and a weaker spring pull the player toward the
            // hit point.
            joint.maxDistance = .5f;
            joint.minDistance = 1f;

            joint.spring = 5f;
            joint.damper = 1f;

            //the weight of tthe grapplling shot
            joint.massScale = 4.5f;

            lr.positionCount = 2;
        }

    }

    void Draw()//extend that rope
    {
        // With no joint the line is left alone; EndGrapple has already set it to zero points.
        if(!joint)
        {
            return;
        }
        lr.SetPosition(0, gunTip.position);
        lr.SetPosition(1, grapplePoint);
    }

    void EndGrapple()
    {
        lr.positionCount = 0;
        Destroy(joint);
    }

    public bool isGrappling()
    {
        // Unity's overloaded equality treats a destroyed joint as null, so this turns false once
        // Destroy takes effect.
        return joint != null;
    }

    public Vector3 GetGrapplePoint()
    {
        return grapplePoint;
    }
}
