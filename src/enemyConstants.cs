/*
 * Per-enemy range and shot timings in seconds, read in Awake.
 */
using UnityEngine;

public class enemyConstants : MonoBehaviour
{

    public float enemyRange = 30;
    
    public float gunCooldown = 5;
    public float gunChargeUp = 3;
}
