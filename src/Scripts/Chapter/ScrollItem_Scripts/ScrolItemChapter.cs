/*
 * Drives one chapter entry in the scroll list. SetData fills its thumbnail and label from a
 * StoryChapter, and OnStatusChange switches the visuals for the chapter's state. FreeToUnlock
 * chapters run a countdown: SetDurationTime reads the remaining seconds, updates the slider and
 * text, and reschedules itself through RefreshUnlockTime until the time runs out. It then unlocks
 * the chapter and redraws both the entry and the preview. Clicks either hand the chapter to
 * ChapterPreview or, for end entries, act on it directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

using Amnesia;

namespace Amnesia
{
    public class ScrolItemChapter : ScrollItem<StoryChapter>
    {
        /// <summary>
        /// Seconds between countdown updates; dropped to 1 once under an hour remains, and never
        /// raised again for this entry.
        /// </summary>
        float refreshrate = 60f;
        public bool isEndChapter;

        /// <summary>
        /// Assigned by Scroll.AddButton before SetData runs.
        /// </summary>
        public Material lockedMaterial;
        public Material unlockedMaterial;

        public void Start()
        {
            base.Start();

        }

        /// <summary>
        /// Normal entries open the preview; a FreeToUnlock one also saves its zero-based reward
        /// index and requests the reward ad at once. Entries flagged isEndChapter skip the preview
        /// and take the same per-state actions as ChapterPreview.playChapter.
        /// </summary>
        public override void OnClick()
        {
            Debug.Log("Klikno na ItemChapter "+data.name);
            if (!isEndChapter)
            {
                ChapterPreview.instance.SetStoryChapter(data, this);

                switch (data.state)
                {
                    case GlobalEnum.ChapterStatus.FreeToUnlock:
                        
                        PlayerPrefs.SetInt("ChapterReward", int.Parse(data.name) - 1);
                        PlayerPrefs.Save();
                        ZenvirixCMS.Instance.FlurryEvent("GetReward" + data.name);
                        ZenvirixCMS.Instance.ShowAd("Reward");
                        break;
                    default:
                        break;
                }
            }
            else
            {


                switch (data.state)
                {
                    case GlobalEnum.ChapterStatus.Unlock:
                        GlobalVariables.SetChapterStory(int.Parse(data.name) - 1);
                        GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToNextScene();
                        break;
                    case GlobalEnum.ChapterStatus.FreeToUnlock:
                        PlayerPrefs.SetInt("ChapterReward", int.Parse(data.name) - 1);
                        PlayerPrefs.Save();
                        ZenvirixCMS.Instance.FlurryEvent("GetReward" + data.name);
                        ZenvirixCMS.Instance.ShowAd("Reward");
                        break;
                    case GlobalEnum.ChapterStatus.Lock:
                        if (GlobalVariables.strMyName == "TestericLock")
                        {
                            GlobalVariables.storyBook.SetChapterUnlock(data);
                            OnStatusChange();
                        }
                        else if (SceneManager.GetActiveScene().name == "MainMenu")
                        {
                            GameObject.Find("Canvas").transform.Find("PopUp").GetComponent<PopUpManager>().ShowFinishPrevious();
                        }
                        break;                    
                    case GlobalEnum.ChapterStatus.End:
                        break;
                    case GlobalEnum.ChapterStatus.Promotion:
                        if (data.name == "teenStory")
                        {
                            ZenvirixCMS.Instance.FlurryEvent("Promotion_Teen");
                        }
                        else
                        {
                            ZenvirixCMS.Instance.FlurryEvent("Promotion_Vampire");
                        }
                        Application.OpenURL(data.linkgp);

                        break;
                    default:
                        
                        break;
                }
            }
        }
        /// <summary>
        /// Called by SendMessage right after AddComponent, before Unity has run Start, so Start is
        /// called here while the inherited button is still unset. The cast throws
        /// InvalidCastException for anything but a StoryChapter.
        /// </summary>
        public override void SetData(System.Object objData)
        {
            data = (StoryChapter)objData;
            if (button == null)
            {
                Start();
            }

           // Thumbnail comes from ScrollManager's static dictionary under chapter_ plus the name,
           // so ScrollManager must have run Awake first.
           button.transform.Find("Chapter_Img").GetComponent<Image>().sprite = ScrollManager.dicSpriteChapterThumb["chapter_" + data.name];

            // Promotion and End entries show their localized title; all others show the localized
            // chapter word followed by the name, e.g. Chapter 4.
            switch (data.state)
            {
                case GlobalEnum.ChapterStatus.Promotion:
                    button.transform.Find("Chapter/Text").GetComponent<TextMeshProUGUI>().text = data.dicNameLanguages[GeneralGlobalVariables.strMyLanguage];
                    button.transform.Find("Chapter/TextLock").GetComponent<TextMeshProUGUI>().text = data.dicNameLanguages[GeneralGlobalVariables.strMyLanguage];
                    break;
                case GlobalEnum.ChapterStatus.End:
                    button.transform.Find("Chapter/Text").GetComponent<TextMeshProUGUI>().text = data.dicNameLanguages[GeneralGlobalVariables.strMyLanguage];
                    button.transform.Find("Chapter/TextLock").GetComponent<TextMeshProUGUI>().text = data.dicNameLanguages[GeneralGlobalVariables.strMyLanguage];
                    break;
                default:
                    button.transform.Find("Chapter/Text").GetComponent<TextMeshProUGUI>().text = LanguageManager.chapter+" " + data.name;
                    button.transform.Find("Chapter/TextLock").GetComponent<TextMeshProUGUI>().text = LanguageManager.chapter + " " + data.name;
                    break;
            }
            

            OnStatusChange();

            
        }
        public void OnStatusChange()
        {
            // The empty Unlock case falls through to Promotion, so both get the unlocked look and
            // stop any running countdown.
            switch (data.state)
            {
                case GlobalEnum.ChapterStatus.Unlock:

                   
                case GlobalEnum.ChapterStatus.Promotion:
                    button.transform.Find("Slider").gameObject.SetActive(false);
                    button.transform.Find("Chapter/ButtonWatchVideo").gameObject.SetActive(false);
                    button.transform.Find("Chapter_Img").GetComponent<Image>().material = unlockedMaterial;
                    button.transform.Find("Chapter/Text").gameObject.SetActive(true);
                    button.transform.Find("Chapter/TextLock").gameObject.SetActive(false);
                    StopCoroutine("RefreshUnlockTime");
                    break;
                // Locked material with the slider and watch-video button visible; SetDurationTime
                // starts the countdown.
                case GlobalEnum.ChapterStatus.FreeToUnlock:
                    button.transform.Find("Slider").gameObject.SetActive(true);
                    button.transform.Find("Chapter/ButtonWatchVideo").gameObject.SetActive(true);
                    button.transform.Find("Chapter_Img").GetComponent<Image>().material = lockedMaterial;
                    button.transform.Find("Chapter/Text").gameObject.SetActive(false);
                    button.transform.Find("Chapter/TextLock").gameObject.SetActive(true);
                    SetDurationTime();
                    break;
                case GlobalEnum.ChapterStatus.Lock:
                    button.transform.Find("Slider").gameObject.SetActive(false);
                    button.transform.Find("Chapter/ButtonWatchVideo").gameObject.SetActive(false);
                    button.transform.Find("Chapter_Img").GetComponent<Image>().material = lockedMaterial;
                    button.transform.Find("Chapter/Text").gameObject.SetActive(true);
                    button.transform.Find("Chapter/TextLock").gameObject.SetActive(false);
                    break;
                // End entries are made non-interactable but drawn with the unlocked material.
                case GlobalEnum.ChapterStatus.End:
                    button.interactable = false;
                    button.transform.Find("Slider").gameObject.SetActive(false);
                    button.transform.Find("Chapter/ButtonWatchVideo").gameObject.SetActive(false);                    
                    button.transform.Find("Chapter_Img").GetComponent<Image>().material = unlockedMaterial;
                    button.transform.Find("Chapter/Text").gameObject.SetActive(true);
                    button.transform.Find("Chapter/TextLock").gameObject.SetActive(false);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Both hooks are empty, so the language and price messages sent by Scroll have no effect
        /// on chapter entries.
        /// </summary>
        public override void OnLanguageChange()
        {
        }

        public override void RefreshUnlockItemData()
        {
        }
       
        /// <summary>
        /// Started by name so OnStatusChange can stop it by name; each run calls SetDurationTime,
        /// which starts the next run, forming a chain.
        /// </summary>
        IEnumerator RefreshUnlockTime()
        {
            yield return new WaitForSeconds(refreshrate);
            SetDurationTime();
        }
        public void SetDurationTime()
        {
            NotificationLogic notifScript = ZenvirixCMS.Instance.gameObject.GetComponent<NotificationLogic>();

            // Remaining seconds until unlock, as reported by NotificationLogic.
            int unlockTime = notifScript.CheckChapterTime(data.name);
            
            // Zero or less unlocks the chapter, redraws this entry and refreshes the preview if it
            // shows the same chapter; no new wait is started, so the chain ends.
            if (unlockTime <= 0)
            {
                GlobalVariables.storyBook.SetChapterUnlock(data);
                OnStatusChange();
                if (ChapterPreview.instance != null)
                {
                    ChapterPreview.instance.CheckIfNeedUpdate(data, this);
                }
            }
            else
            {
                button.transform.Find("Slider/TextTime").GetComponent<TextMeshProUGUI>().text = notifScript.GetFormatedTime(unlockTime);
                // Progress is the elapsed share of the full duration, floored at 0.05. With 7200 s
                // total and 5400 left it is 0.25; with 7100 left it is about 0.014, raised to
                // 0.05.
                float progress = 1 - ((float)unlockTime / notifScript.GetChapterDurationInSeconds(data.name));
                progress = (progress < 0.05f) ? 0.05f : progress;
                button.transform.Find("Slider").GetComponent<Slider>().value = progress;
                // Under an hour the display updates every second, e.g. 3599 left switches to 1 s
                // steps.
                if (unlockTime < 3600)
                {
                    refreshrate = 1;
                }
                StartCoroutine("RefreshUnlockTime");
            }
        }
    }
}
