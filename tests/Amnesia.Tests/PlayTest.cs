using System.Collections.Generic;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

namespace Amnesia.Tests
{
    // Plays the game as the Player joins it: its scene stand-ins, frames of a fixed length, taps on the screen.
    public abstract class PlayTest
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one.
        /// </summary>
        protected PlayTest()
        {
            Engine.Log = TextWriter.Null;
            PlayerPrefs.UseFile(null);
            // the game's static state of an earlier run
            GlobalVariables.isFirstSceneLoaded = false;
            GlobalVariables.isChoserAnima = 0;
            // A MiniGame action can leave Bear here, and a later test expects the boar by default.
            MiniGameInScene.animalName = "Boar";
            ActorControl.tempTestActor = null;
        }

        protected static void Start()
        {
            Game.Load();
            // One second of frames lets start-up finish before the test looks at the screen.
            Run(1);
        }

        // the saved data of a player who chose a language and a name before
        protected static void Returning(string name)
        {
            PlayerPrefs.SetInt("isAppStarted", 1);
            // A language set before this call is kept; only a missing one becomes "_en".
            if (!PlayerPrefs.HasKey("choosenLanguage"))
            {
                PlayerPrefs.SetString("choosenLanguage", "_en");
            }
            PlayerPrefs.SetString("myname", name);
        }

        // a returning player plays on from a saved position in the story: MainMenu, Play, the preview's Play
        protected static void PlayFrom(int chapter, int scene, int item = 0, int line = 0)
        {
            Returning("Mia");
            // Statuses 1 to chapter are unlocked, so the chapter at index chapter can be played.
            // With chapter 0 nothing changes.
            for (int i = 0; i < chapter; i++)
            {
                GlobalVariables.SetChapterStatus(i + 1, GlobalEnum.ChapterStatus.Unlock);
            }
            PlayerPrefs.SetInt("currentChapter", chapter);
            PlayerPrefs.SetInt("currentScene", scene);
            PlayerPrefs.SetInt("currentStoryItem", item);
            // -1 means no answer was chosen, so the story resumes on the item itself.
            PlayerPrefs.SetInt("currentAnswer", -1);
            PlayerPrefs.SetInt("currentLine", line);
            Start();
            Tap("Canvas/MainMenu/PlayBtn");
            Tap("Canvas/Chapters/ChapterPreview/PlayButton");
            Run(2);
        }

        // the line that the text box shows
        protected static string Line()
        {
            return UnityEngine.Object.FindObjectOfType<TextBox>().GetText().text;
        }

        protected static void Next()
        {
            Tap("Canvas/Panel/Talk/ButtonNext");
            Run(3);
        }

        protected static void Answer(int index)
        {
            // The two question kinds use different holders, so whichever shows this answer is
            // tapped.
            string path = CanTap("Canvas/Panel/Talk/Choiceser/Answer" + index) ? "Canvas/Panel/Talk/Choiceser/Answer" : "Canvas/Panel/Talk/ChoiceserQuest/Answer";
            Tap(path + index);
            Run(3);
        }

        // taps Next, and the first answer of a question, until the scene is loaded
        protected static void PlayUntil(string sceneName)
        {
            // At most 60 steps, and the assertion after the loop reports a story that never
            // reaches the scene.
            for (int i = 0; i < 60 && Engine.ActiveSceneName != sceneName; i++)
            {
                if (CanTap("Canvas/Panel/Talk/ButtonNext"))
                {
                    Next();
                }
                else
                {
                    Answer(0);
                }
            }
            Assert.Equal(sceneName, Engine.ActiveSceneName);
        }

        protected static void Run(float seconds)
        {
            // Steps of FrameTime until at least seconds have passed; float rounding can add one
            // step.
            for (float t = 0; t < seconds; t += Game.FrameTime)
            {
                Engine.Step(Game.FrameTime);
            }
        }

        protected static void Tap(string path)
        {
            // A missing button fails the test at once instead of tapping nothing.
            Assert.True(Display.Tap(path), "no button to tap: " + path);
            Run(1);
        }

        protected static void Type(string path, string text)
        {
            // Typing runs no frames.
            Assert.True(Display.Type(path, text), "no field: " + path);
        }

        // the visible text at a path, or null
        protected static string Text(string path)
        {
            foreach (string line in Display.Texts())
            {
                if (line.StartsWith(path + ": "))
                {
                    // Skips the path and ": "; "A/B: hi" read at "A/B" gives "hi".
                    return line.Substring(path.Length + 2);
                }
            }
            return null;
        }

        protected static List<string> Texts()
        {
            return Display.Texts();
        }

        protected static bool CanTap(string path)
        {
            // Paths must match exactly, so clones with one path all match.
            return Display.Buttons().Exists(b => Display.PathOf(b.gameObject) == path);
        }

        protected static GameObject Object(string path)
        {
            return GameObject.Find(path);
        }
    }
}
