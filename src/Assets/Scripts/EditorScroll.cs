/*
 * Fades a CanvasGroup panel in or out over frames and allows clicks only while the panel is fully
 * shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Amnesia
{
    [RequireComponent(typeof(CanvasGroup))]
    public class EditorScroll : MonoBehaviour
    {
        [HideInInspector]
        public CanvasGroup myVisibility;
        /// <summary>
        /// Alpha change per second. At 1 a full fade takes about one second; at 2, about half a
        /// second.
        /// </summary>
        public float animationSpeed = 1;       

        private void Awake()
        {
            myVisibility = GetComponent<CanvasGroup>();
        }

        public void ToggleScroll(bool open)
        {
            // Stops any running fade first, so an open and a close never adjust alpha at the same
            // time.
            StopAllCoroutines();
            if (open)
            {
                StartCoroutine(OpenScroll());
            }
            else
            {
                StartCoroutine(CloseScroll());
            }
        }

        private IEnumerator OpenScroll()
        {
            while (myVisibility.alpha < 1)
            {
                myVisibility.alpha += Time.deltaTime * animationSpeed;
                yield return null;
            }
            myVisibility.blocksRaycasts = true;
            myVisibility.interactable = true;
        }

        private IEnumerator CloseScroll()
        {
            // Input is cut before fading out starts, while opening enables it only after alpha
            // reaches 1.
            myVisibility.blocksRaycasts = false;
            myVisibility.interactable = false;
            while (myVisibility.alpha > 0)
            {
                myVisibility.alpha -= Time.deltaTime * animationSpeed;
                yield return null;
            }
        }
    }
}
