/*
 * Loads story data from XML text assets under Resources into the shared GlobalVariables.storyBook
 * and into scene objects. ReadXMLBook builds the chapters, their scene stubs and the actor table.
 * ReadXMLScene is then called for each StoryScene to fill its story items through GetNarator,
 * GetStoryLine and GetChoices, all of which build their text through GetLine. During a scene parse
 * these helpers share three static fields (the trimmed scene name, the running item index and a
 * word counter), which ReadXMLScene resets first. ReadEditorCharacter fills the character-creator
 * colour, hair, clothes and accessory lists, and ReadTestActor returns one actor from a separate
 * emotions file.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using System;

namespace Amnesia
{
	public class Parser
	{	
		/// <summary>
		/// Appends to storyBook.listChapter and dicActorsData without clearing them, and storyBook
		/// must already exist. A second call therefore adds the chapters again and throws on the
		/// first repeated actor name.
		/// </summary>
		public static void ReadXMLBook() 
		{
			// If the asset is missing, the as-cast yields null and the ToString call below throws.
			TextAsset textAsset = Resources.Load(GlobalVariables.projectName+"/XML/StoryBook") as TextAsset;

			XElement xmlDoc = XElement.Parse(textAsset.ToString());

			IEnumerable<XElement> chapters = xmlDoc.Elements("chapter");
			foreach(XElement xmlChapter in chapters)
			{
				StoryChapter tempChapter = new StoryChapter();
				tempChapter.name = xmlChapter.Attribute("name").Value;				
				// The state read from the XML is only a default; for non-promotion chapters a
				// saved status can replace it below.
				GlobalEnum.ChapterStatus tempState = (GlobalEnum.ChapterStatus)GlobalEnum.GetEnumType(xmlChapter.Attribute("state").Value, typeof(GlobalEnum.ChapterStatus));

				XElement nameNode = xmlChapter.Element("nameLanguages");
				IEnumerable<XElement> nameChapter = nameNode.Elements("lang");
				foreach(XElement eachName in nameChapter)
				{
					// Attribute lookups match names exactly, so the data must use this attribute
					// name as written; Add throws if one chapter lists the same language twice.
					string tempLanguage = eachName.Attribute("langauge").Value;	
					string tempName = eachName.Value;
					tempChapter.dicNameLanguages.Add(tempLanguage, tempName);
				}

				// Promotion chapters get no scenes and no saved status, only the two store links
				// read in the else branch.
				if(tempState != GlobalEnum.ChapterStatus.Promotion)
				{
					// Chapter names must parse as integers starting at 1, so chapter "3" reads
					// saved slot 2. A negative result means nothing is saved, and the XML state is
					// kept.
					int tempInt = GlobalVariables.GetChapterStatus(int.Parse(tempChapter.name)-1);
					if(tempInt < 0)
					{
						tempChapter.state = tempState;
					}
					else
					{
						tempChapter.state = (GlobalEnum.ChapterStatus)tempInt;
					}
						
					// Scene stubs carry only chapter and scene names; their story items stay empty
					// until ReadXMLScene fills them.
					IEnumerable<XElement> scenes = xmlChapter.Elements("scene");
					foreach(XElement xmlScene in scenes)
					{
						string sceneName = xmlScene.Attribute("name").Value;
						StoryScene tempScene = new StoryScene();
						tempScene.nameChapter = tempChapter.name;
						tempScene.nameScene = sceneName;
				
						tempChapter.listStoryScene.Add(tempScene);
					}

					// End chapters keep their scenes but are not counted in numberOfStoryChapter
					// and get no first or last tags.
					if(tempState != GlobalEnum.ChapterStatus.End)
					{
						GlobalVariables.storyBook.numberOfStoryChapter++;	
						//Postavljamo tag za last scene
						string lastSceneName = tempChapter.listStoryScene[tempChapter.listStoryScene.Count-1].nameScene;
						// The final letter of the last scene name sets how many trailing scenes
						// get isLast: 'd' gives four, 'c' three, 'b' two, and any other letter
						// only the final one. With 10 scenes and a last name ending in 'c',
						// indices 7, 8 and 9 are tagged. The chapter needs at least that many
						// scenes, or the indexing throws.
						if(lastSceneName[lastSceneName.Length-1] == 'd')
						{
							tempChapter.listStoryScene[tempChapter.listStoryScene.Count-4].isLast = true;
							tempChapter.listStoryScene[tempChapter.listStoryScene.Count-3].isLast = true;
							tempChapter.listStoryScene[tempChapter.listStoryScene.Count-2].isLast = true;
						}
						else if(lastSceneName[lastSceneName.Length-1] == 'c')
						{
							tempChapter.listStoryScene[tempChapter.listStoryScene.Count-3].isLast = true;
							tempChapter.listStoryScene[tempChapter.listStoryScene.Count-2].isLast = true;	
						}
						else if(lastSceneName[lastSceneName.Length-1] == 'b')
						{
							tempChapter.listStoryScene[tempChapter.listStoryScene.Count-2].isLast = true;
						}
						// The final scene is tagged whatever its letter, which also covers the
						// single-scene case.
						tempChapter.listStoryScene[tempChapter.listStoryScene.Count-1].isLast = true;

						//Postavljamo tag za first scene
						tempChapter.listStoryScene[0].isFirst = true;
					}
				}
				else
				{
					tempChapter.state = tempState;
					// Both link elements are required here; if either is missing, Element returns
					// null and the Attribute call throws.
					tempChapter.linkgp = xmlChapter.Element("linkgp").Attribute("url").Value;
					tempChapter.linkios = xmlChapter.Element("linkios").Attribute("url").Value;
				}

				// Every chapter, promotion or not, is added in XML order, so list positions follow
				// the file.
				GlobalVariables.storyBook.listChapter.Add(tempChapter);
			}

			IEnumerable<XElement> actors = xmlDoc.Elements("actor");
			foreach(XElement xmlActor in actors)
			{
				string name = xmlActor.Attribute("name").Value;
				string texture = xmlActor.Attribute("texture").Value;
				// These flags are parsed as integers, so the XML must hold digits, not true or
				// false.
				int anim2d = int.Parse(xmlActor.Attribute("isAnima2D").Value);
				int textOnMe = int.Parse(xmlActor.Attribute("isTextOnMe").Value);
				ActorData tempActor = new ActorData(name, texture, anim2d, textOnMe);

				IEnumerable<XElement> emotions = xmlActor.Elements("emotion");
				foreach(XElement xmlEmotion in emotions)
				{
					string emoName = xmlEmotion.Attribute("name").Value;
					List<string> layers = new List<string>();

					IEnumerable<XElement> lyr = xmlEmotion.Elements("layer");
					foreach(XElement xmlLayer in lyr)
					{
						string layerName = xmlLayer.Attribute("name").Value;
						layers.Add(layerName);
					}

					// Layers keep their XML order; a repeated emotion name within one actor makes
					// Add throw.
					tempActor.dicEmoParameter.Add(emoName, layers);
				}

				IEnumerable<XElement> nameNode = xmlActor.Elements("lang");
				foreach(XElement eachName in nameNode)
				{
					string tempLanguage = eachName.Attribute("langauge").Value;	
					string tempName = eachName.Value;
					tempActor.dicNames.Add(tempLanguage, tempName);
				}

				// Actors are keyed by name, so a repeated actor name throws here.
				GlobalVariables.storyBook.dicActorsData.Add(tempActor.name, tempActor);
			}

			Debug.Log("+ Number of Story chapter + " + GlobalVariables.storyBook.numberOfStoryChapter.ToString());
			Debug.Log("+ Finished ReadXMLBook + " + GlobalVariables.storyBook.listChapter.Count.ToString() + " : " + GlobalVariables.storyBook.dicActorsData.Count.ToString()); 

		}

		/// <summary>
		/// The scene name after Substring(6). It is set by ReadXMLScene and used in the action
		/// names that the helpers and the isLast block build.
		/// </summary>
		private static string sceneName = string.Empty;
		/// <summary>
		/// The number of items already added to the current scene. It is 0 only while the first
		/// item is being parsed, which is how the helpers recognise that item.
		/// </summary>
		private static int storyItemNum = 0;
		/// <summary>
		/// A running word estimate that GetLine adds to; it is only logged at the end of the scene
		/// parse.
		/// </summary>
		private static int test_sceneNumWord;
		public static void ReadXMLScene(StoryScene tempScene)
		{
			// A scene that already has items is refused, so a second call cannot append a
			// duplicate copy.
			if(tempScene.listStoryItems.Count > 0)
			{
				Debug.LogError("lista je puna " + tempScene.listStoryItems.Count.ToString());
				return;
			}	
			test_sceneNumWord = 0;
			storyItemNum = 0;
			sceneName = tempScene.nameScene;
			// Drops the first six characters; a 10-character scene name keeps its last 4, and a
			// name shorter than six characters throws.
			sceneName = sceneName.Substring(6);

			Debug.Log("---------- parsiramo : " + tempScene.nameScene);

			// Scene text is loaded per language from projectName/XML/<chapter>/<language>/<scene>,
			// so each language needs its own copy of every scene file.
			TextAsset textAsset = Resources.Load(GlobalVariables.projectName+"/XML/"+tempScene.nameChapter+"/"+GeneralGlobalVariables.strMyLanguage+"/"+tempScene.nameScene) as TextAsset;

			XElement xmlDoc = XElement.Parse(textAsset.ToString());
			IEnumerable<XElement> storyItems = xmlDoc.Elements("storyItem");

			foreach(XElement eachStoryItem in storyItems)
			{
				string type = eachStoryItem.Attribute("type").Value;	
				// An unrecognised type string falls through to the default case below.
				GlobalEnum.StoryItemType sit = (GlobalEnum.StoryItemType)GlobalEnum.GetEnumType(type, typeof(GlobalEnum.StoryItemType));
				
				StoryItem tempItem = null;
				switch(sit)
				{
					case GlobalEnum.StoryItemType.Narator:
						tempItem = GetNarator(eachStoryItem);
						break;
					case GlobalEnum.StoryItemType.StoryLine:
						tempItem = GetStoryLine(eachStoryItem);
						break;
					case GlobalEnum.StoryItemType.Choices:
						tempItem = GetChoices(eachStoryItem);
						break;
					// ChoicesQuest is parsed exactly like Choices; only the type label is changed
					// afterwards.
					case GlobalEnum.StoryItemType.ChoicesQuest:
						tempItem = GetChoices(eachStoryItem);
						tempItem.type = GlobalEnum.StoryItemType.ChoicesQuest;
						break;
					case GlobalEnum.StoryItemType.TheEnd:
						Debug.Log("Preskacemo THE END, sekciju, ipak nam nije potrebna");
						// continue skips both the Add and the storyItemNum increment, so TheEnd
						// items take no index.
						continue;

					default:
						Debug.LogError("Nije ni jedan od tipova: " + type);
						// Returning here stops the whole scene. Items parsed so far stay in the
						// list, the isLast actions are skipped, and the non-empty list makes a
						// later call for this scene refuse to parse.
						return;
				}
				tempScene.listStoryItems.Add(tempItem);
				// The increment comes after the Add, so the helpers for the next item see how many
				// items precede it.
				storyItemNum++;
			}

			Debug.Log("+ Finished ReadXMLScene + " + tempScene.listStoryItems.Count.ToString()); 
			Debug.Log("----------------------------------------------------------------------");
			Debug.Log("--------------------   " + sceneName + "   ---------------");
			Debug.Log("----------------------------------------------------------------------");
			Debug.Log("+ Num of words = " + test_sceneNumWord.ToString());

			//Dodajemo nam akciju za fb video
			if(tempScene.isLast)
			{
				// For a scene tagged isLast, two actions are added to the first line of its first
				// item, after any actions from the XML. A scene with no items throws here.
				StoryItem tempStoryItem = tempScene.listStoryItems[0];
				ActionStory actionFB = new ActionStory();
				actionFB.SetAction("LoadFBVideo_"+sceneName);

				ActionStory actionReward = new ActionStory();
				actionReward.SetAction("Finished_"+tempScene.nameChapter);
				switch(tempStoryItem.type)
				{
					case GlobalEnum.StoryItemType.Narator:
						// Narator and StoryLine items need at least one line, because their first
						// line receives the actions.
						Line tempLine = ((Narator)tempStoryItem).listLines[0];
						tempLine.actions.Add(actionFB);
						tempLine.actions.Add(actionReward);
						break;
					case GlobalEnum.StoryItemType.StoryLine:
						Line tempLine2 = ((StoryLine)tempStoryItem).listLines[0];
						tempLine2.actions.Add(actionFB);
						tempLine2.actions.Add(actionReward);
						break;
					case GlobalEnum.StoryItemType.Choices:
					case GlobalEnum.StoryItemType.ChoicesQuest:
						// For both choice types the actions go on the question line.
						Line tempLine3 = ((Choices)tempStoryItem).question;
						tempLine3.actions.Add(actionFB);
						tempLine3.actions.Add(actionReward);
						break;
					default:
						Debug.LogError("Nije ni jedan od tipova: " + tempStoryItem.type);
						return;
				}
			}
		}

		/// <summary>
		/// Builds one Line from an element. As a side effect it adds a rough word count of the text
		/// to test_sceneNumWord. The actor and emotion attributes are required.
		/// </summary>
		private static Line GetLine(XElement xmlLine)
		{
			Line tempLine = new Line();
			tempLine.actor = xmlLine.Attribute("actor").Value;
			
			tempLine.textLine = xmlLine.Value;
			tempLine.emotion = (GlobalEnum.ActorEmotion)GlobalEnum.GetEnumType(xmlLine.Attribute("emotion").Value, typeof(GlobalEnum.ActorEmotion));

			if(xmlLine.Attribute("action") != null)
			{
				// Several actions can be packed into one attribute, separated by '#'; "A#B" yields
				// two ActionStory objects in that order.
				string[] tempActions = xmlLine.Attribute("action").Value.Split('#');
				foreach(string eachAction in tempActions)
				{
					ActionStory tempActionStory = new ActionStory();
					tempActionStory.SetAction(eachAction);
					tempLine.actions.Add(tempActionStory);
				}
			}

			// Articles, marker sequences and some character names are removed before splitting on
			// spaces, so those are left out of the count. Because " the " needs a space on each
			// side, "x the y" becomes "x y" and counts 2, while a leading "The" is kept.
			string brisiMeSve = tempLine.textLine.Replace(" a ", " ");
			brisiMeSve = brisiMeSve.Replace(" the ", " ");
			brisiMeSve = brisiMeSve.Replace(" -", string.Empty);
			brisiMeSve = brisiMeSve.Replace("... ", string.Empty);
			brisiMeSve = brisiMeSve.Replace(" ...", string.Empty);
			brisiMeSve = brisiMeSve.Replace(" ****", string.Empty);
			brisiMeSve = brisiMeSve.Replace("**** ", string.Empty);
			brisiMeSve = brisiMeSve.Replace("##", string.Empty);
			brisiMeSve = brisiMeSve.Replace("#", string.Empty);
			brisiMeSve = brisiMeSve.Replace("  ", " ");
			brisiMeSve = brisiMeSve.Replace(" Anna's", string.Empty);
			brisiMeSve = brisiMeSve.Replace(" Anna", string.Empty);
			brisiMeSve = brisiMeSve.Replace(" Steven's", string.Empty);
			brisiMeSve = brisiMeSve.Replace(" Steven", string.Empty);
			brisiMeSve = brisiMeSve.Replace(" Michael's", string.Empty);
			brisiMeSve = brisiMeSve.Replace(" Michael", string.Empty);
			string[] sceneWordLines = brisiMeSve.Split(' ');
			// Only the logged word total depends on this; no parsed data changes.
			test_sceneNumWord += sceneWordLines.Length;

			return tempLine;
		}

		/// <summary>
		/// Wraps every line element in one StoryLine and keeps their order.
		/// </summary>
		private static StoryLine GetStoryLine(XElement xmlStoryLine)
		{
			StoryLine storyLine = new StoryLine();
			
			bool firstLine = true;
			IEnumerable<XElement> lines = xmlStoryLine.Elements("line");
			foreach(XElement xmlLine in lines)
			{
				Line tempLine = GetLine(xmlLine);
				storyLine.listLines.Add(tempLine);

				//Prva story linija u prvom skriptu mora imati akciju AnalitcStoryItem
				if(firstLine)
				{
					// Only the first line of the scene's first item gets this action, named like
					// "AnalitcStoryItem_<trimmed name>_0", because storyItemNum is 0 only then.
					if(storyItemNum == 0)
					{
						ActionStory tempActionStory = new ActionStory();
						tempActionStory.SetAction("AnalitcStoryItem_"+sceneName+"_"+storyItemNum.ToString());
						tempLine.actions.Add(tempActionStory);
					}
					firstLine = false;
				}					
			}

			Debug.Log("\t+ Finished StoryLine + " + storyLine.listLines.Count.ToString());
			return storyLine;
		}

		/// <summary>
		/// Works like GetStoryLine but returns a Narator, with the same first-item action on its
		/// first line.
		/// </summary>
		private static Narator GetNarator(XElement xmlNarator)
		{
			Narator narator = new Narator();
			
			bool firstLine = true;
			IEnumerable<XElement> lines = xmlNarator.Elements("line");
			foreach(XElement xmlLine in lines)
			{
				Line tempLine = GetLine(xmlLine);
				narator.listLines.Add(tempLine);
				
				if(firstLine)
				{
					if(storyItemNum == 0)
					{
						ActionStory tempActionStory = new ActionStory();
						tempActionStory.SetAction("AnalitcStoryItem_"+sceneName+"_"+storyItemNum.ToString());
						tempLine.actions.Add(tempActionStory);
					}
					firstLine = false;
				}					
			}			

			Debug.Log("\t+ Finished Narator + " + narator.listLines.Count.ToString());
			return narator;
		}
		
		private static Choices GetChoices(XElement xmlChoices)
		{
			Choices choices = new Choices();
			
			// The question element is required; GetLine throws on a null element.
			XElement xmlQuestion = xmlChoices.Element("question");	
			choices.question = GetLine(xmlQuestion);

			// When the choice is the scene's first item, the AnalitcStoryItem action goes on the
			// question, since a choice has no list of lines.
			if(storyItemNum == 0)
			{
				ActionStory tempActionStory = new ActionStory();
				tempActionStory.SetAction("AnalitcStoryItem_"+sceneName+"_"+storyItemNum.ToString());
				choices.question.actions.Add(tempActionStory);
			}

			// Responses are storyItem elements nested inside the choice, stored in XML order.
			IEnumerable<XElement> responses = xmlChoices.Elements("storyItem");
			foreach(XElement xmlResponse in responses)
			{
				Response tempResponse = GetResponse(xmlResponse);
				choices.listResponses.Add(tempResponse);
			}
			
			IEnumerable<XElement> answers = xmlChoices.Elements("answer");
			foreach(XElement xmlAnswer in answers)
			{
				Answer tempAnswer = GetAnswer(xmlAnswer);
				choices.listAnswers.Add(tempAnswer);

				// idResponse is checked as a position in listResponses, not against each
				// Response.index. An out-of-range value is only logged, and the answer is still
				// kept.
				if(tempAnswer.idResponse < 0 || tempAnswer.idResponse >= choices.listResponses.Count)
				{
					Debug.LogError("Ne postoji responese: " + tempAnswer.idResponse);
				}			
			}
			Debug.Log("\t+ Finished Choices + " + choices.listAnswers.Count + " : " + choices.listResponses.Count);
			return choices;
		}

		private static Response GetResponse(XElement xmlResponse)
		{
			Response response = new Response();
			// The index attribute must be an integer; it is stored, but nothing here looks
			// responses up by it.
			response.index = int.Parse(xmlResponse.Attribute("index").Value);

			IEnumerable<XElement> lines = xmlResponse.Elements("line");
			foreach(XElement xmlLine in lines)
			{
				Line tempLine = GetLine(xmlLine);
				response.listLines.Add(tempLine);
			}
			return response;
		}
		
		private static Answer GetAnswer(XElement xmlAnswer)
		{
			Answer answer = new Answer();
			// idResponse must parse as an integer; GetChoices later checks its range.
			answer.idResponse = int.Parse(xmlAnswer.Attribute("idResponse").Value);
			answer.textAnswer = xmlAnswer.Value;

			if(xmlAnswer.Attribute("action") != null)
			{
				string[] tempActions = xmlAnswer.Attribute("action").Value.Split('#');
				foreach(string eachAction in tempActions)
				{
					ActionStory tempActionStory = new ActionStory();
					tempActionStory.SetAction(eachAction);
					answer.actions.Add(tempActionStory);
				}
			}
			return answer;
		}


		/// <summary>
		/// Creates storyBook when it is null, so this can run before ReadXMLBook. Each Elements
		/// call on a sequence gathers children from every matching group, so several colorHair
		/// blocks merge in file order.
		/// </summary>
		public static void ReadEditorCharacter() 
		{
			if(GlobalVariables.storyBook == null)
			{
				GlobalVariables.storyBook = new StoryBook();
			}

			TextAsset textAsset = Resources.Load(GlobalVariables.projectName+"/XML/EditorCharacter") as TextAsset;
			XElement xmlDoc = XElement.Parse(textAsset.ToString());
			
			IEnumerable<XElement> groups = xmlDoc.Elements("colorHair");
			IEnumerable<XElement> items = groups.Elements("color");
			foreach(XElement item in items)
			{
				GlobalVariables.storyBook.AddHairColor(GetMyColor(item));
			}

			groups = xmlDoc.Elements("colorSkin");
			items = groups.Elements("color");
			foreach(XElement item in items)
			{
				GlobalVariables.storyBook.AddSkinColor(GetMyColor(item));
			}

			groups = xmlDoc.Elements("colorEye");
			items = groups.Elements("color");
			foreach(XElement item in items)
			{
				GlobalVariables.storyBook.AddEyeColor(GetMyColor(item));
			}

			groups = xmlDoc.Elements("colorLips");
			items = groups.Elements("color");
			foreach(XElement item in items)
			{
				GlobalVariables.storyBook.AddLipsColor(GetMyColor(item));
			}
         
			//hairType
			groups = xmlDoc.Elements("hairType");
			items = groups.Elements("hair");
			foreach(XElement item in items)
			{
				GlobalVariables.storyBook.AddHairType(GetHairType(item));
			}

			groups = xmlDoc.Elements("clothesType");
			items = groups.Elements("clothes");
			foreach(XElement item in items)
			{
				GlobalVariables.storyBook.AddClothesType(GetClothesType(item));
			}

			groups = xmlDoc.Elements("hairAccessories");
			items = groups.Elements("accessories");
			foreach(XElement item in items)
			{
				GlobalVariables.storyBook.AddHairAccessories(GetHairAccessories(item));
			}

		}
		
		private static MyColor GetMyColor(XElement xmlColor)
		{
			string id = xmlColor.Attribute("id").Value;

			int red = int.Parse(xmlColor.Attribute("red").Value);
			int green = int.Parse(xmlColor.Attribute("green").Value);
			int blue = int.Parse(xmlColor.Attribute("blue").Value);

			// The shader attribute is optional and picks the constructor overload.
			if(xmlColor.Attribute("shader") != null)
				return new MyColor(id, red, green, blue, xmlColor.Attribute("shader").Value);
			else
				return new MyColor(id, red, green, blue);
		}
		
		private static HairType GetHairType(XElement xmlHair)
		{
			string id = xmlHair.Attribute("id").Value;
			
			// All three hair-part attributes are required; a missing one throws.
			string back = xmlHair.Attribute("back").Value;
			string front = xmlHair.Attribute("front").Value;
			string side = xmlHair.Attribute("side").Value;

			return new HairType(id, back, front, side);
		}

		private static ClothesType GetClothesType(XElement xmlClothes)
		{
			string id = xmlClothes.Attribute("id").Value;		
			string name = xmlClothes.Attribute("name").Value;			
			return new ClothesType(id, name);
		}
		private static HairAccessories GetHairAccessories(XElement xmlAccessories)
		{
			string id = xmlAccessories.Attribute("id").Value;		
			string name = xmlAccessories.Attribute("name").Value;			
			return new HairAccessories(id, name);
		}

		/// <summary>
		/// Builds actors the same way as ReadXMLBook, without names, and does not store them in
		/// storyBook.
		/// </summary>
		public static ActorData ReadTestActor() 
		{

			TextAsset textAsset = Resources.Load(GlobalVariables.projectName+"/XML/CharacterEmotions") as TextAsset;
			XElement xmlDoc = XElement.Parse(textAsset.ToString());

			IEnumerable<XElement> actors = xmlDoc.Elements("actor");
			foreach(XElement xmlActor in actors)
			{
				string name = xmlActor.Attribute("name").Value;
				string texture = xmlActor.Attribute("texture").Value;
				int anim2d = int.Parse(xmlActor.Attribute("isAnima2D").Value);
				int textOnMe = int.Parse(xmlActor.Attribute("isTextOnMe").Value);
				ActorData tempActor = new ActorData(name, texture, anim2d, textOnMe);

				IEnumerable<XElement> emotions = xmlActor.Elements("emotion");
				foreach(XElement xmlEmotion in emotions)
				{
					string emoName = xmlEmotion.Attribute("name").Value;
					List<string> layers = new List<string>();

					IEnumerable<XElement> lyr = xmlEmotion.Elements("layer");
					foreach(XElement xmlLayer in lyr)
					{
						string layerName = xmlLayer.Attribute("name").Value;
						layers.Add(layerName);
					}

					tempActor.dicEmoParameter.Add(emoName, layers);
				}

				// Returning inside the loop means only the first actor is read; any later ones are
				// ignored.
				return tempActor;
			}

			Debug.Log("+ Number of Story chapter + " + GlobalVariables.storyBook.numberOfStoryChapter.ToString());
			Debug.Log("+ Finished ReadXMLBook + " + GlobalVariables.storyBook.listChapter.Count.ToString() + " : " + GlobalVariables.storyBook.dicActorsData.Count.ToString()); 

			// null is returned only when the file has no actor element.
			return null;			
		}
	}
}
