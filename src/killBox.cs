using UnityEngine;

public class killBox : MonoBehaviour
{
    public Collider colid;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Only objects tagged Player are killed; their playerHealth component is required.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        colid = other; // dubugging
        if (other.gameObject.CompareTag("Player"))
            other.GetComponent<playerHealth>().killPlayer();
        
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
