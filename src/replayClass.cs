/*
 * Plays back one recorded run as a ghost. Every 0.05 s it steps to the next sample, applying yaw
 * to the body and pitch plus yaw to the first child transform, and it starts a swing or force-push
 * effect when that sample's flag is set. After the last sample it hides itself and stops its
 * effects, and Q or the player's death restarts playback from sample 0. replayManager fills all
 * four lists with the same number of entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class replayClass : MonoBehaviour
{
    bool on = true;
    public List<Vector3> posList;
    public List<Vector3> rotList;
    public List<bool> attackList;

    public List<bool> pushList;
    private int animationCounter = 1;
    MeshRenderer[] children;
    playerHealth playerHealth;
    Transform view;
    public ParticleSystem swordPS;

    public ParticleSystem forcePS;

    public Animator animator;

    private bool animationStarted;
    private float animationTimer;

    MeshRenderer render;
    public ParticleSystem ps;
    public ParticleSystem ps2;
    float timer;
    public int counter;

    void playAnimation()
    {
        animator.SetBool("Swing", true);
    }

    void Awake()
    {
        render = GetComponent<MeshRenderer>();
        children = GetComponentsInChildren<MeshRenderer>();
        playerHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<playerHealth>();
        // Index 0 of GetComponentsInChildren is this object's own transform, so [1] is the first
        // child in hierarchy order.
        view = GetComponentsInChildren<Transform>()[1];
        render.enabled = false;
    }

    void Update()
    {
        // The sword effect is stopped every frame and played again only while a swing is active.
        swordPS.Stop();

        if (animationStarted == true)
        {
            animationTimer += Time.deltaTime;
            swordPS.Play();
        }



        if (animationTimer > .5f)
        {
            swordPS.Stop();
            animator.SetBool("Swing", false);
            animationStarted = false;
            animationTimer = 0;
        }

        animator.SetInteger("SwingAnim", animationCounter);

        timer += Time.deltaTime;

        // This uses the same 0.05 s period as recording, so a run plays back at its recorded pace;
        // 100 samples take about 5 s.
        if (timer > .05f && on)//moves the ghost
        {
            transform.position = posList[counter];
            transform.eulerAngles = new Vector3(0, rotList[counter].y, 0);
            view.eulerAngles = new Vector3(rotList[counter].x, rotList[counter].y, 0);
            // The swing and push flags read here belong to the sample being shown.
            if (attackList[counter])//sword swing
            {
                animationStarted = true;
                playAnimation();
            }
            if (pushList[counter])//force push
            {
                forcePS.Play();
            }
            counter += 1;
            timer = 0;

        }
        

        // This check follows the step, so once the last sample (Count - 1) is shown, counter
        // equals Count and playback stops before indexing past the end.
        if (counter >= posList.Count)
        {
            counter = 0;
            on = false;
            transform.position = posList[0];
            render.enabled = false;
            ps.Stop();
            ps2.Stop();
            foreach (MeshRenderer child in children)
            {
                child.enabled = false;
            }
        }
        // The check runs every frame, so playback restarts at sample 0 on each frame that
        // getPlayerDead is true.
        if (Input.GetKeyDown(KeyCode.Q) || playerHealth.getPlayerDead())
        {
            on = true;
            ps.Play();
            ps2.Play();
            foreach (MeshRenderer child in children)
            {
                child.enabled = true;
            }
            timer = 0;
            counter = 0;

        }
    }

    /// <summary>
    /// These are the same hiding steps as at the end of playback, made callable from outside.
    /// </summary>
    public void disableGhost()
    {
        counter = 0;
        on = false;
        transform.position = posList[0];
        render.enabled = false;
        ps.Stop();
        ps2.Stop();
        foreach (MeshRenderer child in children)
        {
            child.enabled = false;
        }
    }






}
