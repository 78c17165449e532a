/*
 * Records the player's run as 0.05 s samples in four parallel lists. Each sample holds the
 * position, the camera pitch with the player's yaw, and whether a swing (right click) or push (E)
 * began since the last sample. Pressing Q or dying stops recording and moves the player here. The
 * next Update spawns a Ghost child, gives it copies of the lists, clears them and resumes
 * recording. ghostAdded is true only on that spawn frame, which ghostMaxer polls.
 */
using System.Collections.Generic;
using UnityEngine;

public class replayManager : MonoBehaviour
{
    private bool record = true;
    GameObject player;
    public List<Vector3> tempList = new List<Vector3>();
    public List<Vector3> tempRot = new List<Vector3>();
    public List<bool> tempAttackList = new List<bool>();
    public List<bool> tempForcePushList = new List<bool>();
    public GameObject Ghost;
    private playerHealth playerHealth;
    public Transform cameraT;
    private bool frameE;
    private bool frameAttack;
    
    GameObject resetManager;

    public bool QKey;

    float timer;

    public bool ghostAdded;


    
    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerHealth = player.GetComponent<playerHealth>();
        cameraT = GameObject.FindGameObjectWithTag("MainCamera").transform;
        transform.eulerAngles = new Vector3(0, 0, 0);
        resetManager = GameObject.FindGameObjectWithTag("ResetManager");

    }

    public void recordPath()
    {
        // Presses are held in flags, so a click between samples is recorded in the next sample
        // instead of being lost.
        if (Input.GetMouseButtonDown(1))
        {
            frameAttack = true;
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            frameE = true;
        }



        timer += Time.deltaTime;

        // The timer resets to 0 instead of carrying over, so at 60 fps a sample is taken about
        // every fourth frame.
        if (timer > .05f)
        {
            tempList.Add(player.transform.position);
            tempRot.Add(new Vector3(cameraT.eulerAngles.x, player.transform.eulerAngles.y, 0));
            timer = 0;
            if (frameAttack)
            {
                tempAttackList.Add(true);
                frameAttack = false;
            }
            else
            {
                tempAttackList.Add(false);
            }

            if(frameE == true)
            {
                tempForcePushList.Add(true);
                frameE = false;
            }else
            {
                tempForcePushList.Add(false);
            }
            


        }
        if (QKey || playerHealth.getPlayerDead())
        {
            record = false;
            // The player is placed 1.1 units above this object, the same offset where the ghost
            // spawns.
            player.transform.position = new Vector3(transform.position.x, transform.position.y + 1.1f, transform.position.z);

        }
        if (QKey)
        {
            // Only Q resets the map here, because on death playerHealth has already called
            // resetAllButPlayer.
            resetManager.GetComponent<mapReset>().resetAllButPlayer();
        }

    }

    void Update()
    {
        

        // GetKeyDown is true only on the frame of the press, so QKey is a one-frame pulse.
        QKey = Input.GetKeyDown(KeyCode.Q);
        
        ghostAdded = false;
        if (record)
        {
            recordPath();

        }
        else//saves the ghost
        {
            ghostAdded = true;
            // Parenting the ghost to this transform lets ghostMaxer count and trim ghosts among
            // its children.
            GameObject tempGhost = Instantiate(Ghost, new Vector3(transform.position.x, transform.position.y + 1.1f, transform.position.z), transform.rotation, transform);
            tempGhost.transform.localScale = new Vector3(1f,10f,1f);
            replayClass rc = tempGhost.GetComponent<replayClass>();
            // The ghost gets new lists, so its data survives the clearing of the temporary lists
            // below.
            rc.posList = new List<Vector3>(tempList);
            rc.rotList = new List<Vector3>(tempRot);
            rc.attackList = new List<bool>(tempAttackList);
            rc.pushList = new List<bool>(tempForcePushList);



            tempList.Clear();
            tempRot.Clear();
            tempAttackList.Clear();
            tempForcePushList.Clear();
            // Recording resumes on the next Update, so the next ghost's samples begin after the
            // spawn frame.
            record = true;
            
            
        }

        

    }

    public bool getGhostAdd()
    {
        return ghostAdded;
    }
}
