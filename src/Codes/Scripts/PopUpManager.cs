/*
 * Drives one popup that shows either an update prompt or a finish-previous prompt. It switches
 * which button pair is visible, sets the message from LanguageManager, and has the canvas
 * MenuManager play this object's open animation.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class PopUpManager : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI textMessage;
    [SerializeField] public Button btnUpdate, btnUpdateClose, btnPrevious, btnClosePrevious, btnPlay;
    public void ShowPopUpMenu()
    {
        GameObject.Find("Canvas").GetComponent<MenuManager>().PlayOpenAnimation(gameObject.GetComponent<Animator>());
    }

    public void ShowUpdate()
    {
        // DisableAll runs first so only this mode's button pair is visible; btnPlay is left as it
        // is.
        DisableAll();
        btnUpdate.gameObject.SetActive(true);
        btnUpdateClose.gameObject.SetActive(true);


        ShowPopUpMenu();
        textMessage.text = LanguageManager.updatePopUp;
    }
    public void ShowFinishPrevious()
    {
        DisableAll();
        btnPrevious.gameObject.SetActive(true);
        btnClosePrevious.gameObject.SetActive(true);

        ShowPopUpMenu();
        textMessage.text = LanguageManager.completPrevious;
    }

    public void ConfirmFinishPrevios()
    {
        // Fires btnPlay's click handlers from code, running whatever play action that button is
        // wired to.
        btnPlay.onClick.Invoke();
    }
    public void DisableAll()
    {
        btnUpdate.gameObject.SetActive(false);
        btnUpdateClose.gameObject.SetActive(false);

        btnPrevious.gameObject.SetActive(false);
        btnClosePrevious.gameObject.SetActive(false);
    }
}
