/*
 * Right click starts a half-second sword swing unless the player is grappling or already swinging.
 * A swing sets the animator's Swing flag and plays a trail, and while it lasts any Enemy entering
 * this trigger is killed. When the timer passes 0.5 s the swing ends and SwingAnim alternates
 * between 1 and 2, so consecutive swings use different animations.
 */
using UnityEngine;

public class playerAttack : MonoBehaviour
{
    public Animator animator;
    private int animationCounter = 1;
    private float animationTimer;
    public bool animationStarted;
    public Collider attackCollider;
    public grappler grapple;
    public Transform playerTransform;

    ParticleSystem trail;

    void Awake()
    {
        trail = gameObject.GetComponentInChildren<ParticleSystem>();
    }
    

    void playAnimation()
    {
        animator.SetBool("Swing", true);

    }

    public bool isAttacking()
    {
        return animationStarted;
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            // Only enemies that enter during a swing are hit. OnTriggerEnter fires once on entry,
            // so an enemy already inside when the swing starts is not.
            if (animationStarted)
            {
                Debug.Log("enemy kill function called");
                // The component is looked up on the parent chain because the enemy's collider may
                // sit on a child object.
                other.GetComponentInParent<enemyDeathManager>().killEnemy(playerTransform.position);
                
            }

        }
    }


    void attack()
    {
        if (Input.GetMouseButtonDown(1) && !(grapple.isGrappling()) && !animationStarted)
        {
            animationStarted = true;
            playAnimation();
        }
        
        if(animationStarted == true)
        {
            animationTimer += Time.deltaTime;
            trail.Play();
        }else
        {
            trail.Stop();
        }
        
              
        
        // At 60 fps the timer passes 0.5 on roughly the 31st frame of the swing.
        if (animationTimer > .5f)
        {     
            animator.SetBool("Swing", false);
            animationTimer = 0;
            animationStarted = false;
            if (animationCounter == 2)
            {
                animationCounter = 1;
            }
            else
            {
                animationCounter = 2;
            }
        } 

    }

    void Update()
    {
        attack();
        // SwingAnim is set every frame, so the animator always holds the counter for the next
        // swing.
        animator.SetInteger("SwingAnim", animationCounter);
    }


}
