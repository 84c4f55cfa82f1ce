/*
 * Drives the on-screen cast of a dialogue scene. Start builds a name-to-object map of actors found
 * in the scene. ShowActor opens the requested actor, stops all others, moves the actor camera and
 * updates the speaker name plate. SetActor is the per-line entry point: it shows the speaker, sets
 * the background and applies the line's emotion. GlobalVariables.actorToShow and
 * GlobalVariables.strAnimActor carry state between calls, and PlayerPrefs keeps the player
 * avatar's clothes between sessions.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using TMPro;
using Anima2D;
using System.Linq;
using System.Text;
using ArabicSupport;

namespace Amnesia
{
	public class ActorManager : MonoBehaviour 
	{
		public List<Sprite[]> tex_Actor;

		/// <summary>
		/// Maps each actor name from storyBook.dicActorsData to its scene object, filled once in
		/// Start; ShowActor requires a "Text" entry.
		/// </summary>
		private Dictionary<string, GameObject> dicActors;
		private MenuManager _menuManager;
		private Animator anim_backgound;
		private StoryManager _storyManager;

		/// <summary>
		/// Name of the actor last passed to ShowActor; "none" after CloseAll.
		/// </summary>
		private string currentActor = "none";
		/// <summary>
		/// Actor hidden by ShowCurrentActor(false), restored by ShowCurrentActor(true).
		/// </summary>
		private string lastShowActor = "none";
		private GameObject actorCamera;
		/// <summary>
		/// Last name shown on the name plate, used to detect a speaker change so the plate can be
		/// hidden and re-shown after a delay.
		/// </summary>
		private string lastActorName = string.Empty;
		private bool firstSetName = false;

		/// <summary>
		/// Simulated hour and minute for the AnimaClock coroutine.
		/// </summary>
		private int animaH = 0, animaMin = 0;

		/// <summary>
		/// Pending actor and mode stored by KissAnimation or FlowerAnimation; "none" means nothing
		/// is pending.
		/// </summary>
		string actor = "none", animMode = "none";
		
		void Awake()
		{
			_menuManager = GameObject.Find("Canvas").GetComponent<MenuManager>();	//catch menuManager for actor-s
			anim_backgound = GameObject.Find("CanvasBack/Panel/Background").GetComponent<Animator>();
			_storyManager = GameObject.Find ("Aplikacija").GetComponent<StoryManager> ();
			actorCamera = GameObject.Find("Actor Camera");

			// "null" is a string sentinel meaning no actor has the camera; ShowActor compares
			// against this exact text.
			GlobalVariables.actorToShow = "null";
		}

		void Start()
		{


			dicActors = new Dictionary<string, GameObject>();

            foreach (string actorName in GlobalVariables.storyBook.dicActorsData.Keys)
			{
				// Lookup order: a UI child "Actor_<name>" under Talk first, then the first child
				// of "Actors/<name>" in world space.
				Transform _transform =  GameObject.Find("Canvas/Panel/Talk").transform.Find("Actor_" + actorName);
				if(_transform == null) 
				{
                    _transform = GameObject.Find("Actors").transform.Find(actorName);
					_transform = _transform ? _transform.GetChild(0) : null;
				}

				if (_transform) 
				{
					// Keys come from a dictionary, so Add cannot hit a duplicate here.
					dicActors.Add(actorName, _transform.gameObject);
				}
				else
				{
					// Actors with no matching object are skipped, so later dicActors lookups for
					// them throw or return null.
					Debug.LogWarning("Nema ga odgovarajuci actor : _" + actorName + "_");
				}
			}

			// CloseAll must run after the map is filled, because ShowActor iterates dicActors.
			CloseAll();
			SetStartActorText();
			SetStartActorMe();
		}

		public void SetStartActorText()
		{
			//Sete position of acto in peranth:
			Transform holder = GameObject.Find("Actors").transform;
			foreach(Transform actor in holder) 
			{
				// Every child of "Actors" is placed at the same local start position (0, 50, 0).
				actor.localPosition = new Vector3(0, 50f, 0);
			}
			
			//Actors/Text
			Transform actor_Text = GameObject.Find("Canvas/Panel/Talk/Actor_Text").transform;
			if(actor_Text != null)
			{
				_storyManager._textBox.SetPosition(actor_Text);
				
				actor_Text.GetComponent<CanvasGroup>().alpha = 1;
				actor_Text.GetComponent<CanvasGroup>().blocksRaycasts = true;
				actor_Text.GetComponent<CanvasGroup>().interactable = true;
			}
		}

		public void SetStartActorMe()
		{
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "EditorCharacter")
			{
				if(GameObject.Find("Actors/Me/Me") != null)
                {
                    
					ActorControl actorControl = GameObject.Find("Actors/Me/Me").GetComponent<ActorControl>();

					actorControl.SetHair(GlobalVariables.GetAvatartHairType());
					actorControl.SetHairColor(GlobalVariables.GetAvatartHairColor());
					
					actorControl.SetEyeColor(GlobalVariables.GetAvatartEyeColor().col);
					actorControl.SetSkinColor(GlobalVariables.GetAvatartSkinColor().col);
					actorControl.SetLipsColor(GlobalVariables.GetAvatartLipsColor().col);

					actorControl.SetAccessories(GlobalVariables.GetAvatartHairAccessories());

					// Clothes key "7" is swapped for "0" in chapters 1 to 7, or in chapter 0 once
					// scene is above 0. For example, chapter 3 with key "7" becomes "0"; chapter 8
					// keeps "7".
					string strNekat = GlobalVariables.GetAvatartClothesTypeKey();
					int chapter = PlayerPrefs.GetInt("currentChapter", 1);
					int scene = PlayerPrefs.GetInt("currentScene", 0);
					if(chapter > 0 && chapter < 8 && strNekat == "7")
                    {
						strNekat = "0";
                    }
					else if(chapter == 0 && scene > 0 && strNekat == "7")
                    {
						strNekat = "0";
                    }
					// The possibly adjusted key is written back to both globals before being
					// applied to the avatar.
					GlobalVariables.SetMyClothes(strNekat);
					GlobalVariables.SetAvatartClothesType(strNekat);
					actorControl.SetClothes(strNekat);


					// These prefs are written by AddRemoveClothes, so an added item survives a
					// restart.
					string strAdded = PlayerPrefs.GetString("addedClothes", "6");
					int check = PlayerPrefs.GetInt("hasAddedClothes", 0);
					if(check == 1)
					{
						actorControl.actorClothesControl.AddRemoveClothes(strAdded, true);
					}
				}
			}
		}

		public void CloseAll()
		{ 
			ShowActor("none");
		}

		/// <summary>
		/// Only the actor whose key equals name is opened; every other actor has its open animation
		/// and any extra animation stopped. Names that match no key, such as "none", therefore
		/// close everything.
		/// </summary>
		public void ShowActor(string name)
		{
			Debug.Log("actorCamera move");
            foreach (string actorName in dicActors.Keys)
			{
                if (name == actorName) 
				{
					// Actors with an ActorControl are world-space characters shown through the
					// actor camera; the else branch handles UI actors.
					if(dicActors[actorName].GetComponent<ActorControl>() != null)
					{
						_storyManager.actorText.GetComponent<CanvasGroup>().alpha = 1.0f;
						if(GlobalVariables.actorToShow != actorName)
						{
							// Chooses the camera trigger from the previous and new actor. With no
							// previous actor, "Me" gives MoveCameraRight and any other gives
							// MoveCameraLeft. When switching from "Me", the trigger is
							// MoveCameraLeft. Switching to "Me" gives MoveCameraRight. Switching
							// between two other actors gives MoveCameraRightOld.
							string textKey = "Left";
							if(GlobalVariables.actorToShow != "null")
							{
								if(GlobalVariables.actorToShow == "Me")
									textKey = "Left";
								else if(name == "Me")
									textKey = "Right";
								else
									textKey = "RightOld";
							}
							else
							{
								if(actorName == "Me")
									textKey = "Right";
								else
									textKey = "Left";
							}
							GlobalVariables.actorToShow = actorName;
							actorCamera.GetComponent<Animator>().SetTrigger("MoveCamera" + textKey);
						}
						else
						{
							// The same actor again: no camera move, so the text box skips its
							// scale animation and snaps to full scale.
							_storyManager._textBox.AnimScaleFinish();
							
							_storyManager._textBox.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
						}
					}
					else
					{
						// The actor's data flag decides whether the shared text box stays visible.
						if(GlobalVariables.storyBook.dicActorsData.ContainsKey(actorName) && !GlobalVariables.storyBook.dicActorsData[actorName].isTextOnMe)
						{
							_storyManager.actorText.GetComponent<CanvasGroup>().alpha = 1.0f;
						}
						else
						{
							_storyManager.actorText.GetComponent<CanvasGroup>().alpha = 0.0f;
						}


						// Leaving a camera actor for a UI actor moves the camera back: Left if
						// "Me" had it, Right otherwise.
						if(GlobalVariables.actorToShow != "null")
						{
							string textKey = "Left";
							if(GlobalVariables.actorToShow == "Me")
							{
								textKey = "Left";

							}
							else
							{
								textKey = "Right";

							}
							GlobalVariables.actorToShow = "null";
							actorCamera.GetComponent<Animator>().SetTrigger("MoveCamera" + textKey);
						}
	                    bool isAnima = _menuManager.PlayOpenSingleAnimaton (dicActors[actorName].GetComponent<Animator>());
						// With no open animation to finish, the text box would be left unscaled,
						// so it is finished here directly.
						if(!isAnima)
						{
							_storyManager._textBox.AnimScaleFinish();
							_storyManager._textBox.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
						}
					}
				} 
				else
				{
					_menuManager.PlayStopSingleAnimaton(dicActors[actorName].GetComponent<Animator>());
					AnimationActorStop(dicActors[actorName].transform);
				}
			}

			currentActor = name;

			//Name
            GameObject objName = dicActors["Text"].transform.Find("Name").gameObject;

			//Ukoliko je Textovi na Meni treba saklonit ime Glumca:
			if(GlobalVariables.storyBook.dicActorsData.ContainsKey(currentActor) && !GlobalVariables.storyBook.dicActorsData[currentActor].isTextOnMe)
			{
				objName.SetActive(false);
				lastActorName = string.Empty;
				// Returns early, so the name-change tracking below is skipped for these actors.
				return;
			}
			if (name == "Me")
			{
				// The stored player name is shown only when the RealName pref is 1; otherwise a
				// fixed placeholder is shown.
				int realName = PlayerPrefs.GetInt("RealName", 0);
                if (realName == 1)
                {
                    objName.GetComponentInChildren<TextMeshProUGUI>().text = GlobalVariables.strMyName;
                }
                else
                {
                    objName.GetComponentInChildren<TextMeshProUGUI>().text = "####";
                }
                    
			}
			else
			{
				if(GlobalVariables.storyBook.dicActorsData.ContainsKey(currentActor) && GlobalVariables.storyBook.dicActorsData[currentActor].dicNames.ContainsKey(LanguageManager.chosenLanguage))
				{
					// The localized name replaces the key when one exists for the chosen language;
					// otherwise the key itself is displayed.
					name = GlobalVariables.storyBook.dicActorsData[currentActor].dicNames[LanguageManager.chosenLanguage];
				}
				//Ugly stuf
				if(LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
				{
					// Names in the "_ar" and "_ir" languages go through ArabicFixer before
					// display.
					name = ArabicSupport.ArabicFixer.Fix(name, false, false);
				}
				objName.GetComponentInChildren<TextMeshProUGUI>().text = name;
			}
			
			// The first name shown only seeds lastActorName, so it appears at once.
			if(!firstSetName)
			{
				lastActorName = objName.GetComponentInChildren<TextMeshProUGUI>().text;
				firstSetName = true;
			}
			// A new speaker name hides the plate and EnableName shows it again 0.3 s later; the
			// same name stays visible.
			if(lastActorName != objName.GetComponentInChildren<TextMeshProUGUI>().text)
			{
				lastActorName = objName.GetComponentInChildren<TextMeshProUGUI>().text;
				objName.SetActive(false);
				StartCoroutine(EnableName(objName));
			}
			else
			{
				objName.SetActive(true);
			}
		}

		IEnumerator EnableName(GameObject actorName)
		{
			yield return new WaitForSeconds(0.3f);
			actorName.SetActive(true);
		}

		IEnumerator Test()
		{			
			yield return new WaitForSeconds(0.01f);
			_menuManager.PlayOpenSingleAnimaton (_storyManager._textBox.GetComponent<Animator>());
		}

		public void SetActor(Line _line)
		{
			try
			{
                // Only registered actors are handled; unknown names are logged and the line
                // changes nothing.
                if (dicActors.ContainsKey(_line.actor))
				{
					ShowActor(_line.actor);
					BackgroundSet(_line.actor);
					
					// Actors whose name contains "Narator" get no emotion or mouth handling.
					if(!_line.actor.Contains("Narator"))
					{
                        if (GlobalVariables.storyBook.dicActorsData[_line.actor].isAnima2D)
						{
                            ActorControl actCtrl = dicActors[_line.actor].GetComponent<ActorControl>();
                            actCtrl.ChangeEmotion(_line.emotion.ToString());
							
							//Treperi usta
							if(_line.textLine.Length <= 0 || _line.textLine[0] != '#')
								actCtrl.Talk(true);
						}
						else
						{
							Sprite sEmotion = GlobalVariables.GetSpriteEmotion(_line.emotion.ToString(), GlobalVariables.storyBook.dicActorsData[_line.actor]);

							// The emotion image is shown only when a sprite exists for this
							// emotion; otherwise it is disabled.
							if(sEmotion)
							{
								dicActors[_line.actor].transform.Find("emotion").GetComponent<Image>().enabled = true;
								dicActors[_line.actor].transform.Find("emotion").GetComponent<Image>().sprite = sEmotion;
							}
							else
							{
								dicActors[_line.actor].transform.Find("emotion").GetComponent<Image>().enabled = false;
							}
						}
					}
					
				}
				else
				{
					Debug.LogError("Ne postoji actor : -" + _line.actor + "-");
				}
			}
			catch
			{
				Debug.LogError("GLUMAC GRESAN: " + _line.actor);
			}
			
		}

		/// <summary>
		/// Stopira trenutka ustu jel se zavrsio tekst. 
		/// </summary>
		public void CurrentActorStopTalk()
		{
			try
			{
				// Stops the mouth animation of the last shown actor. A failed lookup, such as
				// currentActor having no data entry, lands in the catch.
				if(GlobalVariables.storyBook.dicActorsData[currentActor].isAnima2D)
				{
					ActorControl actCtrl = dicActors[currentActor].GetComponent<ActorControl>();
					
					actCtrl.Talk(false);
				}	
			}
			catch 
			{
				Debug.LogError("GLUMAC Talk: " + currentActor);
			}
		}

		public GameObject GetActor(string name)
		{
			if(dicActors.ContainsKey(name))
			{
				return dicActors[name];
			}
			return null;
		}

		public GameObject GetCurrentActor()
		{
			return GetActor(currentActor);
		}

		/// <summary>
		/// ActorText is in Canvas the rest is in World Space.
		/// </summary>
		/// <returns>The actor for text box.</returns>
		public GameObject GetActorForTextBox()
		{
			//Set proper actor:
			GameObject actor_Text = GetActor("Text");
			// The text actor is made visible and interactive before being returned, so callers can
			// parent or position the text box on it.
			actor_Text.GetComponent<CanvasGroup>().alpha = 1;
			actor_Text.GetComponent<CanvasGroup>().blocksRaycasts = true;
			actor_Text.GetComponent<CanvasGroup>().interactable = true;

			return actor_Text;
		}

		public void BackgroundSet(string name)
		{
			// The target state comes from the tag on "CanvasBack", not from name. Name only
			// appears in the error log. A trigger fires only if the animator is not already in the
			// matching state, so repeated calls do not re-trigger it.
			switch (GameObject.Find("CanvasBack").tag)
			{
				case "Center":
					if(!anim_backgound.GetCurrentAnimatorStateInfo(0).IsName("Center"))
					{
						anim_backgound.SetTrigger("goCenter");
					}
					break;
					
				case "Left":
					if(!anim_backgound.GetCurrentAnimatorStateInfo(0).IsName("CenterToLeft"))
					{
						anim_backgound.SetTrigger("goLeftCenter");
					}
					break;
					
				case "Right":
					if(!anim_backgound.GetCurrentAnimatorStateInfo(0).IsName("CenterToRight"))
					{
						anim_backgound.SetTrigger("goRightCenter");
					}
					break;
				default :
					Debug.LogError("BackgroundSet - invalid TAG : " + name);
					break;
			}
			
		}
		
		public void MoveActor(string actorName, float pomeraj)
		{
			// Throws KeyNotFoundException for an unregistered actor.
			Transform currentActor = dicActors[actorName].transform;
			if(transform != null)
			{
				// Shifts only x by pomeraj and keeps y and z.
				currentActor.localPosition = new Vector3(currentActor.localPosition.x + pomeraj, currentActor.localPosition.y, currentActor.localPosition.z);
			}
			else
			{
				Debug.LogError("MoveActor( " + actorName + ", " + pomeraj + ")");
			}
			
		}
		
		public void ResetLocalPosition(string actorName)
		{
			Transform currentActor = dicActors[actorName].transform;
			if(transform != null)
			{
				currentActor.GetComponent<ActorControl>().ResetLocalPosition();
			}
			else
			{
				Debug.LogError("ResetLocalPosition( " + actorName + ")");
			}
		}

		public void ChangeClothes(string typeClothe, string actorName)
		{
			//Ovde se treba linkovat na menjanja nekata Glumca, ovo zasad za "Me" Glumca
			if(actorName == "Me")
			{
				// Only "Me" is handled; for other names the method does nothing.
				ActorControl ac = GameObject.Find("Actors/Me/Me").GetComponent<ActorControl>();
				ac.actorClothesControl.ChangeClothes(typeClothe);

				GlobalVariables.SetMyClothes(typeClothe);
				GlobalVariables.SetAvatartClothesType(typeClothe);
			}
		}

		public void AddRemoveClothes(string typeClothe, bool add)
		{
			ActorControl actorControl = GameObject.Find("Actors/Me/Me").GetComponent<ActorControl>();
			if(actorControl != null)
			{
				actorControl.actorClothesControl.AddRemoveClothes(typeClothe, add);
				if(add)
				{
					// Stores the item and the flag that SetStartActorMe reads back at scene start;
					// removing clears only the flag.
					PlayerPrefs.SetString("addedClothes", typeClothe);
					PlayerPrefs.SetInt("hasAddedClothes", 1);
				}
				else
				{
					PlayerPrefs.SetInt("hasAddedClothes", 0);
				}
				PlayerPrefs.Save();
			}
		}

		public void ChangeHairStyle(string typeHair, string actorName)
		{
			Debug.Log("Menjam hairstyle, promeniti sprite : " + typeHair);
			int tex = GlobalEnum.GetEnumType(typeHair, typeof(GlobalEnum.HairType)) + 1;
			ActorControl ac = dicActors[actorName].GetComponent<ActorControl>();
		}



		public void AnimationActor(Transform currActor)
		{
			// Consumes the one-shot request in GlobalVariables.strAnimActor, which is reset to
			// "none" at the end whatever branch ran.
			if(GlobalVariables.strAnimActor != "none")
			{
				Debug.Log("+++++++++++Pustamo animaciju : " + GlobalVariables.strAnimActor);
				// Most requests require the actor's object name to contain "SMS" or "Phone", or to
				// equal "Actor_Ana"; the scarf requests act on the "Layla" entry whatever actor is
				// passed.
				if(GlobalVariables.strAnimActor == "SMSnotif" && currActor.name.Contains("SMS"))
				{
					currActor.Find("Phone").GetComponent<Animator>().SetTrigger("notification");
				}
				else if(GlobalVariables.strAnimActor == "SMSopen" && currActor.name.Contains("SMS"))
				{
					currActor.Find("Phone").GetComponent<Animator>().SetTrigger("open");
				}
				else if(GlobalVariables.strAnimActor == "InCall" && currActor.name.Contains("Phone"))
				{
					currActor.Find("Phone").GetComponent<PhoneManager>().InCall(true);
				}
				else if(GlobalVariables.strAnimActor == "Call" && currActor.name.Contains("Phone"))
				{
					currActor.Find("Phone").GetComponent<PhoneManager>().InCall(false);
				}
				else if(GlobalVariables.strAnimActor == "Phone" && currActor.name.Contains("Phone"))
				{
					_menuManager.PlayOpenSingleAnimaton (currActor.Find("Phone").GetComponent<Animator>());
				}
				else if(GlobalVariables.strAnimActor == "LaylaMaramaOn")
				{
					dicActors["Layla"].transform.Find("AnimaHolder/Layla/Sprites/LaylaScarf").GetComponent<SkinnedMeshRenderer>().enabled = true;
				}
				else if(GlobalVariables.strAnimActor == "LaylaMaramaOff")
				{
					dicActors["Layla"].transform.Find("AnimaHolder/Layla/Sprites/LaylaScarf").GetComponent<SkinnedMeshRenderer>().enabled = false;
				}
				else if(GlobalVariables.strAnimActor == "Money" && currActor.name == "Actor_Ana")
				{
					// Stop before Play restarts the particle burst even if it is still playing.
					currActor.Find("Money").GetComponent<ParticleSystem>().Stop();
					currActor.Find("Money").GetComponent<ParticleSystem>().Play();
				}
				else
				{
					Debug.LogError("Neodgovarajuci format funkcije : " + GlobalVariables.strAnimActor + " - za Glumca: " + currActor.name);
				}
			}
			else
			{
				Debug.Log("Neman dodatnih animacija.");
			}
			GlobalVariables.strAnimActor = "none";
		}

		public void AnimationActorCurrActor()
		{
			AnimationActor(GetCurrentActor().transform);
		}

		void AnimationActorStop(Transform currActor)
		{

			// Stops per-actor extra animations, chosen by the object name; other actors have none
			// to stop.
			if(currActor.name == "Actor_Narator_Clock")
			{
				_menuManager.PlayStopSingleAnimaton(currActor.Find("HolderTexBox/Image/Shadow/Clock").GetComponent<Animator>());
			}
			else if(currActor.name.Contains("Phone"))
			{
				_menuManager.PlayStopSingleAnimaton(currActor.Find("Phone").GetComponent<Animator>());
			}
			else if(currActor.name =="Actor_Me")
			{
				_menuManager.PlayStopSingleAnimaton(currActor.Find("HolderTexBox/Cloud").GetComponent<Animator>());
			}
			else if(currActor.name == "Actor_Narator_SchoolBell")
			{
				_menuManager.PlayStopSingleAnimaton(currActor.Find("HolderTexBox/Image/Shadow").GetComponent<Animator>());
			}
		}

		public void ClockSet(int h, int min)
		{
			// Works on the current actor, so that actor must be the clock narrator for the hands
			// to move.
			Transform clock = GetCurrentActor().transform;
			
			Transform find = clock.Find("HolderTexBox/Image/Shadow/Clock");
			if(find == null) {
                // stopping if clock is missing; otherwise natpisi at the end of the game won't show up since they are part of this animation
                StopCoroutine("AnimaClock");
                return;
			}
			
			RectTransform rT = find.Find("mala").GetComponent<RectTransform>();
			rT.localRotation = new Quaternion(0, 0, 0, 0);
			// Hour hand angle: 360 - 30 * (h + min / 60). For example, 3:30 gives 360 - 30 * 3.5 =
			// 255 degrees. The minute hand uses 360 - 6 * min, so 30 minutes gives 180.
			rT.Rotate(new Vector3(0, 0, 360-30*(h+min/60.0f)));
			
			rT = find.Find("velika").GetComponent<RectTransform>();
			rT.localRotation = new Quaternion(0, 0, 0, 0);
			rT.Rotate(new Vector3(0, 0, 360-6*(min)));
		}

		public void AnimationClock(bool onOff)
		{
			// Always restarts from 0:00. Passing false only stops the running coroutine.
			animaH = 0;
			animaMin = 0;
			StopCoroutine("AnimaClock");
			if(onOff)
				StartCoroutine("AnimaClock");
		}

		IEnumerator AnimaClock() 
		{
			ClockSet(animaH, animaMin);
			yield return null;
			
			// Advances one minute per step until the hour reaches 40, which is 2400 steps of at
			// least 0.005 s each, so the hands spin through many full turns.
			while(animaH < 40)
			{
				animaMin++;
				if(animaMin == 60)
				{
					animaH++;
					animaMin = 0;
				}
				
				ClockSet(animaH, animaMin);
				
				yield return new WaitForSeconds(0.005f);
			}
		}

		public void FinishAnimationClock()
		{
			GameObject choiceArt = GameObject.Find("Talk").transform.Find("BlackCoverChoiceser").gameObject;
            // Moves the cover far above the view instead of disabling it.
            choiceArt.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 2000f);
		}

		/// <summary>
		/// Kisses the animation.
		/// </summary>
		/// <param name="actor">Actor.</param>
		public void KissAnimation(string actor, string animMode)
		{
			// The request is stored; "Move" runs at once, and the other modes wait for
			// CheckFinishChoiceser.
			this.actor = actor;
			this.animMode = animMode;

			if(animMode == "Move")
			{
				KissAnimation();
				this.actor = "none";
				this.animMode = "none";
			}
			
		}

		public void CheckFinishChoiceser()
		{
			// Runs a pending KissAnimation once, then clears it.
			if(actor != "none")
			{
				KissAnimation();
				this.actor = "none";
				this.animMode = "none";
			}
		}

		public void KissAnimation()
		{
			switch(animMode)
			{
				case "Move" :
				{
					// All modes target "Canvas/Panel/Talk/Me_<actor>" and bring it to the front.
					// Move activates it, and the others set the animator's "mode" integer.
					GameObject.Find("Canvas/Panel/Talk/Me_" + actor).SetActive(true);
					GameObject.Find("Canvas/Panel/Talk/Me_" + actor).transform.SetAsLastSibling();
					break;
				}
				case "Kiss" :
				{
					GameObject.Find("Canvas/Panel/Talk/Me_" + actor).GetComponent<Animator>().SetInteger("mode", 1);
					GameObject.Find("Canvas/Panel/Talk/Me_" + actor).transform.SetAsLastSibling();
					break;
				}
				case "Push" :
				{
					GameObject.Find("Canvas/Panel/Talk/Me_" + actor).GetComponent<Animator>().SetInteger("mode", 3);
					GameObject.Find("Canvas/Panel/Talk/Me_" + actor).transform.SetAsLastSibling();
					break;
				}
				case "Slap" :
				{
					GameObject.Find("Canvas/Panel/Talk/Me_" + actor).GetComponent<Animator>().SetInteger("mode", 2);
					GameObject.Find("Canvas/Panel/Talk/Me_" + actor).transform.SetAsLastSibling();
					break;
				}
			}
		}


		/// <summary>
		/// In some cases we need to show actor and talk at the same time, becaouse background is in game.
		/// </summary>
		/// <param name="isShow">If set to <c>true</c> is show.</param>
		public void ShowCurrentActor(bool isShow)
		{
			//Ukoliko ocemo showat actor
			if(isShow)
			{
				Debug.Log(currentActor + " - " + lastShowActor);
				ShowActor(lastShowActor);
				_storyManager._textBox.SetPosition(GetActorForTextBox().transform);
				_storyManager._textBox.SetText(string.Empty);
				// At most one of these overlays is sent behind the other UI. When neither exists,
				// "Flower_Pedro" is hidden instead, and that object must exist.
				if(GameObject.Find("Canvas/Panel/Talk/Me_Steven") != null)
				{
					GameObject.Find("Canvas/Panel/Talk/Me_Steven").transform.SetAsFirstSibling();
				}
                else if (GameObject.Find("Canvas/Panel/Talk/Me_Michael") != null)
                {
                    GameObject.Find("Canvas/Panel/Talk/Me_Michael").transform.SetAsFirstSibling();
                }
				else
				{
					GameObject.Find("Canvas/Panel/Talk/Flower_Pedro").SetActive(false);
				}
			}
			else //Sakrivamo Actor-a
			{
				// Saved before CloseAll, which changes currentActor to "none".
				lastShowActor = currentActor;
				//Ovde bi triberao da parentujemo TextBox
				_storyManager._textBox.transform.SetParent(GetActorForTextBox().transform.Find("HolderTexBox/PositionTexBox"));
				_storyManager._textBox.transform.SetAsLastSibling();
				_storyManager._textBox.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);		
				_storyManager._textBox.SetText(string.Empty);
				CloseAll();
			}
		}

		public void FlowerAnimation(string actor, string animMode)
		{
			this.actor = actor;
			this.animMode = animMode;
            // Unlike KissAnimation, this runs at once and keeps actor and animMode set, so a later
            // CheckFinishChoiceser also runs KissAnimation with these values.
            FlowerAnimation();
		}

		public void FlowerAnimation()
		{
			GameObject.Find("Canvas/Panel/Talk/Flower_" + actor).SetActive(true);
			GameObject.Find("Canvas/Panel/Talk/Flower_" + actor).transform.SetAsLastSibling();
		}

		public void SetBowMe(string active)
		{
			ActorControl actorControl = GameObject.Find("Actors/Me/Me").GetComponent<ActorControl>();
			actorControl.SetMeBowWepon(active);
		}

        public void SetHelmetHiro(string active)
        {
            ActorControl actorControl = GameObject.Find("Actors/Hiro/Hiro").GetComponent<ActorControl>();
            actorControl.SetHiroHelmet(active);
        }
	}
}
