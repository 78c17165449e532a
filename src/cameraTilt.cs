/*
 * Rolls the main camera during wall runs. In LateUpdate it reads the side code from the Controller
 * on the same object. While airborne it steps tilt toward -10 for a left wall or +10 for a right
 * wall at cameraSpeed per second, and otherwise steps it back to 0. The camera is then rotated by
 * tilt about its z axis.
 */
using UnityEngine;

public class cameraTilt : MonoBehaviour
{
    Controller movement;
    public float cameraSpeed = 500f;

    GameObject Camera;

    public float tilt;

    public int currentTilt;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Awake()
    {
        // This replaces the inspector's 500 with 30, so at 60 fps tilt moves 0.5 per frame and
        // reaches 10 in about 20 frames.
        cameraSpeed = 30;
        movement = gameObject.GetComponent<Controller>();

        Camera = GameObject.FindGameObjectWithTag("MainCamera");
    }
    // Update is called once per frame
    void LateUpdate()
    {
       
        
        


        currentTilt = movement.GetWallRunCamera();
        
        

        if(currentTilt == 1 && movement.GroundCheck() == false)
        {
            if(tilt > -10)
            {
                tilt = tilt - (cameraSpeed * Time.deltaTime);
            }
            
        }else if(currentTilt == 2 && movement.GroundCheck() == false)
        {
            if(tilt < 10)
            {
                tilt = tilt + (cameraSpeed * Time.deltaTime);
            }
            
        }else if(tilt != 0)
        {
            if (tilt > 0)
            {
                tilt = tilt - (cameraSpeed * Time.deltaTime);
                // Snaps to 0 within 0.5 so a step cannot swing back and forth across 0.
                if(tilt <= 0.5)
                {
                    tilt = 0;
                }
            }
            if (tilt < 0)
            {
                tilt = tilt + (cameraSpeed * Time.deltaTime);
                if(tilt >= -0.5)
                {
                    tilt = 0;
                }
            }

            
        }

        Camera.transform.Rotate(new Vector3(0, 0, tilt));

    }

    void Update()
    {
    }
}
