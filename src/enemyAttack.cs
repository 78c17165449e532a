/*
 * Runs an enemy's shot cycle. While attack is true and a raycast from barrel hits an object tagged
 * Player or Ghost, it charges for chargeUpTime, shrinking a particle effect and setting isCasting.
 * It then fires a second raycast and waits coolDownTime before charging again. LateUpdate shows
 * the hit as a line for 0.1 s and only then applies it, killing a player or disabling a ghost.
 * kill and reset use enemyDeathManager and enemyAimManager to take the enemy down and bring it
 * back.
 */
using UnityEngine;

public class enemyAttack : MonoBehaviour
{
    // Start is called before the first frame update
    
    void Start()
    {
        attack = true;
    }

    

    public bool attack = true;
    LineRenderer lr;
    public float coolDownTime;
    public float chargeUpTime;
    public float coolDownTimer;
    public float chargeUpTimer;
    enemyConstants constants;
    ParticleSystem ps;
    Transform particleTransform;
    public bool hasShot = false;
    bool psStarted = false;
    float lineTimer = 0;
    bool startLineDraw = false;

    public GameObject whatHit;

    public Transform barrel;

    public Vector3 hitpoint;

    GameObject resetManager;

    public void kill()
    {
        gameObject.GetComponent<enemyDeathManager>().killEnemy(transform.position);
    }

    /// <summary>
    /// Returns the cycle to idle and clears the aim target before respawnEnemy re-enables the
    /// animator; attack true lets Update run the cycle again.
    /// </summary>
    public void reset()
    {
        hasShot = false;
        psStarted = false;
        lineTimer = 0;
        startLineDraw = false;

        attack = true;
        
        coolDownTimer = 0;
        chargeUpTimer = 0;
        

        
        gameObject.GetComponentInChildren<enemyAimManager>().reset();
        gameObject.GetComponent<enemyDeathManager>().respawnEnemy();
        
    }
    void Awake()
    {
        constants = GetComponent<enemyConstants>();

        resetManager = GameObject.FindGameObjectWithTag("ResetManager");

        ps = GetComponentInChildren<ParticleSystem>();
        particleTransform = ps.gameObject.GetComponent<Transform>();
        lr = gameObject.GetComponent<LineRenderer>();

        // Copied once; with the enemyConstants defaults this gives a 3 s charge and a 5 s
        // cooldown.
        coolDownTime = constants.gunCooldown;
        chargeUpTime = constants.gunChargeUp;
    }

    


    public LayerMask lm;
    public bool view;


    [SerializeField]
    public Animator animator;

    
    public bool checkIfPlayerInView()
    {
        
        
        RaycastHit hit;
        // Limited to enemyRange; the first collider hit decides, so anything in between blocks the
        // view.
        if (Physics.Raycast(barrel.transform.position, barrel.transform.forward, out hit, constants.enemyRange))
        {
            if(hit.collider.CompareTag("Player") || hit.collider.CompareTag("Ghost"))
            {

                return true;
            }
            else { return false; }
        }

        else { return false; }
        
    }
    // Update is called once per frame
    void Update()
    {
        if (attack == true)
        {
            view = checkIfPlayerInView();

            

            // Charging advances only on frames with a target in view; losing sight pauses
            // chargeUpTimer instead of clearing it.
            if (!hasShot && view)
            {
                if (gunChargeUp())
                {
                    shootGun();
                    hasShot = true;
                }

            }

            // hasShot is set in the frame the charge completes, so the cooldown starts counting
            // that same frame.
            if (hasShot)
            {
                if (coolDown())
                {
                    hasShot = false;
                }
            }
            

            
        }
        else { animator.SetBool("isCasting", false); }
    }

    void LateUpdate()
    {
        drawLine();
        
    }

    bool coolDown()
    {
        coolDownTimer = coolDownTimer + Time.deltaTime;
        if (coolDownTimer > coolDownTime)
        {
            
            // Back to 0 on completion, so each cooldown starts fresh.
            coolDownTimer = 0;
            return true;
        }
        return false;

    }

    bool gunChargeUp()
    {
        animator.SetBool("isCasting", true);
        chargeUpTimer = chargeUpTimer + Time.deltaTime;
        if (!psStarted)
        {
            ps.Play();
            psStarted = true;
        }
        // Shrinks from 20 by 2 per second of charge: with a 3 s charge it nears 14 before firing,
        // then snaps back to 20.
        particleTransform.localScale = new Vector3(20 - chargeUpTimer * 2, 20 - chargeUpTimer * 2, 20 - chargeUpTimer * 2);
        if (chargeUpTimer > chargeUpTime)
        {
            psStarted = false;
            chargeUpTimer = 0;
            particleTransform.localScale = new Vector3(20, 20, 20);
            return true;
        }
        return false;

    }

    void shootGun()
    {
        animator.SetBool("isCasting", false);
        RaycastHit hit;
        // A second raycast along the barrel's current forward; if nothing is hit, no line is drawn
        // and no hit is applied.
        if (Physics.Raycast(barrel.transform.position, barrel.transform.forward, out hit, constants.enemyRange))
        {
            

            whatHit = hit.collider.gameObject;
            hitpoint = hit.point;
            // Two points so drawLine can set both ends; drawLine drops it to 0 when idle.
            lr.positionCount = 2;
            startLineDraw = true;

        }
    }

    void drawLine()
    {
       

        if (startLineDraw)
        {
            
            lineTimer = lineTimer + Time.deltaTime;


            // The start follows the barrel each frame, while the end stays at the stored hit
            // point.
            lr.SetPosition(0, barrel.transform.position);
            lr.SetPosition(1, hitpoint);

        }
        else { lr.positionCount = 0; }

        // The hit lands after the beam shows for 0.1 s, on the object hit at firing time, unless it
        // has been destroyed since.
        if (lineTimer > 0.1f)
        {
            startLineDraw = false;
            lineTimer = 0;
            if (whatHit == null)
            {
                return;
            }
            // A Player-tagged hit must carry playerHealth, and a Ghost-tagged one replayClass.
            if(whatHit.CompareTag("Player"))
            {
                whatHit.GetComponent<playerHealth>().killPlayer();
            }
            if (whatHit.CompareTag("Ghost"))
            {
                whatHit.GetComponent<replayClass>().disableGhost();
            }

        }
    }
}
