/*
 * Keeps the game's shared static state (the loaded StoryBook and the player's name, clothes and
 * bow setting) and persists it and story progress through PlayerPrefs. SetStoryBook has to run
 * before anything that touches storyBook: it builds the book, calls the Parser readers, turns
 * finished-chapter flags into unlocks, then restores the saved position or resets it. Progress is
 * five integers (chapter, scene, story item, answer, line), written by SaveCurrentProgress and
 * ResetStory and read back on start. The avatar methods store option ids under fixed keys and
 * resolve them against the book's dictionaries, and the sprite helpers search Resources folders by
 * sprite name.
 */
using UnityEngine;
using static Amnesia.GlobalEnum;

namespace Amnesia
{

    public static class GlobalVariables
    {
        public static string projectName = "Amnesia";

        public static bool isAppStarted = false;
        public static bool isFirstSceneLoaded = false;

        public static int isNextScene = 0;
        public static int isChoserAnima = 0;
        public static string actorToShow = "null";

        public static string strAnimActor;
        public static string strMyName;
        public static string strMyChlothes;
        public static string strWeponBowOnMe;

        /// <summary>
        /// Null until SetStoryBook runs; the progress, scene and avatar methods here all
        /// dereference it.
        /// </summary>
        public static StoryBook storyBook;

        public static bool isUnlockAll = false;

        public static int semafor = 0;
        public static int semaforLimit = 1;

        /// <summary>
        /// Order inside matters: the book is created before the Parser calls, and the chapter count
        /// is read only after them.
        /// </summary>
        public static void SetStoryBook()
        {
            //INIT STORY BOOK
            storyBook = new StoryBook();
            Parser.ReadXMLBook();
            Parser.ReadEditorCharacter();

            // One-time step keyed on the last chapter index: with 5 chapters the key is
            // "chapter_4_old". When that key is missing, it is written first, and then each
            // chapter from index 4 down to 1 that has a Finished_ key is unlocked. Index 0 is
            // never touched by this loop.
            int lastChap = storyBook.numberOfStoryChapter - 1;
            if (!PlayerPrefs.HasKey("chapter_" + lastChap.ToString() + "_old"))
            {
                PlayerPrefs.SetInt("chapter_" + lastChap.ToString() + "_old", 1);
                PlayerPrefs.Save();
                for (int i = lastChap; i >= 1; i--)
                {
                    if (PlayerPrefs.HasKey("Finished_" + i))
                    {
                        storyBook.SetChapterUnlockAtIndex(i);
                    }
                }
            }

            //INIT FROM LAST PROGRESS
            if (PlayerPrefs.HasKey("currentScene"))
            {
                // Only the currentScene key is tested; the other four keys are read with GetInt,
                // which yields 0 for any absent key.
                storyBook.SetCurrentChapter(PlayerPrefs.GetInt("currentChapter"));

                int storagedInt = PlayerPrefs.GetInt("currentScene");
                storyBook.SetCurrentScene(storagedInt);

                storagedInt = PlayerPrefs.GetInt("currentStoryItem");
                storyBook.SetCurrentStoryItem(storagedInt);

                storagedInt = PlayerPrefs.GetInt("currentAnswer");
                storyBook.SetCurrentAnswerIndex(storagedInt);

                storagedInt = PlayerPrefs.GetInt("currentLine");
                storyBook.SetCurrentLine(storagedInt);
            }
            else
            {
                // No saved position: start at chapter 0, scene 0 with no answer (-1), and write
                // those values so the next start finds them.
                ResetStory();
            }

            if (PlayerPrefs.HasKey("myname"))
            {
                strMyName = PlayerPrefs.GetString("myname");
                HelpTest.CheckTestOnBtn();
            }
            else
            {
                SetMyName("Player");
            }

            if (PlayerPrefs.HasKey("myclothes"))
            {
                strMyChlothes = PlayerPrefs.GetString("myclothes");
            }
            else
            {
                SetMyClothes("SchoolUniform");
            }

            if (PlayerPrefs.HasKey("WeponBowOnMe"))
            {
                strWeponBowOnMe = PlayerPrefs.GetString("WeponBowOnMe");
            }
            else if (PlayerPrefs.HasKey("Finished_4"))
            {
                SetWeponBowOnMe("On");
            }
            else
            {
                SetWeponBowOnMe("Off");
            }

            strAnimActor = "none";
        }
        //END SetStoryBook

        public static int GetLastUnlockChapterIndex()
        {
            // Walks chapters in order. An End or Lock chapter stops the walk before its index is
            // recorded, a FreeToUnlock chapter is recorded and then stops it, and Unlock or
            // Promotion chapters let it continue. Example: Unlock, Unlock, FreeToUnlock, Lock
            // gives 2; a first chapter that is Lock, or an empty list, gives 0.
            int lastUnlockedChapter = 0;
            for (int i = 0; i < storyBook.listChapter.Count; i++)
            {
                StoryChapter story = storyBook.listChapter[i];
                if (story.state == ChapterStatus.End || story.state == ChapterStatus.Lock)
                {
                    break;
                }
                lastUnlockedChapter = i;
                if (story.state == ChapterStatus.FreeToUnlock)
                {
                    break;
                }
            }
            return lastUnlockedChapter;
        }

        public static void ResetStory()
        {
            // Resets both the in-memory cursor and the saved copy; -1 marks that no answer is
            // chosen.
            storyBook.SetCurrentChapter(0);
            storyBook.SetCurrentScene(0);
            storyBook.SetCurrentStoryItem(0);
            storyBook.SetCurrentAnswerIndex(-1);
            storyBook.SetCurrentLine(0);

            PlayerPrefs.SetInt("currentChapter", 0);
            PlayerPrefs.SetInt("currentScene", 0);
            PlayerPrefs.SetInt("currentStoryItem", 0);
            PlayerPrefs.SetInt("currentAnswer", -1);
            PlayerPrefs.SetInt("currentLine", 0);
            PlayerPrefs.Save();
        }

        public static void SaveCurrentProgress()
        {
            // GetCurrentNumOfChapter resets the whole story when the chapter index is past the
            // last chapter. In that case this first call zeroes the cursor, and the remaining
            // calls save those reset values.
            PlayerPrefs.SetInt("currentChapter", storyBook.GetCurrentNumOfChapter());
            PlayerPrefs.SetInt("currentScene", storyBook.GetCurrentNumOfScene());
            PlayerPrefs.SetInt("currentStoryItem", storyBook.GetCurrentNumOfStoryItem());
            PlayerPrefs.SetInt("currentAnswer", storyBook.GetCurrentAnswerIndex());
            PlayerPrefs.SetInt("currentLine", storyBook.GetCurrentNumOfLine());
            PlayerPrefs.Save();

            Debug.Log("- " + storyBook.GetCurrentNumOfChapter() + "- "
                          + storyBook.GetCurrentNumOfScene() + " - "
                          + storyBook.GetCurrentNumOfStoryItem() + " - "
                          + storyBook.GetCurrentNumOfLine());

        }

        public static void SetChapterStory(int index)
        {
            // Only a switch to a different chapter resets progress; choosing the current chapter
            // keeps the saved position. ResetStory writes chapter 0, which SaveCurrentProgress
            // then overwrites with the new index.
            int currChapter = storyBook.GetCurrentNumOfChapter();
            if (currChapter != index)
            {
                ResetStory();
                storyBook.SetCurrentChapter(index);
                SaveCurrentProgress();
            }
        }

        public static void SetChapterStatus(int index, ChapterStatus status)
        {
            // Stored as the enum's integer value under ChapterStatus_<index>, the key
            // GetChapterStatus reads back.
            PlayerPrefs.SetInt("ChapterStatus_" + index.ToString(), (int)status);
            PlayerPrefs.Save();
        }

        public static int GetChapterStatus(int index)
        {
            // Returns -1 when the chapter never had a status saved, otherwise the stored
            // ChapterStatus value as an int.
            if (PlayerPrefs.HasKey("ChapterStatus_" + index.ToString()))
            {
                return PlayerPrefs.GetInt("ChapterStatus_" + index.ToString());
            }
            else
            {
                return -1;
            }
        }

        public static void SetFinished(string chapNumber)
        {
            // The stored text is not read back here; SetStoryBook only checks whether the
            // Finished_ key exists.
            PlayerPrefs.SetString("Finished_" + chapNumber, "End");
            PlayerPrefs.Save();
        }

        public static void SetNextScene(string toScene)
        {
            // Keyed by the current scene's name, so the override applies only when leaving that
            // particular scene.
            PlayerPrefs.SetString("NextScene_" + storyBook.GetCurrentScene().nameScene, toScene);
            PlayerPrefs.Save();
        }
        public static int GetNextScene()
        {
            // The default is the next scene in order: from index 2 the result is 3.
            int result = storyBook.GetCurrentNumOfScene();

            string currScene = storyBook.GetCurrentScene().nameScene;

            if (PlayerPrefs.HasKey("NextScene_" + currScene))
            {
                string nextScene = PlayerPrefs.GetString("NextScene_" + currScene);
                int indexScene = 0;
                foreach (StoryScene scene in storyBook.GetCurrentChapter().listStoryScene)
                {
                    // The stored value is a name suffix: a stored "3" matches the scene named
                    // "scene_3".
                    if (scene.nameScene == "scene_" + nextScene)
                    {
                        return indexScene;
                    }
                    indexScene++;
                }
                // When no scene matches, the list count is returned, one past the last index, so
                // GetCurrentScene then logs an error and yields null.
                return storyBook.GetCurrentChapter().listStoryScene.Count;
            }
            else
            {
                return result + 1;
            }
        }

        public static int GetStartScene()
        {
            return 0;
        }

        /// <summary>
        /// 1)  SetAvatartHairType, SetAvatartHairColor, SetAvatartEyeColor, SetAvatartSkinColor, SetAvatartLipsColor, SetAvatartClothesType, SetAvatartHairAccessories; with idKey
        /// 2)  GetAvatartHairTypeKey, GetAvatartHairColorKey, GetAvatartEyeColorKey, GetAvatartSkinColorKey, GetAvatartLipsColorKey, GetAvatartClothesTypeKey, GetAvatartHairAccessoriesKey; without idKey
        /// 3)  GetAvatartHairType, GetAvatartHairColor, GetAvatartEyeColor, GetAvatartSkinColor, GetAvatartLipsColor, GetAvatartClothesType, GetAvatartHairAccessories; without idKey
        /// </summary>
        public static void SetAvatartHairType(string idHairType)
        {
            SetAvatartParameter(idHairType, "AvatartHairType");
        }
        public static string GetAvatartHairTypeKey()
        {
            return GetAvatarParameter("AvatartHairType");
        }
        public static HairType GetAvatartHairType()
        {
            // Returns null when the stored id has no entry in the book's hair type dictionary; the
            // other avatar getters behave the same.
            string key = GetAvatartHairTypeKey();
            return storyBook.GetHairType(key);
        }

        public static void SetAvatartHairColor(string idHairColor)
        {
            SetAvatartParameter(idHairColor, "AvatartHairColor");
        }
        public static string GetAvatartHairColorKey()
        {
            return GetAvatarParameter("AvatartHairColor");
        }

        public static MyColor GetAvatartHairColor()
        {
            string key = GetAvatartHairColorKey();
            return storyBook.GetHairColor(key);
        }

        public static void SetAvatartEyeColor(string idEyeColor)
        {

            SetAvatartParameter(idEyeColor, "AvatartEyeColor");
        }
        public static string GetAvatartEyeColorKey()
        {
            return GetAvatarParameter("AvatartEyeColor");
        }

        public static MyColor GetAvatartEyeColor()
        {
            string key = GetAvatartEyeColorKey();
            return storyBook.GetEyeColor(key);
        }

        public static void SetAvatartSkinColor(string idSkinColor)
        {

            SetAvatartParameter(idSkinColor, "AvatartSkinColor");
        }
        public static string GetAvatartSkinColorKey()
        {
            return GetAvatarParameter("AvatartSkinColor");
        }

        public static MyColor GetAvatartSkinColor()
        {
            string key = GetAvatartSkinColorKey();
            return storyBook.GetSkinColor(key);
        }

        public static void SetAvatartLipsColor(string idLipsColor)
        {

            SetAvatartParameter(idLipsColor, "AvatartLipsColor");
        }
        public static string GetAvatartLipsColorKey()
        {
            return GetAvatarParameter("AvatartLipsColor");
        }

        public static MyColor GetAvatartLipsColor()
        {
            string key = GetAvatartLipsColorKey();
            return storyBook.GetLipsColor(key);
        }

        public static void SetAvatartClothesType(string idClothesType)
        {

            SetAvatartParameter(idClothesType, "AvatartClothesType");
        }
        public static string GetAvatartClothesTypeKey()
        {
            return GetAvatarParameter("AvatartClothesType");
        }

        public static ClothesType GetAvatartClothesType()
        {
            string key = GetAvatartClothesTypeKey();
            return storyBook.GetClothesType(key);
        }

        public static void SetAvatartHairAccessories(string idAccessories)
        {

            SetAvatartParameter(idAccessories, "AvatartHairAccessories");
        }
        public static string GetAvatartHairAccessoriesKey()
        {
            return GetAvatarParameter("AvatartHairAccessories");

        }
        public static HairAccessories GetAvatartHairAccessories()
        {
            string key = GetAvatartHairAccessoriesKey();
            return storyBook.GetHairAccessories(key);
        }


        static void SetAvatartParameter(string idKey, string param)
        {
            // Written and saved at once, so each avatar choice survives a restart even if progress
            // is not saved.
            PlayerPrefs.SetString(param, idKey);
            PlayerPrefs.Save();
        }
        static string GetAvatarParameter(string param)
        {
            // A missing key is filled with "0" and saved, so the first read both returns and
            // persists the default id. "0" is also the id the parameterless option constructors
            // assign.
            if (PlayerPrefs.HasKey(param))
            {
                return PlayerPrefs.GetString(param);
            }
            else
            {
                SetAvatartParameter("0", param);
                return "0";
            }
        }

        //OLD SPRITE
        public static Sprite GetSpriteEmotion(string nameEmo, ActorData actor)
        {
            // The literal text "null" means no emotion; it skips the load and falls through to the
            // log and the null result.
            if (nameEmo != "null")
            {
                // LoadAll runs on each call and returns every sprite under
                // Amnesia/Texture/<actor.texture>, which is then searched by name.
                Sprite[] sprites = Resources.LoadAll<Sprite>(GlobalVariables.projectName + "/Texture/" + actor.texture);
                foreach (Sprite sprite in sprites)
                {
                    // The expected sprite name is the actor name without "_Phone", an underscore
                    // and the emotion: actor "Hero_Phone" with "Smile" looks for "Hero_Smile".
                    if (sprite.name == actor.name.Replace("_Phone", string.Empty) + "_" + nameEmo) //NAJBITNIJE, dodao da skida _Phone takodje
                    {
                        return sprite;
                    }

                }
            }

            // Narator and Narator_Clock are left out of the log, so a miss for them stays silent.
            if (actor.name != "Narator" && actor.name != "Narator_Clock")
            {
                Debug.Log("ERROR: Ne postoji Emo sa imenom: " + actor.name + "_" + nameEmo + " u tex " + actor.texture);
            }

            return null;
        }

        //GENERAL SPRITE
        public static Sprite GetSpriteByName(string name, string pathTexture)
        {
            if (name != "null")
            {
                Sprite[] sprites = Resources.LoadAll<Sprite>(GlobalVariables.projectName + "/" + pathTexture);

                foreach (Sprite sprite in sprites)
                {
                    if (sprite.name == name)
                    {
                        return sprite;
                    }

                }
            }

            Debug.LogError("Ne postoji Sprite sa imenom: " + name + " , u tex : " + pathTexture);

            return null;
        }

        //PARAM SPRITE
        public static Sprite GetSpriteFromSpriteArray(Sprite[] sprites, string name)
        {
            // Same name search as GetSpriteByName, but over sprites the caller already loaded, so
            // no Resources access happens here.
            if (name != "null")
            {
                foreach (Sprite sprite in sprites)
                {
                    if (sprite.name == name)
                    {
                        return sprite;
                    }

                }
            }

            Debug.LogError("Ne postoji Sprite sa imenom: " + name + " , u zadatoj sliti");

            return null;
        }

        public static bool ShowStartLanguage()
        {
            // True only the first time ever: the call itself records the key, so a second call
            // returns false even within the same run.
            if (PlayerPrefs.HasKey("isAppStarted"))
            {
                return false;
            }
            else
            {
                PlayerPrefs.SetInt("isAppStarted", 1);
                PlayerPrefs.Save();
                return true;
            }
        }

        public static void SetMyName(string name)
        {
            // Empty text is rejected with an error log, and the previous name stays in place.
            if (name != string.Empty)
            {
                strMyName = name;
                PlayerPrefs.SetString("myname", name);
                PlayerPrefs.Save();
                HelpTest.CheckTestOnBtn();
            }
            else
            {
                Debug.LogError("Invalid Format - prazan string");
            }
        }

        public static void SetMyClothes(string clothes)
        {
            if (clothes != string.Empty)
            {
                strMyChlothes = clothes;
                PlayerPrefs.SetString("myclothes", clothes);
                PlayerPrefs.Save();
            }
            else
            {
                Debug.LogError("Invalid Format - prazan string");
            }
        }

        public static void SetWeponBowOnMe(string active)
        {
            if (active != string.Empty)
            {
                strWeponBowOnMe = active;
                PlayerPrefs.SetString("WeponBowOnMe", strWeponBowOnMe);
                PlayerPrefs.Save();
            }
            else
            {
                Debug.LogError("Invalid Format - prazan string");
            }
        }

        public static void SetTackaForArabian(ref string resultStr)
        {
            // Moves up to three leading '.' or '!' characters to the end, each becoming '.'.
            // Example: "!!Hi" becomes "Hi..", and "!?x" becomes "?x." because the loop stops at
            // the first other character. Each pass appends a character, so the string never
            // empties and the index 0 check stays valid.
            if (resultStr.Length > 0)
            {
                for (var i = 0; ((resultStr[0] == '.' || resultStr[0] == '!') && i < 3); i++)
                {
                    resultStr = resultStr.Remove(0, 1);
                    resultStr = resultStr + ".";
                }
            }
        }

        public static Texture2D GetTexture2D(string texName)
        {
            // Loads from Amnesia/Textures, a different folder from the Texture folder
            // GetSpriteEmotion uses; a missing asset yields null.
            return (Texture2D)Resources.Load(projectName + "/Textures/" + texName);
        }

        ////END CLASS GlobalVariables
    }
}
