/*
 * E plays a particle effect at most once every half second. Firing zeroes coolDown, which then
 * climbs with frame time, and the starting value of 1 allows the first press at once.
 */
using UnityEngine;

public class forcePushController : MonoBehaviour
{
    public float coolDown = 1;
    public ParticleSystem force;
    public bool hasPlayed = false;
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.E) && coolDown > .5)
        {
            force.Play();
            hasPlayed = true;
            coolDown = 0;
        }
        if (hasPlayed)
        {
            coolDown += Time.deltaTime;
        }
    }
}
