/*
 * Moves the player to the fixed point (0.07, 1.13, 0) on the first frame this runs, and hasSetPos
 * blocks any later move.
 */
using UnityEngine;

public class setPlayerCorrectPosition : MonoBehaviour
{
    public Transform player;
    public bool hasSetPos;
    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {
        LateUpdate();
    }

    void LateUpdate()
    {
        
        if(hasSetPos == false)
        {
            player.position = new Vector3(.07f, 1.13f, 0);
            hasSetPos = true;
        }
    }
}
