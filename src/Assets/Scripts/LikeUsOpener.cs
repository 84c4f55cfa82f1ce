/*
 * One call flips the animator's isOpen bool, opening or closing the panel.
 */
using UnityEngine;

public class LikeUsOpener : MonoBehaviour {

	public Animator likeUsAnimator;

	public void OpenCloseLikeUs()
	{
		bool isOpen = likeUsAnimator.GetBool ("isOpen");
		likeUsAnimator.SetBool ("isOpen", !isOpen);
	}
}
