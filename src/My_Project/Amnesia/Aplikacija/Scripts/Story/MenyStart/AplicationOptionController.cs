/*
 * Handles the options menu. Its buttons toggle sound and vibration in SoundManager and swap the
 * matching icon, change the language, rate the app, and read or store the player's name. Start
 * syncs the sound icon and selects the language button named after
 * GeneralGlobalVariables.strMyLanguage.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AplicationOptionController : MonoBehaviour
{

    public Image soundButton;
    public Image vibrateButton;
    public Image curentlanguageImage;
    public Transform btnLanguageHolder;

    public Sprite sprtSoundOn;
    public Sprite sprtSoundOff;
    public Sprite sprtVibrateOn;
    public Sprite sprtVibrateOff;

    #region Base methods

    void Awake()
    {
    }

    void Start()
    {
        SetStartSound();
        SetStartLanguage();
    }
    #endregion Base methods




    /// <summary>
    /// The clicked button's name is used as the language code, and its sprite becomes the
    /// current-language icon.
    /// </summary>
    public void SetLanguage(GameObject button)
    {
        Debug.Log("Jezik za namestanje: " + button.name);

        curentlanguageImage.sprite = button.GetComponent<Image>().sprite;
        LanguageManager.Instance.SetChangeLanguageSceneMenu(button.name);

        Amnesia.GlobalVariables.storyBook.ClearAllStoryItems(); // some data reading otherwise
    }

    void SetStartLanguage()
    {
        // Needs a child of btnLanguageHolder named exactly after the current language code;
        // otherwise Find returns null and this throws.
        GameObject _button = btnLanguageHolder.Find(GeneralGlobalVariables.strMyLanguage).gameObject;
        SetLanguage(_button);
    }


    /// <summary>
    /// Applies the stored state, while SetSound flips it. Both go through SetSoundOn or
    /// SetSoundOff, so the icon always matches SoundManager.
    /// </summary>
    public void SetStartSound()
    {
        if (!SoundManager.soundOn)
        {
            SetSoundOff();
        }
        else
        {
            SetSoundOn();
        }
    }
    public void SetSound()
    {
        if (SoundManager.soundOn)
        {
            SetSoundOff();
        }
        else
        {
            SetSoundOn();
        }
    }

    void SetSoundOn()
    {
        SoundManager.SoundOn();
        soundButton.sprite = sprtSoundOn;
    }

    void SetSoundOff()
    {
        SoundManager.SoundOff();
        soundButton.sprite = sprtSoundOff;
    }

    public void SetStartVibrate()
    {
        if (!SoundManager.vibrateOn)
        {
            SetVibrateOff();
        }
        else
        {
            SetVibrateOn();
        }
    }

    /// <summary>
    /// Flips vibration, while SetStartVibrate only applies the stored state; both keep the icon and
    /// SoundManager matched.
    /// </summary>
    public void SetVibrate()
    {
        if (SoundManager.vibrateOn)
        {
            SetVibrateOff();
        }
        else
        {
            SetVibrateOn();
        }
    }

    void SetVibrateOn()
    {
        SoundManager.VibrateOn();
        vibrateButton.sprite = sprtVibrateOn;
    }

    void SetVibrateOff()
    {
        SoundManager.VibrateOff();
        vibrateButton.sprite = sprtVibrateOff;
    }


    public void RateApp()
    {
        Amnesia.Aplikacija.Instance.Rate();
    }


    #region Name

    /// <summary>
    /// Stores whatever the label shows as the player's name. FormatLine and the answer buttons
    /// substitute it for "****".
    /// </summary>
    public void SetName(TextMeshProUGUI txtName)
    {
        Amnesia.GlobalVariables.SetMyName(txtName.text);
    }

    public void ShowName(TextMeshProUGUI txtName)
    {
        txtName.text = Amnesia.GlobalVariables.strMyName;
    }

    #endregion
}
