using UnityEngine;

/// <summary>
/// Marker component; grappler checks it to refuse a grapple and turn the crosshair red.
/// </summary>
public class notGrapplable : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
