/*
 * Manages the entries of a horizontal scroll list by cloning a hidden child named ButtonEmpty for
 * each entry and attaching a data component chosen by type name. AddList clears the old children
 * and adds one entry per data object. It also raises a flag that LateUpdate consumes once per
 * frame, forwarding language or price refreshes by SendMessage to every non-template child.
 * ScrollToLast picks the chapter to focus and hands it to ChapterPreview, and ScrollToPosition
 * then shifts the content left by that chapter's computed offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Amnesia;
using TMPro;

namespace Amnesia
{
    public class Scroll : MonoBehaviour
    {
        /// <summary>
        /// Source for every clone; hidden in Awake and skipped by name in each loop over the
        /// children.
        /// </summary>
        protected GameObject buttonEmpty;
        public bool refreshLaguage;
        public bool refreshPrice;

        public Material lockedMaterial;
        public Material unlockedMaterial;

        /// <summary>
        /// True from AddList until ClearFlag runs two seconds later; ScrollingFromUpdate returns
        /// early while it is set.
        /// </summary>
        protected bool onClear;
        private bool inScrollFunction;
        private bool isCalled;

        private string tempNameScrollTo = string.Empty;

        /// <summary>
        /// Needs a child called ButtonEmpty and a parent with a ScrollRect, or these lines throw.
        /// Scroll movement only sets a flag, leaving the work to LateUpdate.
        /// </summary>
        public void Awake()
        {
            buttonEmpty = transform.Find("ButtonEmpty").gameObject;
            buttonEmpty.SetActive(false);


            //add event when value Changed from scroller
            transform.parent.GetComponent<ScrollRect>().onValueChanged.AddListener(delegate (Vector2 position) { OnScrolling(); });
        }
        /// <summary>
        /// Each flag is cleared before its work runs, so a request raised during the loop stays set
        /// for the next frame.
        /// </summary>
        private void LateUpdate()
        {
            if (refreshLaguage)
            {
                refreshLaguage = false;
                foreach (Transform child in transform)
                {
                    if (child.name != "ButtonEmpty")
                    {
                        child.SendMessage("OnLanguageChange");
                    }
                }
            }
            if (isCalled)
            {
                isCalled = false;
                ScrollingFromUpdate();
            }

            if (refreshPrice)
            {
                refreshPrice = false;
                foreach (Transform child in transform)
                {
                    if (child.name != "ButtonEmpty")
                    {
                        child.SendMessage("RefreshUnlockItemData");
                    }
                }
            }
        }

        /// <summary>
        /// Tells the Canvas's NativeManager to drop its entry, then destroys every non-template
        /// child; Unity defers Destroy to the end of the frame, so those children still show up in
        /// loops run later in the same frame.
        /// </summary>
        public void ClearScroll()
        {
            for (int i = 0; inScrollFunction && i < 1000; i++)
            {
                
            }
            GameObject.Find("Canvas").GetComponent<NativeManager>().ScrollClearItem();

			foreach (Transform child in transform)
            {
                if (child.name != "ButtonEmpty")
                {
                    Debug.Log("DestroyItem");
                    Destroy(child.gameObject);
                }
            }
        }

        void ClearFlag()
        {
            Debug.Log("ClearFlag");
            onClear = false;
            OnScrolling();
        }

        public GameObject AddButton()
        {
            // After reparenting, the template's local scale is copied back because SetParent keeps
            // world scale by default.
            GameObject button = Instantiate(buttonEmpty, buttonEmpty.transform.position, buttonEmpty.transform.rotation);
            button.SetActive(true);
            button.transform.SetParent(transform);
            button.transform.localScale = buttonEmpty.transform.localScale;

            return button;
        }
        public void AddButton(string componentName, System.Object data)
        {
            GameObject button = AddButton();
            // Type.GetType needs the namespace-qualified name, as in Amnesia.ScrolItemChapter; an
            // unknown name yields a null type and the component is not added.
            button.AddComponent(System.Type.GetType(componentName));

           
            // Materials are assigned before SetData because SetData calls OnStatusChange, which
            // puts one of them on the thumbnail.
            if (componentName.CompareTo("Amnesia.ScrolItemChapter")==0)
            {
                button.GetComponent<ScrolItemChapter>().lockedMaterial = lockedMaterial;
                button.GetComponent<ScrolItemChapter>().unlockedMaterial = unlockedMaterial;
            }
           
            button.GetComponent(System.Type.GetType(componentName)).SendMessage("SetData", data);
        }
        public void Test(int num)
        {
            ClearScroll();
            for (int i = 0; i < num; i++)
            {   
                AddButton();
            }
        }
        /// <summary>
        /// Scroll handling is held off for two seconds while entries are rebuilt; refreshLaguage
        /// makes the next LateUpdate send OnLanguageChange to every new entry.
        /// </summary>
        public void AddList(string name, List<System.Object> listItems)
        {
            onClear = true;
            ClearScroll();
            foreach (System.Object item in listItems)
            {
                AddButton(name, item);
            }
            Invoke("ClearFlag", 2f);
            refreshLaguage = true;
        }

        public void OnScrolling()
        {
            isCalled = true;
        }
        void ScrollingFromUpdate()
        {
            if (onClear)
            {
                return;
            }
        }

        /// <summary>
        /// Walks chapters in order, stopping before the first End or Lock chapter and stopping on
        /// the first FreeToUnlock one. With Unlock, Unlock, FreeToUnlock, Lock the third is chosen;
        /// with Unlock, Lock the first. If the first chapter is End or Lock, the chosen chapter is
        /// null and the name stays empty.
        /// </summary>
        public void ScrollToLast()
        {

            tempNameScrollTo = string.Empty;
            StoryChapter tempChapter=null;
            foreach (StoryChapter chapter in GlobalVariables.storyBook.listChapter)
            {
                if (chapter.state == GlobalEnum.ChapterStatus.End || chapter.state == GlobalEnum.ChapterStatus.Lock)
                {
                    break;
                }
                tempNameScrollTo = chapter.name;
                tempChapter = chapter;
                if (chapter.state == GlobalEnum.ChapterStatus.FreeToUnlock)
                {                    
                    break;
                }
            }
            ChapterPreview.instance.SetStoryChapter(tempChapter,null);
            ScrollToPosition();
        }
        public void ScrollToPosition()
        {
           
            Debug.Log("ScrollToPosition : " + tempNameScrollTo);
            int chapterNum = -1;
            int.TryParse(tempNameScrollTo, out chapterNum);
            if (chapterNum > -1)
            {
                // Starts at the left padding and adds width plus spacing for each chapter entry
                // before the target. It subtracts width plus spacing for other visible
                // non-template children, then adds one spacing and subtracts a quarter of the last
                // preceding entry's width. With padding 20, spacing 10 and entries 100 wide,
                // targeting the third gives 20+110+110 = 240, then 240+10-25 = 225, so x becomes
                // -225.
                float spacing= GetComponent<HorizontalLayoutGroup>().spacing;

                float leftPadding = GetComponent<HorizontalLayoutGroup>().padding.left;
                float tempX = leftPadding;
                float halfItemWidth = 0;
                foreach (Transform child in transform)
                {
                    ScrolItemChapter scrollItem = child.GetComponent<ScrolItemChapter>();
                    if (scrollItem != null)
                    {
                        if (scrollItem.data.name != tempNameScrollTo)
                        {
                            halfItemWidth = child.GetComponent<RectTransform>().rect.width;
                            tempX += halfItemWidth + spacing;

                            halfItemWidth = (child.GetComponent<RectTransform>().rect.width / 2);
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if (child.name != "ButtonEmpty")
                    {
                        float itemwidth = child.GetComponent<RectTransform>().rect.width;
                        if (itemwidth > 0)
                        {
                            tempX += -(itemwidth + spacing);
                        }
                    }
                }
                tempX = tempX + spacing - (halfItemWidth / 2);
                Debug.Log("ScrollToPositionX : " + tempX);
                GetComponent<RectTransform>().anchoredPosition = new Vector2(-tempX, GetComponent<RectTransform>().anchoredPosition.y);
            }
        }

    }
}
