using UnityEngine;
/// <summary>
/// Update also runs in the editor, so tiling follows scale edits outside play mode.
/// </summary>
[ExecuteInEditMode]
public class TextureResize : MonoBehaviour
{
    Material mat;
    public float scaleFactor = 5f;
    // Use this for initialization
    void Start()        //on runtime happens once
    {
        Debug.Log("Start");
        // Tiling is scale over scaleFactor: width 10 with factor 5 tiles twice; z is dropped going
        // to Vector2.
        GetComponent<Renderer>().material.mainTextureScale = new Vector3(transform.localScale.x / scaleFactor, transform.localScale.y / scaleFactor, transform.localScale.z / scaleFactor);

    }

    // Use this for updating
    void Update()   //Used in editor. Once a property is changed in the editor this will run as long as the editor is open
    {
       
            if(transform.hasChanged && Application.isEditor && !Application.isPlaying)
            {   Debug.Log("The transform has changed!");
                GetComponent<Renderer>().material.mainTextureScale = new Vector3(transform.localScale.x / scaleFactor, transform.localScale.y / scaleFactor, transform.localScale.z / scaleFactor);
            // Cleared so the next recalculation waits for another transform change.
            transform.hasChanged = false;
            }
        
        
    }

    
}
