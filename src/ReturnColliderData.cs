using UnityEngine;

public class ReturnColliderData : MonoBehaviour
{
    public GameObject Collider;
    // Start is called before the first frame update
    void Start()
    {
        
        
    }

   
    

    /// <summary>
    /// Keeps the last Terrain-tagged trigger entered; it is null until the first and never cleared
    /// on exit.
    /// </summary>
    void OnTriggerEnter(Collider other)
     {
        

        if (other.CompareTag("Terrain"))
        {

            Collider = other.gameObject;
        }

     }
   
    public GameObject returnCollision()
    {
        return Collider;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
