/*
 * Handles entering and leaving scenes from each scene's UI root. Awake sends the game to MainMenu
 * if another scene loads first. Otherwise it caches MenuManager and finds the TransitionCover, or
 * on MainMenu opens the start-language screen when needed. Start then sets up the scene and may
 * show an ad. Outside MainMenu, each GoTo method stores a target code in
 * GlobalVariables.isNextScene (0 home, 1 next, 2 end menu, 3 editor) and plays the cover's closing
 * animation. The matching AfterAnim method performs the LoadScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Amnesia
{
	public class ScenaControler : MonoBehaviour {

		MenuManager _menuManager;
		GameObject blackCover;

		public Button btnRemoveAds;
		public Button btnRestore;
		ScrollManager scrollManager;
		public GameObject editorButton;

		void Awake()
		{
			// Unused assets are released each time a scene with this controller wakes.
			Resources.UnloadUnusedAssets ();
			bool loadingMainMenu = false;
			// If the first scene loaded is not MainMenu, MainMenu is loaded instead and setup is
			// skipped. The flag is set true below, so this redirect happens only on the first
			// load.
			if (GlobalVariables.isFirstSceneLoaded == false) {
				if (SceneManager.GetActiveScene().name != "MainMenu") {
					SceneManager.LoadScene ("MainMenu");
					loadingMainMenu = true;
				}
			}

			if (!loadingMainMenu) {
				_menuManager = gameObject.GetComponent<MenuManager> ();

				if (SceneManager.GetActiveScene().name != "MainMenu") {
					blackCover = transform.Find ("Panel/TransitionCover").gameObject;	

				} else {
					if (GlobalVariables.ShowStartLanguage ()) {
						Debug.Log ("Prikazujem startni screen za jezike!!!");
						// Opens the start-language screen; while it is up, PlayBtn is dimmed to
						// 0.1 alpha and NativeAdsHolder is hidden.
						Animator animStart = transform.Find ("StartLanguage").GetComponent<Animator> ();
						GetComponent<MenuManager> ().PlayOpenAnimation (animStart);
						//disabluj dugme start play
						transform.Find ("MainMenu/PlayBtn").GetComponent<CanvasGroup> ().alpha = 0.1f;
						transform.Find ("MainMenu/NativeAdsHolder").gameObject.SetActive (false);

					} 
				}
			}
			GlobalVariables.isFirstSceneLoaded = true;
			Debug.Log ("Application.loadedLevelName = " + SceneManager.GetActiveScene().name);
		}

		void Start()
		{
			// Null after the Awake redirect, so Start does nothing in a scene that is about to be
			// replaced.
			if (_menuManager == null) {
				return;
			}
			if (SceneManager.GetActiveScene().name == "MainMenu") {		
				SetRemoveAds ();
			} else {
				_menuManager.PlayOpenSingleAnimaton (blackCover.GetComponent<Animator> ());

				// Dugme refresha interfejsa
				if (SceneManager.GetActiveScene().name == "EndMenu") {
					// On EndMenu, the current chapter is marked free to unlock and its data is
					// bound to ButtonEmptyEnd.
					int currentChapter = GlobalVariables.storyBook.GetCurrentNumOfChapter ();
					Transform firstButtonContinue = transform.Find ("MainMenu/ButtonEmptyEnd");
					GlobalVariables.storyBook.SetChapterFreeToUnlock (currentChapter);
					firstButtonContinue.GetComponent<ScrolItemChapter> ().SetData (GlobalVariables.storyBook.listChapter [currentChapter]);				
				} 

				// A "Click" ad is shown unless there is no current story scene, the scene is
				// flagged isFirst, or this is EditorCharacter.
				if (GlobalVariables.storyBook.GetCurrentScene () != null && GlobalVariables.storyBook.GetCurrentScene ().isFirst == false) {
					if (SceneManager.GetActiveScene ().name != "EditorCharacter") {					
						ZenvirixCMS.Instance.ShowAd ("Click");
					}
				}
			}

		}


		public void SetRemoveAds()
		{

			// On MainMenu both purchase buttons are always hidden.
			if (SceneManager.GetActiveScene().name == "MainMenu") {
				btnRemoveAds.gameObject.SetActive (false);
				btnRestore.gameObject.SetActive (false);
			}

		}


		public void GoToNextScene() 
		{
			// Outside MainMenu the load waits for the cover animation; on MainMenu it happens at
			// once.
			if (SceneManager.GetActiveScene().name != "MainMenu") {
				GlobalVariables.isNextScene = 1;
				_menuManager.PlayStopSingleAnimaton (blackCover.GetComponent<Animator> ());
			} else {
				GoToNextSceneAfterAnima ();
			}
		}

		public void GoToNextSceneAfterAnima() {
			int nextScene = GlobalVariables.storyBook.GetCurrentNumOfScene ();


			// nextScene is used only in the log below, where values outside 0 to 8 show as 0; the
			// scene loaded is named by the current story scene.
			if (nextScene < 0 || nextScene > 8) {
				nextScene = 0;
			}

			SceneManager.LoadScene (GlobalVariables.storyBook.GetCurrentScene ().nameScene);

			Debug.Log ("Application.LoadLevel - scene_" + nextScene);
		}

		public void GoToHome()
		{
			GlobalVariables.isNextScene = 0;
			_menuManager.PlayStopSingleAnimaton (blackCover.GetComponent<Animator> ());

			// Progress is saved right after the closing animation starts.
			Aplikacija.Instance.SaveProgress ();
		}

		public void GoToHomeAfterAnim(){
			SceneManager.LoadScene ("MainMenu");
		}

		public void GoToEditorCharacter()
		{
			GlobalVariables.isNextScene = 3;
			_menuManager.PlayStopSingleAnimaton (blackCover.GetComponent<Animator> ());

			Aplikacija.Instance.SaveProgress ();
		}

		public void GoToEditorCharacterAfterAnim(){
			SceneManager.LoadScene ("EditorCharacter");
		}


		public void GoToEndMenu()
		{
			GlobalVariables.isNextScene = 2;
			_menuManager.PlayStopSingleAnimaton (blackCover.GetComponent<Animator> ());
		}

		public void GoToEndMenuAfterAnim(){
			SceneManager.LoadScene ("EndMenu");
		}


		public void ShowInsertName()
		{
			Debug.Log ("Prikazujem screen za ubacivanje!!!");			
			Animator animInsertName = transform.Find ("InsertName").GetComponent<Animator> ();
			GetComponent<MenuManager> ().PlayOpenAnimation (animInsertName);
		}

		public void SetScrollChapters()
		{
			if (scrollManager == null) {
				// Looked up once and cached; a missing ScrollManager is logged and the scroll is
				// not opened.
				scrollManager = transform.Find ("Chapters/Holder_Chapters/ChapterScroll/Scroll").GetComponent<ScrollManager> ();
				if (scrollManager == null) {
					Debug.LogError ("Ne mogu da pronadjem objekat Chapters/ChapterScroll/Scroll");
					return;
				}
			}
			scrollManager.OpenScroll ("Chapter");
		}

		public void RefreshChapterInterface()
		{
			if (SceneManager.GetActiveScene().name == "MainMenu") {
				SetScrollChapters ();				
			} else if (SceneManager.GetActiveScene().name == "EndMenu"){
				Transform firstButtonContinue = transform.Find ("MainMenu/ButtonEmptyEnd");
				// EndMenu refreshes its single chapter button instead of the chapter scroll.
				firstButtonContinue.GetComponent<ScrolItemChapter> ().OnStatusChange ();
			} 
		}

		public void ShowEditorButton(string isOn)
		{
			// Only the exact text "On" shows the button; any other string hides it.
			if(isOn == "On")
			{
				editorButton.SetActive(true);
			}
			else
			{
				editorButton.SetActive(false);
			}
		}

	}
}
