/*
 * Adds double-tap moves in the air: two W taps within 0.25 s, while touching neither ground nor
 * wall, call boost, and two S taps call negateBoost. Each key has its own timer that starts on the
 * first tap and counts down only in the air. The timer is set to -1 after use, so one airborne
 * stretch allows at most one of each. Touching ground or a wall rearms any timer that has gone
 * negative.
 */
using UnityEngine;

public class directionalBoost : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    Controller movement;
    Rigidbody rb;
    public float doubleTapTimer = 0.25f;
    float sDoubleTapTimer = 0.25f;

    public bool boosted;
    public bool boostAmount;

    bool sTimerStarted;
    bool sBoosted;

    bool timerStarted;


    Vector3 newVel;

    void Awake()
    {
        rb = gameObject.GetComponent<Rigidbody>();
        movement = gameObject.GetComponent<Controller>();
    }

    void boost()
    {
        // Forward impulse is half the sum of the absolute velocity components: velocity (4, -6, 2)
        // gives 6 along forward.
        newVel = transform.forward * ((Mathf.Abs(rb.velocity.x) / 2) + Mathf.Abs((rb.velocity.y) / 2) + Mathf.Abs(rb.velocity.z) / 2 );

        


        // Halves the current velocity, then adds a lift of 1 and the forward impulse computed from
        // the speed before halving.
        rb.AddForce(rb.velocity * -0.5f, ForceMode.VelocityChange);
        rb.AddForce(transform.up * 1, ForceMode.Impulse);
        rb.AddForce(newVel, ForceMode.Impulse);

    }

    void negateBoost()
    {
        // Cuts velocity by 30%, from 10 units per second to 7.
        rb.AddForce(rb.velocity * -0.3f, ForceMode.VelocityChange);
    }

    void Update()
    {
       

        if (!movement.GroundCheck() && !movement.LeftWallCheck() && !movement.RightWallCheck())
        {
            if (Input.GetKeyDown(KeyCode.W))
            {
                if (timerStarted && doubleTapTimer > 0)
                {
                    
                    boost();
                    // -1 marks the boost as used until the landing branch rearms it.
                    doubleTapTimer = -1;

                }
                else { timerStarted = true; }

            }
            if (timerStarted)
            {
                doubleTapTimer = doubleTapTimer - Time.deltaTime;
            }




            if (Input.GetKeyDown(KeyCode.S))
            {
                if (sTimerStarted && sDoubleTapTimer > 0)
                {
                    negateBoost();
                    sDoubleTapTimer = -1;

                }
                else { sTimerStarted = true; }

            }
            if (sTimerStarted)
            {
                sDoubleTapTimer = sDoubleTapTimer - Time.deltaTime;
            }
        }

        if (movement.GroundCheck() || movement.LeftWallCheck() || movement.RightWallCheck())
        {
            // A timer still positive on landing is left alone, so a single tap from the last jump
            // can pair with one tap on the next.
            if (doubleTapTimer < 0)
            {
                timerStarted = false;
                doubleTapTimer = 0.25f;
            }


            if (sDoubleTapTimer < 0)
            {
                sTimerStarted = false;
                sDoubleTapTimer = 0.25f;
            }
        }
    }
}
