/*
 * Caps the number of replay ghosts by counting replayManager's ghost-added pulse each frame. Once
 * the count passes maxGhosts, it destroys the first child of this transform, where replayManager
 * parents each new ghost, so the oldest ghost goes first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ghostMaxer : MonoBehaviour
{
    replayManager replayManager;
    List<GameObject> ghostList = new List<GameObject>();
    private int numOfGhosts;
    private bool ghostAdd;
    public int maxGhosts;


    void Awake()
    {
        replayManager = gameObject.GetComponent<replayManager>();
        // This overrides any value set in the inspector, so the cap is 5.
        maxGhosts = 5;
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        ghostAdd = replayManager.getGhostAdd();
        if(replayManager.getGhostAdd())
        {
            numOfGhosts++;
        }
        

        if(numOfGhosts > maxGhosts)
        {
            Debug.Log(numOfGhosts+maxGhosts);
            ghostList.Clear();


            foreach(Transform child in transform) 
            {
                ghostList.Add(child.gameObject);
            }
            // Destroy takes effect at the end of the frame, but the count drops at once. For
            // example, a sixth ghost makes 6 > 5, the oldest is removed, and the count is back to
            // 5.
            Destroy(ghostList[0]);
            numOfGhosts--;
        }




    }
}
