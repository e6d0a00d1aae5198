/*
 * Binds a UI Slider to one setting picked by type: music volume, sound volume or field of view.
 * Each handler writes the value into the game manager and saves the settings. It then shows the
 * value with two decimals in textObject, using the invariant culture. The music handler also
 * updates the audio manager's volume, and the FOV handler refreshes the main camera's cameraFOV.
 * Start loads the stored value into the slider and runs the handler once so the label matches.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Globalization;

public class slider : MonoBehaviour
{
    public gameManager myGameManager;
    public GameObject textObject;
    public string type;
    private AudioManager audioManager;
    private GameObject[] gameCamera;

    public void sliderMusic()
    {
        myGameManager.musicVolume = GetComponent<Slider>().value;
        myGameManager.SaveSettings();
        textObject.GetComponent<TextMeshProUGUI>().text = GetComponent<Slider>().value.ToString("F2", CultureInfo.InvariantCulture);
        audioManager.setMusicVolume();
    }

    public void sliderSound()
    {
        myGameManager.soundVolume = GetComponent<Slider>().value;
        myGameManager.SaveSettings();
        textObject.GetComponent<TextMeshProUGUI>().text = GetComponent<Slider>().value.ToString("F2", CultureInfo.InvariantCulture);
    }

    public void sliderFOV()
    {
        // Slider value v maps to a FOV of 5 + v × 0.5, so 30 gives 20. Start uses the inverse,
        // (FOV − 5) × 2.
        myGameManager.FOV = 5f + GetComponent<Slider>().value * 0.5f;
        myGameManager.SaveSettings();
        textObject.GetComponent<TextMeshProUGUI>().text = (5f + GetComponent<Slider>().value * 0.5f).ToString("F2", CultureInfo.InvariantCulture);

        if (gameCamera != null && gameCamera.Length > 0 && gameCamera[0].GetComponent<cameraFOV>() != null)
        {
            gameCamera[0].GetComponent<cameraFOV>().setFOV();
        }
    }

    public void clickSound()
    {
        audioManager.Play("button1", 1f);
    }

    public void hoverSound()
    {
        audioManager.Play("button-hover1", 1f);
    }

    void Start()
    {
        // Assigned before the handlers below run, because sliderMusic calls the audio manager.
        audioManager = AudioManager.instance;

        if (type == "Music")
        {
            GetComponent<Slider>().value = myGameManager.musicVolume;
            sliderMusic();
        }

        if (type == "Sound")
        {
            GetComponent<Slider>().value = myGameManager.soundVolume;
            sliderSound();
        }

        if (type == "FOV")
        {
            // Looked up only for the FOV slider; other sliders leave gameCamera null, which
            // sliderFOV checks before using it.
            gameCamera = GameObject.FindGameObjectsWithTag("MainCamera");
            GetComponent<Slider>().value = (myGameManager.FOV - 5f) * 2;
            sliderFOV();
        }
    }
}
