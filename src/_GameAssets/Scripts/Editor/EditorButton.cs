/*
 * Drives the look of one editor tab button. ChangeMode swaps the background sprite and the detail
 * colour between their selected and unselected values, and shows or hides the linked EditorScroll
 * to match.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Amnesia
{
	[RequireComponent(typeof(UnityEngine.UI.Button))]
	public class EditorButton : MonoBehaviour
	{
		private bool selectedMode;
		public bool invokeClick;
		
		[Header("Images")]
		public Image buttonBackground;
		public Image buttonDetail;

		[Header("Sprites")]
		public Sprite unselectedBackgroundSprite;
		public Sprite selectedBackgroundSprite;
		
		[Header("Colors")]
		public Color unselectedDetailSprite;
		public Color selectedDetailSprite;
		
		[Header("MyScroll")]
		public EditorScroll myScroll;
		
		/// <summary>
		/// When invokeClick is set, this fires the sibling Button's onClick once at startup, so
		/// whatever listeners are wired to it run as if clicked.
		/// </summary>
		void Start()
		{
			if(invokeClick)
			{
				GetComponent<Button>().onClick.Invoke();
			}
		}
		
		/// <summary>
		/// Whichever branch runs, all three targets are updated, so the button's look and the
		/// scroll's visibility always agree with selectedMode.
		/// </summary>
		public void ChangeMode(bool selected)
		{
			selectedMode = selected;
			if(selectedMode)
			{
				buttonBackground.sprite = selectedBackgroundSprite;
				buttonDetail.color = selectedDetailSprite;
				myScroll.ToggleScroll(true);
			}
			else
			{
				buttonBackground.sprite = unselectedBackgroundSprite;
				buttonDetail.color = unselectedDetailSprite;
				myScroll.ToggleScroll(false);
			}
		}
	}
}
