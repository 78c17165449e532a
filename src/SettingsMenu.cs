using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    public int sens;

    public Slider mainSlider;


    public void SetSens(int x)
    {
        PlayerPrefs.SetInt("Sensitivity", x);
    }

    public void Update()
    {
        // Mirrors the stored value every frame.
        sens = PlayerPrefs.GetInt("Sensitivity");
    }

    
    public void Start()
    {

      

        //Adds a listener to the main slider and invokes a method when the value changes.
        mainSlider.onValueChanged.AddListener(delegate {

            ValueChangeCheck();
            });

       
    }

    public void ValueChangeCheck()
    {

        // The slider value is truncated to int; LookController reads the same key at Start.
        SetSens((int)mainSlider.value);
    }
}
