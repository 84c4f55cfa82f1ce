/*
 * Test and debug tools. Static helpers reset saved prefs, save screenshots, walk object
 * hierarchies looking for GUI controls, broken skinned meshes or spring components, and copy
 * script markup to the clipboard. On MainMenu an instance drives a test menu. It cycles a chapter,
 * lists that chapter's scenes on numbered buttons and jumps the story position. A jump writes the
 * position to both storyBook and PlayerPrefs.
 */
using Amnesia;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityChan;

namespace Amnesia
{
	public class HelpTest : MonoBehaviour {

		public int experience;

		private Button chapBtn;
		Dictionary<string, int> dicsShowStoryItem;
		/// <summary>
		/// -1 means no chapter chosen yet; being static, the choice survives scene reloads.
		/// </summary>
		static int chapNum = -1;

		public static void ResetPlayerPrefs()
		{
			Debug.Log ("ResetPlayerPrefs");
			// Wipes every saved preference and writes the change to disk at once.
			PlayerPrefs.DeleteAll ();
			PlayerPrefs.Save ();
		}

		public static void UnlockAll()
		{
			Debug.Log ("!!!Unlock All!!!");
		}

		public static void DailyRewardAllFinished()
		{
			Debug.Log ("!!! DailyRewardsAll !!!");
		}

		public static void SaveScreenShoot()
		{

			// Screenshots go into a DataSave folder under Application.dataPath, created when
			// missing.
			string pathScreens = Application.dataPath + "/DataSave";
			if (!System.IO.Directory.Exists (pathScreens)) {
				System.IO.Directory.CreateDirectory (pathScreens);
			}

			// The name joins unpadded date and time parts down to the second.
			string dataFilePath = Application.dataPath + "/DataSave/scr_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + ".png";
			Application.CaptureScreenshot (dataFilePath);
			Debug.Log ("--- TakeScreenShot : " + dataFilePath);
		}

		/// <summary>
		/// Recursive: every descendant, not the root itself, with a Button, Slider, ScrollRect or
		/// Scrollbar gets a ScrollBarDisableRotOfModel component.
		/// </summary>
		public static void AddScirptToGuiELements(GameObject root)
		{
			foreach (Transform childTransform in root.transform) {
				GameObject go = childTransform.gameObject;
				if ((go.transform.GetComponent<Button> () != null) || (go.transform.GetComponent<Slider> () != null) 
					|| (go.transform.GetComponent<ScrollRect> () != null) || (go.transform.GetComponent<Scrollbar> () != null)) {
					go.AddComponent<ScrollBarDisableRotOfModel> ();
				}
				AddScirptToGuiELements (go);
			}
		}

		/// <summary>
		/// Depth-first search for the first descendant whose SkinnedMeshRenderer bounds center has
		/// a NaN x; returns null if none is found.
		/// </summary>
		public static GameObject CheckInfinityError(GameObject root)
		{
			foreach (Transform childTransform in root.transform) {
				GameObject go = childTransform.gameObject;
				if (go.GetComponent<SkinnedMeshRenderer> () != null) {
					SkinnedMeshRenderer smr = go.GetComponent <SkinnedMeshRenderer> ();
					if (float.IsNaN (smr.bounds.center.x)) {
						return go;
					}
				}
				GameObject infinityError = CheckInfinityError (go);
				if (infinityError != null) {
					return infinityError;
				}
			}
			return null;
		}

		/// <summary>
		/// Depth-first search for the first descendant whose SpringManager has no actorPosition;
		/// returns null if none is found.
		/// </summary>
		public static GameObject CheckSpringManager(GameObject root)
		{
			foreach (Transform childTransform in root.transform) {
				GameObject go = childTransform.gameObject;
				if (go.GetComponent<SpringManager> () != null) {
					SpringManager sm = go.GetComponent <SpringManager> ();
					if (sm.actorPosition == null) {
						return go;
					}
				}
				GameObject springManager = CheckSpringManager (go);
				if (springManager != null) {
					return springManager;
				}
			}
			return null;
		}

		/// <summary>
		/// Negates stiffnessForce on every SpringBone below root, so two calls restore the original
		/// values.
		/// </summary>
		public static void ChangeStiffnessForce(Transform root)
		{
			foreach (Transform childTransform in root) {
				SpringBone sp = childTransform.GetComponent<SpringBone> ();
				if (sp != null) {
					sp.stiffnessForce = sp.stiffnessForce * -1; 
				} 
				ChangeStiffnessForce (childTransform);
			}
		}

		public void SetNextSceneParam(GameObject btnSceneIndex)
		{
			// The button's name is the scene index, so a button named "4" jumps to scene 4 of
			// chapter chapNum; a non-numeric name makes int.Parse throw.
			int buttonIndex = int.Parse(btnSceneIndex.name);

			GlobalVariables.storyBook.SetCurrentChapter (chapNum);
			GlobalVariables.storyBook.SetCurrentScene (buttonIndex);
			// Story item, answer and line restart at 0, -1 and 0, in memory and in PlayerPrefs
			// alike.
			GlobalVariables.storyBook.SetCurrentStoryItem (0);
			GlobalVariables.storyBook.SetCurrentAnswerIndex (-1);
			GlobalVariables.storyBook.SetCurrentLine (0);

			PlayerPrefs.SetInt ("currentChapter", chapNum);
			PlayerPrefs.SetInt ("currentScene", buttonIndex);
			PlayerPrefs.SetInt ("currentStoryItem", 0);
			PlayerPrefs.SetInt ("currentAnswer", -1);
			PlayerPrefs.SetInt ("currentLine", 0);
			PlayerPrefs.Save ();

			RefereshTestStoryItemBtn (buttonIndex);
		}

		public void SetNextSceneIndex(int index)
		{
			// Same jump as SetNextSceneParam but always in chapter 0, and the story-item buttons
			// are not refreshed.
			GlobalVariables.storyBook.SetCurrentChapter (0);
			GlobalVariables.storyBook.SetCurrentScene (index);
			GlobalVariables.storyBook.SetCurrentStoryItem (0);
			GlobalVariables.storyBook.SetCurrentAnswerIndex (-1);
			GlobalVariables.storyBook.SetCurrentLine (0);

			PlayerPrefs.SetInt ("currentChapter", 0);
			PlayerPrefs.SetInt ("currentScene", index);
			PlayerPrefs.SetInt ("currentStoryItem", 0);
			PlayerPrefs.SetInt ("currentAnswer", -1);
			PlayerPrefs.SetInt ("currentLine", 0);
			PlayerPrefs.Save ();
		}


		public void SetNextStoryItemIndex(GameObject btnSceneIndex)
		{
			int buttonIndex = int.Parse(btnSceneIndex.name);

			GlobalVariables.storyBook.SetCurrentStoryItem (buttonIndex);

			// Only the story item changes, and PlayerPrefs.Save is not called here.
			PlayerPrefs.SetInt ("currentStoryItem", buttonIndex);

		}

		public void SetChapNum()
		{
			chapNum++;
			// Wraps around; with 3 chapters, chapNum 2 becomes 0 and the label reads "Chapter 1".
			chapNum = chapNum % GlobalVariables.storyBook.numberOfStoryChapter;

			chapBtn.GetComponentInChildren<Text> ().text = "Chapter " + (chapNum + 1);
			RefereshTestBtnName ();
		}

		void Start()
		{
			if (chapNum == -1) {
				// The first Start picks the last chapter; with 5 chapters, chapNum becomes 4,
				// shown as "Chapter 5".
				chapNum = GlobalVariables.storyBook.numberOfStoryChapter - 1;
			}
			if (SceneManager.GetActiveScene ().name == "MainMenu") {
				chapBtn = GameObject.Find ("Canvas/MainMenu/TestChapter").GetComponent<Button> ();
				chapBtn.transform.GetChild (0).GetComponent<Text> ().text = "Chapter " + (chapNum + 1);
				RefereshTestBtnName ();
			}
		}

		void RefereshTestBtnName()
		{
			Transform root = GameObject.Find ("Canvas/MainMenu/TestCoshka").transform;

			StoryChapter currentChap = GlobalVariables.storyBook.listChapter [chapNum];

			// There are 18 scene buttons named "0" to "17"; those past the chapter's scene count
			// are hidden.
			for (int i = 0; i <= 17; i++) {

				if (i >= currentChap.listStoryScene.Count) {
					root.Find (i.ToString ()).gameObject.SetActive (false);
				} else {
					// The label is the scene name without its first six characters, and it is also
					// the key for isShowStoryItem.
					string sceneNumber = currentChap.listStoryScene [i].nameScene.Substring (6);

					root.Find (i.ToString()).gameObject.SetActive (true);
					root.Find (i.ToString() + "/Text").GetComponent<Text> ().text = sceneNumber;

					Button btn = root.Find (i.ToString()).GetComponent<Button> ();

					// Scenes with story items turn on onClick persistent listener 3 and turn off 1
					// and 2; other scenes do the reverse. Listener 0 is left as is.
					if (isShowStoryItem(sceneNumber)) {
						btn.onClick.SetPersistentListenerState (1, UnityEngine.Events.UnityEventCallState.Off);
						btn.onClick.SetPersistentListenerState (2, UnityEngine.Events.UnityEventCallState.Off);	
						btn.onClick.SetPersistentListenerState (3, UnityEngine.Events.UnityEventCallState.RuntimeOnly);		
					} else {
						btn.onClick.SetPersistentListenerState (1, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
						btn.onClick.SetPersistentListenerState (2, UnityEngine.Events.UnityEventCallState.RuntimeOnly);	
						btn.onClick.SetPersistentListenerState (3, UnityEngine.Events.UnityEventCallState.Off);				
					}
				}
			}

		}


		public static void CheckTestOnBtn()
		{
			// The TestON control is shown only when the player name contains this marker text.
			if (GlobalVariables.strMyName.Contains ("Testeric")) {
				GameObject.Find ("Canvas/MainMenu/TestON").SetActive (true);
			} else {
				GameObject.Find ("Canvas/MainMenu/TestON").SetActive (false);
			}
		}


		public bool isShowStoryItem(string sceneName)
		{
			if (dicsShowStoryItem == null) {
				// Built lazily on first use; the keys are scene labels and the values are how many
				// story-item buttons RefereshTestStoryItemBtn shows.
				dicsShowStoryItem = new Dictionary<string, int> ();

				dicsShowStoryItem.Add ("9", 5);
				dicsShowStoryItem.Add ("16", 5);
				dicsShowStoryItem.Add ("22", 6);
			}

			return dicsShowStoryItem.ContainsKey(sceneName);
		}


		void RefereshTestStoryItemBtn(int sceneNum)
		{
			Transform root = GameObject.Find ("Canvas/MainMenu/TestCoshkaItems").transform;
			StoryChapter currentChap = GlobalVariables.storyBook.listChapter [chapNum];
			StoryScene currentScene = currentChap.listStoryScene[sceneNum];
			string sceneNumber = currentScene.nameScene.Substring (6);

			// Calling isShowStoryItem first also makes sure the dictionary exists before it is
			// indexed below.
			if(isShowStoryItem(sceneNumber)) {
				for (int i = 0; i <= 17; i++) {

					// Shows the first N of 18 item buttons; for label "22", buttons 0 to 5 show
					// and 6 to 17 hide. Scenes not in the map leave the buttons unchanged.
					if (i >= dicsShowStoryItem[sceneNumber]) {
						root.Find (i.ToString ()).gameObject.SetActive (false);
					} else {
						root.Find (i.ToString()).gameObject.SetActive (true);
					}
				}
			} 
		}


		public static void ActionToClipBoard(string action, string param)
		{
			// Builds an action attribute with a leading space; ("Move", "Left") gives
			// action="Move_Left".
			ClipboardHelper.clipBoard = " action=\"" + action + "_" + param + "\"";
		}

		public static void ActionToClipBoard(string action, string param, string action2, string param2)
		{
			// Two actions are joined with '#', as in action="A_x#B_y".
			ClipboardHelper.clipBoard = " action=\"" + action + "_" + param + "#" + action2 + "_" + param2 + "\"";
		}

		public static void ActionToClipBoardEmpty(string action, string param, string action2, string param2)
		{
			// Wraps the two actions in a full line element for the Empty actor with Neutral
			// emotion.
			ClipboardHelper.clipBoard = "<line actor=\"Empty\" emotion=\"Neutral\" action=\"" + action + "_" + param + "#" + action2 + "_" + param2 + "\"></line>";
		}

		public static void ActionToClipBoardEmpty(string action, string param)
		{
			ClipboardHelper.clipBoard = "<line actor=\"Empty\" emotion=\"Neutral\" action=\"" + action + "_" + param + "\"></line>";
		}
	}
}
