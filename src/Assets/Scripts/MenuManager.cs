/*
 * Opens and closes menu panels by setting the Animator bool named by openParameter. Opening first
 * activates the panel's GameObject. When PlayOpenAnimation opens a new menu, it closes the
 * previous one. A panel whose Animator has no controller is simply shown, and when closed it is
 * deactivated instead of animated.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    // the animators' bool that opens (true) and closes (false) a menu
    const string openParameter = "isOpen";

    private Animator currentOpen;

    public void PlayOpenAnimation(Animator anim)
    {
        // Reopening the same Animator skips the close, so its bool is not switched off and on
        // again. currentOpen is not cleared when a panel is closed directly, so it can still refer
        // to a closed menu.
        if (currentOpen != null && currentOpen != anim)
        {
            PlayStopSingleAnimaton(currentOpen);
        }
        currentOpen = anim;
        PlayOpenSingleAnimaton(anim);
    }

    // returns false when there is no animation to wait for
    public bool PlayOpenSingleAnimaton(Animator anim)
    {
        if (anim == null)
        {
            return false;
        }
        anim.gameObject.SetActive(true);
        if (anim.runtimeAnimatorController == null)
        {
            return false;
        }
        anim.SetBool(openParameter, true);
        return true;
    }

    public void PlayStopSingleAnimaton(Animator anim)
    {
        if (anim == null)
        {
            return;
        }
        if (anim.runtimeAnimatorController == null)
        {
            anim.gameObject.SetActive(false);
            return;
        }
        anim.SetBool(openParameter, false);
    }
}
