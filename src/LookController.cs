using UnityEngine;

public class LookController : MonoBehaviour
{
    public float Sensitivity = 500f;


    float mouseX;
    float mouseY;

    float xRot;
    GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");

        // Replaces the inspector value with the int SettingsMenu stores under the same key, when one
        // is stored.
        Sensitivity = PlayerPrefs.GetInt("Sensitivity", (int)Sensitivity);
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        mouseX = Input.GetAxisRaw("Mouse X") * Sensitivity * Time.deltaTime;
        mouseY = Input.GetAxisRaw("Mouse Y") * Sensitivity * Time.deltaTime;

        xRot -= mouseY;

        // Pitch stops at ±89° so the view never flips past vertical.
        xRot = Mathf.Clamp(xRot, -89f, 89f);

        transform.localRotation = Quaternion.Euler(xRot, 0f, 0f);

        player.transform.Rotate(Vector3.up * mouseX);


    }

}
