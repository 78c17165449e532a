/*
 * Drives a Rigidbody player from keyboard input. Each frame Update reads the wall contacts and the
 * speed, then runs Strafe, Sprint, Crouch, wallRun and SetWallRunCamera in that order. After that
 * it reapplies ground drag and calls LateUpdate, which Unity also calls again after all Updates.
 * Ground and wall contact come from small sphere overlaps at three marker objects, and other
 * components call these checks too. Sprint and Crouch both overwrite walkingSpeed and
 * maxWalkingSpeed, so whichever key changed last sets the cap. wallRun turns gravity off while
 * clinging and records the height that LateUpdate holds.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
    
    
    float walkingSpeed = 5f;
    float maxWalkingSpeed = 5f;
    float defaultWalkingSpeed = 5f;
    float defaultMaxWalkingSpeed = 5f;
    float JumpForce = 5f;

    
    
    Rigidbody rb;

    float groundDrag = 6f;

    float crouchTimer = 0;
    bool crouchTimerToggle;
    float crouchForce = 5f;
    bool isCrouched;

    float wallHoldTime = 1.5f;
    public int wallRunCamera;
    public bool doubleJumped;

    public float speed;

    public bool leftWall;
    public bool RightWall;

    Camera Camera;

    public GameObject groundCheckObject;
    public GameObject rightCheckObject;
    public GameObject leftCheckObject;

    public GameObject pointer;

    public bool wallHold;

    float wallHoldTimer;
    float hoverY;
    bool hasSetHoverHeight;
    bool addedWallRunForce;
    bool leftWallRun;
    bool rightWallRun;

    public Vector3 wallRunForcePosition;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;

        rb = GetComponent<Rigidbody>();

        Camera = FindObjectOfType<Camera>();
    }
    public bool GroundCheck()
    {

        // Sphere of radius 0.2 at the marker; the mask 1 << 3 matches only layer 3, so colliders
        // on other layers never count as contact.
        if (Physics.CheckSphere(groundCheckObject.transform.position, 0.2f, (1 << 3)))
        {
            return true;
        }
        else { return false; }
    }

    /// <summary>
    /// Same test at the left marker; when both wall checks are true at once, wallRun and
    /// SetWallRunCamera treat it as neither side.
    /// </summary>
    public bool LeftWallCheck()
    {
        if (Physics.CheckSphere(leftCheckObject.transform.position, 0.2f, (1 << 3)))
        {
            return true;
        }
        else { return false; }
    }

    public bool RightWallCheck()
    {
        if (Physics.CheckSphere(rightCheckObject.transform.position, 0.2f, (1 << 3)))
        {
            return true;
        }
        else { return false; }
    }

    void Strafe()
    {
       
        if(Input.GetKeyDown(KeyCode.Space))
        {
            // A jump is allowed on the ground or once in the air; an airborne press sets
            // doubleJumped, which clears on landing or on a wall jump.
            if(GroundCheck() || !doubleJumped)
            {
                // Precedence groups this as ground OR (no left wall AND no right wall), so an
                // airborne press beside a wall adds no lift here and is left to wallRun's wall
                // jump.
                if(GroundCheck() || !LeftWallCheck() && !RightWallCheck())
                {
                rb.AddRelativeForce(Vector3.up * JumpForce, ForceMode.Impulse);

                }
                if (!GroundCheck())
                {
                    doubleJumped = true;
                }
                
            }
        }



        if (GroundCheck())
        {
            doubleJumped = false;
            // speed is the full velocity magnitude, vertical included; with cap 5, a body moving
            // at 5.2 gets no key force until it slows.
            if (speed < maxWalkingSpeed)
            {
                if (Input.GetKey(KeyCode.W))
                {
                    // deltaTime times 500 makes the push per second steady: walkingSpeed 5 adds
                    // about 2500 force units per second of held W.
                    rb.AddRelativeForce(Vector3.forward * walkingSpeed * Time.deltaTime * 500);
                    // Update sets groundDrag again later in the same frame when grounded and not
                    // crouched, so this zero lasts past the frame only while crouched.
                    rb.drag = 0;
                }
                if (Input.GetKey(KeyCode.A))
                {
                    rb.AddRelativeForce(Vector3.left * walkingSpeed * Time.deltaTime * 500);
                    rb.drag = 0;
                }
                if (Input.GetKey(KeyCode.D))
                {
                    rb.AddRelativeForce(Vector3.right * walkingSpeed * Time.deltaTime * 500);
                    rb.drag = 0;
                }
                if (Input.GetKey(KeyCode.S))
                {
                    rb.AddRelativeForce(Vector3.back * walkingSpeed * Time.deltaTime * 500);
                    rb.drag = 0;
                }
            }
            
        }
        else
        {
            rb.drag = 0;
        }


    }

    void Sprint()
    {
        // Both branches are skipped while crouched, so a Shift press or release during a crouch
        // does not change speed or field of view.
        if (Input.GetKeyDown(KeyCode.LeftShift) && !isCrouched)
        {
            walkingSpeed = 10;
            maxWalkingSpeed = 10;
            Camera.fieldOfView = 100;

        }
        if (Input.GetKeyUp(KeyCode.LeftShift) && !isCrouched)
        {
            walkingSpeed = defaultWalkingSpeed;
            maxWalkingSpeed = defaultMaxWalkingSpeed;
            Camera.fieldOfView = 80;


        }
    }

    void Crouch()
    {
        // crouchTimer is nonzero only in the 0.1 s after a release, which blocks a new crouch in
        // that window.
        if (Input.GetKeyDown(KeyCode.LeftControl) && crouchTimer == 0)
        {
            // Release restores the scale but not the 0.5 downward move, so physics settles the
            // body afterwards.
            transform.localScale = new Vector3(1, 0.5f, 1);

            transform.position = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z);
            rb.drag = 0;
            isCrouched = true;
            walkingSpeed = 2.5f;
            maxWalkingSpeed = 2.5f;

            // The slide is a single impulse on the press frame, 5 per held direction key; W plus D
            // gives a diagonal push of about 7.07.
            if (GroundCheck())
            {
                if (Input.GetKey(KeyCode.W))
                {
                    rb.AddRelativeForce(Vector3.forward * crouchForce, ForceMode.Impulse);
                }
                if (Input.GetKey(KeyCode.A))
                {
                    rb.AddRelativeForce(Vector3.left * crouchForce, ForceMode.Impulse);
                }
                if (Input.GetKey(KeyCode.D))
                {
                    rb.AddRelativeForce(Vector3.right * crouchForce, ForceMode.Impulse);
                }
                if (Input.GetKey(KeyCode.S))
                {
                    rb.AddRelativeForce(Vector3.back * crouchForce, ForceMode.Impulse);
                }
            }



        }

        if (Input.GetKeyUp(KeyCode.LeftControl))
        {
            crouchTimerToggle = true;
            transform.localScale = new Vector3(1, 1, 1);
            // Set even in the air; Strafe zeroes drag again next frame while airborne.
            rb.drag = groundDrag;

            isCrouched = false;
            walkingSpeed = defaultWalkingSpeed;
            maxWalkingSpeed = defaultMaxWalkingSpeed;
        }

        // Counts the lockout after a release; at 60 fps it ends after about six frames and returns
        // crouchTimer to 0.
        if (crouchTimerToggle == true)
        {
            crouchTimer = crouchTimer + Time.deltaTime;
            if (crouchTimer >= 0.1f)
            {
                crouchTimerToggle = false;
                crouchTimer = 0;
            }

        }

    }

    void wallRun()
    {
        
        // Sides are read again only in the air: a single wall sets that side's run flag and
        // wallHold, no wall clears them, and touching both walls keeps the previous flags.
        if (!GroundCheck())
        {
             if (LeftWallCheck() == true && RightWallCheck() == false)
        {
            leftWallRun = true;
            wallHold = true;
            rightWallRun = false;

        }
        else if (RightWallCheck() == true && LeftWallCheck() == false)
        {
            leftWallRun = false;
            wallHold = true;
            rightWallRun = true;
        }
        else if (RightWallCheck() == false && LeftWallCheck() == false)
        {
            wallHold = false;
            leftWallRun = false;
            rightWallRun = false;
        }
        }
        

        if (leftWallRun == true)
        {
            // The forward impulse of 2 is given once per hold; addedWallRunForce clears only when
            // wallHold ends.
            if (!addedWallRunForce)
            {
                rb.AddForce(transform.forward * 2, ForceMode.Impulse);
                addedWallRunForce = true;
            }


            if (Input.GetKeyDown(KeyCode.Space))
            {
                // A wall jump removes horizontal velocity, then pushes 10 forward, 1 along right
                // and 5 up, and restores the double jump.
                rb.velocity = new Vector3(0, rb.velocity.y, 0);
                rb.AddForce(transform.forward * 10, ForceMode.Impulse);
                rb.AddForce(transform.right * 1, ForceMode.Impulse);
                rb.AddRelativeForce(Vector3.up * 5, ForceMode.Impulse);
                doubleJumped = false;
            }


        }
        if (rightWallRun == true)
        {
            if (!addedWallRunForce)
            {
                rb.AddForce(transform.forward * 2, ForceMode.Impulse);
                addedWallRunForce = true;
            }


            if (Input.GetKeyDown(KeyCode.Space))
            {
                rb.velocity = new Vector3(0, rb.velocity.y, 0);
                rb.AddForce(transform.forward * 10, ForceMode.Impulse);
                // Same jump with the side push along -right instead.
                rb.AddForce(transform.right * -1, ForceMode.Impulse);
                rb.AddRelativeForce(Vector3.up * 5, ForceMode.Impulse);
                doubleJumped = false;
            }


        }

        if (wallHold == true)
        {
            wallHoldTimer = wallHoldTimer + Time.deltaTime;
            // The first hold frame stores the height that LateUpdate pins until the hold ends.
            if (!hasSetHoverHeight)
            {
                hoverY = transform.position.y;
                hasSetHoverHeight = true;
            }

            // After 1.5 s the hold drops with a side push of 1; if a single wall is still detected
            // in the air next frame, the check above sets wallHold again with a fresh timer.
            if (wallHoldTimer > wallHoldTime)
            {
                wallHold = false;
                wallHoldTimer = 0;
                if (LeftWallCheck() == true && RightWallCheck() == false)
                {
                    rb.AddForce(transform.right * 1, ForceMode.Impulse);

                }
                if (RightWallCheck() == true && LeftWallCheck() == false)
                {
                    rb.AddForce(transform.right * -1, ForceMode.Impulse);
                }

            }

            // Gravity stays off for the whole hold; the else branch turns it back on, resets the
            // hold state and keeps hoverY at the current height each frame.
            rb.useGravity = false;

        }
        else { rb.useGravity = true; hasSetHoverHeight = false; hoverY = transform.position.y; addedWallRunForce = false; wallHoldTimer = 0; }

        // Landing clears every flag; gravity comes back through the else branch on the next frame.
        if (GroundCheck())
        {
            wallHold = false;
            leftWallRun = false;
            rightWallRun = false;
        }

    }

    /// <summary>
    /// 1 means only the left wall, 2 only the right, 0 none or both; cameraTilt reads this through
    /// GetWallRunCamera.
    /// </summary>
    void SetWallRunCamera()
    {
        if (LeftWallCheck() == true && RightWallCheck() == false)
        {
            wallRunCamera = 1;
        }
        else if (RightWallCheck() == true && LeftWallCheck() == false)
        {
            wallRunCamera = 2;
        }
        else { wallRunCamera = 0; }
    }

    public int GetWallRunCamera()
    {
        return wallRunCamera;
    }

    void LateUpdate()
    {
        // The height is held only on a wall, so a respawn or Q elsewhere keeps the height it moves to.
        if (wallHold)
        {
            transform.position = new Vector3(transform.position.x, hoverY, transform.position.z);
        }
    }

    void Update()
    {

        leftWall = LeftWallCheck();
        RightWall = RightWallCheck();

        // With mass 1, each impulse equals a velocity change: JumpForce 5 adds 5 units per second
        // upward.
        rb.mass = 1;

        speed = rb.velocity.magnitude;





        // wallRun runs after Strafe, so a wall jump can clear doubleJumped after Strafe set it for
        // the same Space press.
        Strafe();
        Sprint();
        Crouch();
        wallRun();
        SetWallRunCamera();
        // Runs after Crouch, so a grounded, standing player ends each frame with groundDrag, which
        // overrides the zero set in Strafe.
        if (GroundCheck() && !isCrouched)
        {
            rb.drag = groundDrag;
        }
        LateUpdate();

    }

}
