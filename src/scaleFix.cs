using UnityEngine;

/// <summary>
/// Cancels the parent's scale so this object's world size stays at FixeScale; for example, parent
/// scale 2 gives local scale 0.5. A parent axis of 0 divides by zero.
/// </summary>
public class scaleFix : MonoBehaviour
{
    public GameObject parent;
    public float FixeScale = 1f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.localScale = new Vector3(FixeScale / parent.transform.localScale.x, FixeScale / parent.transform.localScale.y, FixeScale / parent.transform.localScale.z);
    }
}
