/*
 * Scene-level app controller exposed as a lazily found singleton. In the MainMenu scene it builds
 * the story book on Awake and, on Start, shows the update popup once when a PlayerPrefs flag is
 * set. It saves progress whenever the app is paused. It also gives UI buttons entry points for
 * store links, social pages, purchases, analytics, click sounds and scene loading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Amnesia
{
    public class Aplikacija : MonoBehaviour
    {
        private static Aplikacija instance;

        public static Aplikacija Instance
        {
            get
            {
                // Searches the scene on first access and caches the result. If no Aplikacija
                // exists, it returns null and searches again on the next access.
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(Aplikacija)) as Aplikacija;
                }
                return instance;
            }
        }

        public string rateUrlGooglePlay;
        public string rateUrlAppStore;

        public string moreGamesUrlGooglePlay;
        public string moreGamesUrlAppStore;

        void Awake()
        {

            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                GlobalVariables.SetStoryBook();
            }
        }

        // Use this for initialization
        void Start(){

            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                // The flag is deleted and saved right after showing, so the popup appears once per
                // setting of the key.
                if (PlayerPrefs.HasKey("ShowPopUpUpdate"))
                {
                    GameObject.Find("Canvas").transform.Find("PopUp").GetComponent<PopUpManager>().ShowUpdate();
                    PlayerPrefs.DeleteKey("ShowPopUpUpdate");
                    PlayerPrefs.Save();
                }
            }
        }

        #region PanelMenu

        public void Rate()
        {
            Application.OpenURL(rateUrlGooglePlay);
        }

        public void MoreGames()
        {
            Application.OpenURL(moreGamesUrlGooglePlay);
        }

        public void LikeUsOnFacebook()
        {
            Application.OpenURL("https://facebook.example/studio-page/");
        }

        public void LikeUsOnYoutube()
        {
            Application.OpenURL("https://youtube.example/channel/studio-channel");
        }

        public void LikeUsOnTwitter()
        {
            Application.OpenURL("https://twitter.example/studio-page");
        }

        public void LikeUsOnInstagram()
        {
            Application.OpenURL("https://instagram.example/studio-page/");
        }

        public void LikeUsOnVK()
        {
            Application.OpenURL("https://vk.example/studio-page");
        }

        #endregion

        private void OnApplicationPause(bool pauseStatus)
        {
            // Progress is saved when the app goes to the background; resuming only logs.
            if (pauseStatus)
            {
                Debug.Log("Out of game");
                SaveProgress();
            }
            else
            {
                Debug.Log("Back to game");
            }
        }

        public void SaveProgress()
        {
            Debug.Log("...Save progress..");

            GlobalVariables.SaveCurrentProgress();
        }

        //Presentation button in presentation section
        public void PlayVideo()
        {
            ZenvirixCMS.Instance.StartCMSAction("Video");
        }

        //flurry analytics
        public void FlurryEvent(string logEvent)
        {
            ZenvirixCMS.Instance.FlurryEvent(logEvent);
        }

        //flurry analytics
        public void FlurryEventFromEndMenu(string logEvent)
        {
            // Appends the current chapter number to the event name. For example, the event end
            // with chapter 3 becomes end3.
            int numOfChapter = GlobalVariables.storyBook.GetCurrentNumOfChapter();

            ZenvirixCMS.Instance.FlurryEvent(logEvent+numOfChapter.ToString());
        }

        public void SoundClick()
        {
            SoundManager.PlayClickInterface();
        }
        public void SoundChoiceser()
        {
            SoundManager.PlayClickChoiceser();
        }
        public void SoundNext()
        {
            SoundManager.PlayClickNext();
        }

        public void UnlockAll()
        {
            ZenvirixCMS.Instance.BuyUnlockAll();
        }

        public void RemoveAds()
        {
            ZenvirixCMS.Instance.BuyRemoveAds();
        }

        public void Restore()
        {
            ZenvirixCMS.Instance.Restore();
        }


        public void SetPivotPanel(RectTransform rect)
        {
            // Puts the pivot at the horizontal centre and at 40% of the panel's height.
            rect.pivot = new Vector2(0.5f, 0.4f);
        }

        public void GoToStart() {
            // Scenes are loaded by name, so each must be included in the build settings.
            SceneManager.LoadScene("MainMenu");
        }

        public void GoToEditor()
        {
            SceneManager.LoadScene("EditorCharacter");
        }

        public void GoToUnityChan()
        {
            SceneManager.LoadScene("UnityChan");
        }
    }
}
