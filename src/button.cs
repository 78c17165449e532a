/*
 * Moves a linked object at a constant world-space velocity once a Rigidbody enters this trigger,
 * and puts it back when a shared reset counter changes. OnTriggerEnter sets the moving flags and
 * records where the object started. Update translates the object each frame and compares its
 * cached resetCount with broadcastReset's count to detect a reset.
 */
using UnityEngine;

public class button : MonoBehaviour
{
    public GameObject objectToMove;
    public Vector3 whereToMove;
    public Vector3 rotationToMove;
    public broadcastReset reset;
    public bool hasStartedMoving = false;
    public bool hasMovedButton = false;
    public Vector3 buttonOriginalPos;

    public Vector3 originalPosition;
    public int resetCount;

    void OnTriggerEnter(Collider other)
    {
        // Only colliders that carry a Rigidbody start the movement; any other collider is ignored.
        if (other.gameObject.GetComponent<Rigidbody>())
        {
                hasStartedMoving = true;
                // The position is recorded on the first touch only, so a later touch while moving
                // keeps the place it started from.
                if (!hasMovedButton)
                {
                    originalPosition = objectToMove.transform.localPosition;
                }
                hasMovedButton = true;
        }
    }

    void Awake()
    {
        buttonOriginalPos = transform.position;
    }

    void Update()
    {
        if(hasStartedMoving)
        {
            // whereToMove is a velocity in units per second, so (0,2,0) raises the object 2 units
            // each second at any frame rate.
            objectToMove.transform.Translate(whereToMove * Time.deltaTime, Space.World);
        }

        // A change of any size counts as one reset.
        if(resetCount != reset.getResetCount())
        {
            Debug.Log("reset");
            if (hasMovedButton)
            {
                // The object is restored only if a touch recorded originalPosition, so an
                // unrecorded default is never written back.
                objectToMove.transform.localPosition = originalPosition;
            }
            hasMovedButton = false;
            hasStartedMoving = false;
        }
        // The count is cached after the check so each reset is acted on in exactly one frame.
        resetCount = reset.getResetCount();
    }

}
