/*
 * Holds the loaded story (chapters with their scenes and items) along with actor data, the avatar
 * option dictionaries and a reading cursor of chapter, scene, story item, line and answer index.
 * The GetCurrent methods resolve the cursor level by level, from line through item and scene to
 * chapter, and return null once an index runs past its list. The GetNext methods move one level
 * forward and zero every finer level. The Set methods let GlobalVariables restore a saved cursor
 * without any checks. Chapter state changes update both the chapter object and PlayerPrefs through
 * GlobalVariables.
 */
using System.Collections.Generic;
using UnityEngine;
using static Amnesia.GlobalEnum;

namespace Amnesia
{
    public class StoryBook
    {
        public List<StoryChapter> listChapter;
        public Dictionary<string, ActorData> dicActorsData;
        private int currentChapter;
        private int currentScene;
        private int currentStoryItem;
        private int currentLine;
        public Dictionary<string, MyColor> dicColorHair;
        public Dictionary<string, MyColor> dicColorSkin;
        public Dictionary<string, MyColor> dicColorEye;
        public Dictionary<string, MyColor> dicColorLips;
        public Dictionary<string, HairType> dicHairType;
        public Dictionary<string, ClothesType> dicClothesType;
        public Dictionary<string, HairAccessories> dicHairAccessories;
        public int numberOfStoryChapter;
        /// <summary>
        /// -1 means no answer is chosen for the current choice item.
        /// </summary>
        private int currentAnswerIndex = -1;

        public StoryBook()
        {
            listChapter = new List<StoryChapter>();
            dicActorsData = new Dictionary<string, ActorData>();
            currentScene = 0;

            dicColorHair = new Dictionary<string, MyColor>();
            dicColorSkin = new Dictionary<string, MyColor>();
            dicColorEye = new Dictionary<string, MyColor>();
            dicColorLips = new Dictionary<string, MyColor>();
            dicHairType = new Dictionary<string, HairType>();
            dicClothesType = new Dictionary<string, ClothesType>();
            dicHairAccessories = new Dictionary<string, HairAccessories>();
        }

        public void AddHairColor(MyColor col)
        {
            // Dictionary.Add throws on a duplicate id, so each option id can be registered only
            // once; the same holds for the other Add methods.
            dicColorHair.Add(col.idCol, col);

        }

        public MyColor GetHairColor(string key)
        {
            // An unknown id, such as a saved id with no matching entry, gives null rather than
            // throwing; the other Get lookups behave the same.
            if (dicColorHair.ContainsKey(key))
            {
                return dicColorHair[key];
            }
            else
            {
                return null;
            }
        }

        public void AddSkinColor(MyColor col)
        {
            dicColorSkin.Add(col.idCol, col);
        }

        public MyColor GetSkinColor(string key)
        {
            if (dicColorSkin.ContainsKey(key))
            {
                return dicColorSkin[key];
            }
            else
            {
                return null;
            }
        }

        public void AddEyeColor(MyColor col)
        {
            dicColorEye.Add(col.idCol, col);
        }

        public MyColor GetEyeColor(string key)
        {
            if (dicColorEye.ContainsKey(key))
            {
                return dicColorEye[key];
            }
            else
            {
                return null;
            }
        }

        public void AddLipsColor(MyColor col)
        {
            dicColorLips.Add(col.idCol, col);
        }

        public MyColor GetLipsColor(string key)
        {
            if (dicColorLips.ContainsKey(key))
            {
                return dicColorLips[key];
            }
            else
            {
                return null;
            }
        }

        public void AddHairType(HairType hair)
        {
            dicHairType.Add(hair.idHairType, hair);
        }

        public HairType GetHairType(string key)
        {
            if (dicHairType.ContainsKey(key))
            {
                return dicHairType[key];
            }
            else
            {
                return null;
            }
        }

        public void AddClothesType(ClothesType clothes)
        {
            dicClothesType.Add(clothes.idClothes, clothes);
        }

        public ClothesType GetClothesType(string key)
        {
            if (dicClothesType.ContainsKey(key))
            {
                return dicClothesType[key];
            }
            else
            {
                return null;
            }
        }

        public void AddHairAccessories(HairAccessories accessories)
        {
            dicHairAccessories.Add(accessories.idAccessories, accessories);
        }

        public HairAccessories GetHairAccessories(string key)
        {
            if (dicHairAccessories.ContainsKey(key))
            {
                return dicHairAccessories[key];
            }
            else
            {
                return null;
            }
        }

        public StoryItemType GetCurrentType()
        {
            StoryItem currItem = GetCurrentStoryItem();
            if (currItem != null)
            {
                // A choice item whose answer is already selected reports Response, so the reply
                // lines are shown instead of the question again.
                if (currItem.type == StoryItemType.Choices || currItem.type == StoryItemType.ChoicesQuest)
                {
                    if (((Choices)currItem).GetAnswerSelected() != null)
                        return StoryItemType.Response;
                }
                return GetCurrentStoryItem().type;
            }
            // No current item (past the scene's items, or no valid scene) is reported as TheEnd.
            return StoryItemType.TheEnd;
        }

        public StoryChapter GetCurrentChapter()
        {
            // Past the last chapter the error is logged and null is returned, which
            // GetCurrentScene passes on.
            if (currentChapter < listChapter.Count)
            {
                return listChapter[currentChapter];
            }
            else
            {
                Debug.LogError("currentChapter < listChapter.Count");
                return null;
            }
        }

        public StoryChapter GetNextChapter()
        {
            // The finer counters are zeroed first, so the new chapter starts at its first scene,
            // item and line with no answer.
            currentLine = 0;
            currentStoryItem = 0;
            currentAnswerIndex = -1;
            currentScene = 0;
            currentChapter++;

            return GetCurrentChapter();
        }

        public void CheckStartScene()
        {
        }
        public StoryScene GetCurrentScene()
        {
            StoryChapter tempChapter = GetCurrentChapter();
            if (tempChapter != null)
            {
                CheckStartScene();

                if (currentScene < tempChapter.listStoryScene.Count)
                {
                    return tempChapter.listStoryScene[currentScene];
                }
                else
                {
                    Debug.LogError("currentScene >= listStoryScene.Count");
                    return null;
                }
            }
            else
                return null;
        }

        public StoryScene GetNextScene()
        {
            currentLine = 0;
            currentStoryItem = 0;
            currentAnswerIndex = -1;

            // GlobalVariables.GetNextScene reads the scene index and name before currentScene is
            // reassigned, so a stored branch for the scene being left picks the target. Without
            // one, the index just goes up by one.
            currentScene = GlobalVariables.GetNextScene();

            SetCurrentScene(currentScene);
            return GetCurrentScene();
        }

        StoryItem GetCurrentStoryItem()
        {
            StoryScene tempScene = GetCurrentScene();
            if (tempScene != null)
            {
                // Running past the items is the normal end of a scene, so this logs plainly rather
                // than as an error.
                if (currentStoryItem < tempScene.listStoryItems.Count)
                {
                    return tempScene.listStoryItems[currentStoryItem];
                }
                else
                {
                    Debug.Log("currentStoryItem >= tempScene.listStoryItems.Count");
                    return null;
                }

            }
            else
                return null;
        }

        public StoryItem GetNextStoryItem()
        {
            currentLine = 0;
            // Moving to the next item clears the line and the answer, so a following choice starts
            // unanswered.
            currentStoryItem++;
            currentAnswerIndex = -1;
            return GetCurrentStoryItem();
        }

        public List<Answer> GetListAnswer()
        {
            // Only valid while the current item is a Choices; any other item, or none, makes the
            // cast or the access fail.
            return ((Choices)GetCurrentStoryItem()).listAnswers;
        }

        public Line GetCurrentQuestion()
        {
            return ((Choices)GetCurrentStoryItem()).GetQuestion();
        }

        public Line GetCurrentLine()
        {
            Debug.Log("currentStoryItem: " + currentStoryItem);
            Debug.Log("currentLine: " + currentLine);

            StoryItem currItem = GetCurrentStoryItem();

            if (currItem != null)
            {
                // Any item that is not a choice is read as a StoryLine, and its lines are indexed
                // by currentLine.
                if (currItem.type != StoryItemType.Choices && currItem.type != StoryItemType.ChoicesQuest)
                {
                    //debilna provera za slucaj kad si sacuvao Response a krenes od pocetka iz fajla.
                    if (currItem.type != StoryItemType.Response)
                    {
                        // A saved answer index only has meaning on a Response item, so it is
                        // cleared here when resuming on any other type.
                        GlobalVariables.storyBook.SetCurrentAnswerIndex(-1);
                    }

                    if (currentLine < ((StoryLine)currItem).listLines.Count)
                    {
                        return ((StoryLine)currItem).listLines[currentLine];
                    }
                }
                else
                {
                    if (((Choices)currItem).GetAnswerSelected() != null)
                    {
                        if (currentLine < ((Choices)currItem).GetResponse().listLines.Count)
                        {
                            return ((Choices)currItem).GetResponse().listLines[currentLine];
                        }
                    }
                    else
                    {
                        if (currentLine == 0)
                        {
                            return ((Choices)currItem).GetQuestion();
                        }
                    }
                }
            }
            // Null means the current item has no line at this position, and the caller should move
            // on.
            return null;
        }

        public Line GetNextLine()
        {
            currentLine++;
            return GetCurrentLine();
        }

        public ActorData GetActorData(string name)
        {
            if (dicActorsData.ContainsKey(name))
            {
                return dicActorsData[name];
            }
            else
            {
                return null;
            }

        }

        public int GetCurrentNumOfChapter()
        {
            // Side effect: an out-of-range chapter resets the whole story and the saved progress,
            // so the returned value is then 0.
            if (currentChapter >= listChapter.Count)
            {
                GlobalVariables.ResetStory();
            }
            return currentChapter;
        }
        public int GetCurrentNumOfScene()
        {
            return currentScene;
        }
        public int GetCurrentNumOfStoryItem()
        {
            return currentStoryItem;
        }
        public int GetCurrentNumOfLine()
        {
            return currentLine;
        }

        public int GetCurrentAnswerIndex()
        {
            return currentAnswerIndex;
        }

        public void SetChapterUnlock(StoryChapter data)
        {
            // IndexOf compares by reference; a chapter not in the list gives -1 and nothing
            // changes.
            int index = listChapter.IndexOf(data);
            if (index >= 0)
            {
                SetChapterUnlockAtIndex(index);
            }
        }

        public void SetChapterFreeToUnlock(int index)
        {
            ChapterStatus status = ChapterStatus.FreeToUnlock;
            // Only a Lock chapter becomes FreeToUnlock; Unlock, End or Promotion chapters keep
            // their state, and an index past the list is ignored.
            if (index < listChapter.Count && listChapter[index].state == ChapterStatus.Lock)
            {
                listChapter[index].state = status;
                GlobalVariables.SetChapterStatus(index, status);
            }
        }

        public void SetChapterUnlockAtIndex(int index)
        {
            SetChapterStatus(index, ChapterStatus.Unlock);
        }

        void SetChapterStatus(int index, ChapterStatus status)
        {
            // Updates the chapter in memory and its saved status together; an index past the list
            // is skipped.
            if (index < listChapter.Count)
            {
                listChapter[index].state = status;
                GlobalVariables.SetChapterStatus(index, status);
            }
        }

        public void SetCurrentChapter(int current)
        {
            // The setters store values unchecked; a bad index shows up later as a null from the
            // GetCurrent methods.
            currentChapter = current;
        }
        public void SetCurrentScene(int current)
        {
            this.currentScene = current;
        }
        public void SetCurrentStoryItem(int current)
        {
            currentStoryItem = current;
        }
        public void SetCurrentLine(int current)
        {
            currentLine = current;
        }
        public void SetCurrentAnswerIndex(int current)
        {
            currentAnswerIndex = current;
        }

        public List<ActionStory> SetAnswer(int index)
        {
            // The line and answer index are set before the item records the choice, and the
            // selected answer's actions are returned to the caller.
            currentLine = 0;
            this.currentAnswerIndex = index;
            ((Choices)GetCurrentStoryItem()).SetAnswer(index);
            return ((Choices)GetCurrentStoryItem()).GetAnswerSelected().actions;
        }

        public void ReadCurrentScene()
        {
            StoryScene tempScene = GetCurrentScene();
            if (tempScene != null)
            {
                // The current scene object is handed to Parser.ReadXMLScene; when no scene is
                // current, the end of the story is logged instead.
                Parser.ReadXMLScene(tempScene);
            }
            else
            {
                Debug.LogError("THE END OF STORY!!!!");
            }
        }

        public void ClearAllStoryItems()
        {
            // Empties the item list of every scene in every chapter, while keeping the chapters
            // and scenes themselves.
            foreach (StoryChapter chap in listChapter)
            {
                foreach (StoryScene scene in chap.listStoryScene)
                {
                    scene.listStoryItems.Clear();
                }
            }
        }
    }
}
