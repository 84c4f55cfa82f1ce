/*
 * Fills the Scroll component on the same object with chapter data and then scrolls to the chapter
 * to focus. OpenScrollAfter delays OpenScroll by a configured time. OpenScroll also starts a
 * coroutine that inserts a native ad entry and scrolls again a few frames later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Amnesia;

namespace Amnesia
{
    public class ScrollManager : MonoBehaviour
    {
        public Sprite[] spriteChapterThumb;
        /// <summary>
        /// Static, so ScrolItemChapter reads thumbnails through the class by sprite name; each
        /// Awake replaces it, and two sprites sharing a name make Add throw.
        /// </summary>
        public static Dictionary<string, Sprite> dicSpriteChapterThumb;
        Scroll scroll;
        public void Awake()
        {
            scroll = GetComponent<Scroll>();

            dicSpriteChapterThumb = new Dictionary<string, Sprite>();
            foreach (Sprite tempSprite in spriteChapterThumb)
            {
                dicSpriteChapterThumb.Add(tempSprite.name, tempSprite);
            }
        }
        public void OpenScrollAfter(string name)
        { 
            // Stopping by name cancels a wait started the same way, so only the latest request
            // opens.
            StopCoroutine("OpenScrollAfterCorutine");
            StartCoroutine("OpenScrollAfterCorutine",name);          
        }
        IEnumerator OpenScrollAfterCorutine(string name)
        {
            yield return new WaitForSeconds(GeneralGlobalVariables.timeForScrollRefresh);
            OpenScroll(name);
        }
        public void OpenScroll(string name)
        {
            bool addNativeAds = false;
            List<System.Object> tempList = new List<System.Object>();
            // Only Chapter is handled; any other name logs an error and leaves the list untouched.
            switch (name)
            {
                case "Chapter":
                    foreach (StoryChapter data in GlobalVariables.storyBook.listChapter)
                    {
                        tempList.Add(data);
                    }

                    scroll.AddList("Amnesia.ScrolItemChapter", tempList);
                    break;

                default:
                    Debug.LogError("Pozvana je kategorija sa razlicitim imenom: - " + name);
                    break;
            }

            if (!addNativeAds)
            {
                StartCoroutine("AddNativeAds");
            }
            scroll.ScrollToLast();
        }
        public System.Collections.IList createList(Type myType)
        {
            Type genericListType = typeof(List<>).MakeGenericType(myType);
            return (System.Collections.IList)Activator.CreateInstance(genericListType);
        }
        /// <summary>
        /// Inserts the ad one slot after the last unlocked chapter, e.g. at 3 when that chapter is
        /// at 2, then waits two frames before scrolling again with the ad among the children.
        /// </summary>
        IEnumerator AddNativeAds()
        {   
            yield return null;
            int tempIndexNative= GlobalVariables.GetLastUnlockChapterIndex();
            GameObject.Find("Canvas").GetComponent<NativeManager>().AddToScrollUI(gameObject, tempIndexNative+1);
            yield return null;
            yield return null;

            scroll.ScrollToLast();
        }


    }
}
