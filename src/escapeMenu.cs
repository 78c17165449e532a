/*
 * Tab toggles an in-game menu. Opening it disables mouse look and frees and shows the cursor, and
 * closing it reverses each step and locks the cursor again.
 */
using UnityEngine;

public class escapeMenu : MonoBehaviour
{
    public bool escapeMenuToggled;
    public GameObject menu;
    public LookController lookController;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            // Only the flag picks the branch; the menu's actual active state is never read.
            if(escapeMenuToggled)
            {
                lookController.enabled = true;
                escapeMenuToggled = false;
                menu.SetActive(false);
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
            else
            {
                lookController.enabled = false;
                escapeMenuToggled = true;
                menu.SetActive(true);
                Cursor.lockState = CursorLockMode.Confined;
                Cursor.visible = true;
            }

            
        }
    }


}
