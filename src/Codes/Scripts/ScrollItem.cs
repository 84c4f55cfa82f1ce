/*
 * Base class for clickable list items that hold data of type T. On Start it takes the Button on
 * the same object, clears the listeners added in code and routes clicks to the subclass's OnClick.
 * Persistent listeners set in the inspector stay, and the two set methods switch one of them on or
 * off by index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public abstract class ScrollItem<T>  : MonoBehaviour
{
    public T data;
    protected Button button;
    
    /// <summary>
    /// Static, so it is shared by all items of the same T; each closed generic type has its own
    /// copy.
    /// </summary>
    public static GameObject lastCenaPressed;

    public abstract void OnClick();
    public abstract void SetData(object objData);
    public abstract void OnLanguageChange();
    public abstract void RefreshUnlockItemData();
    

    public void Start()
    {
        button = gameObject.GetComponent<Button>();
        ButtonSetup(button);        
    }
    protected void ButtonSetup(Button but)
    {
        // RemoveAllListeners removes only listeners added in code, so repeated calls leave exactly
        // one code handler.
        but.onClick.RemoveAllListeners();
        but.onClick.AddListener(() => { handleButton(); });
    }
    void handleButton()
    {
        Debug.Log("Button pressed!");
        OnClick();
    }
    public void setOnOnClickAction(int index)
    {
        // button is assigned in Start, so this requires Start to have run; index counts only the
        // persistent listeners set in the inspector.
        button.onClick.SetPersistentListenerState(index, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
    }
    public void setOffOnClickAction(int index)
    {
        button.onClick.SetPersistentListenerState(index, UnityEngine.Events.UnityEventCallState.Off);
    }

    public void ResetCenaAnimator()
    {
        Debug.Log("ResetCenaAnimator()");
    }

}
