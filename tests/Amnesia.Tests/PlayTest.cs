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
        protected PlayTest()
        {
            Engine.Log = TextWriter.Null;
            PlayerPrefs.UseFile(null);
            GlobalVariables.isFirstSceneLoaded = false;
        }

        protected static void Start()
        {
            Game.Load();
            Run(1);
        }

        // the saved data of a player who chose a language and a name before
        protected static void Returning(string name)
        {
            PlayerPrefs.SetInt("isAppStarted", 1);
            PlayerPrefs.SetString("choosenLanguage", "_en");
            PlayerPrefs.SetString("myname", name);
        }

        protected static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += Game.FrameTime)
            {
                Engine.Step(Game.FrameTime);
            }
        }

        protected static void Tap(string path)
        {
            Assert.True(Display.Tap(path), "no button to tap: " + path);
            Run(1);
        }

        protected static void Type(string path, string text)
        {
            Assert.True(Display.Type(path, text), "no field: " + path);
        }

        // the visible text at a path, or null
        protected static string Text(string path)
        {
            foreach (string line in Display.Texts())
            {
                if (line.StartsWith(path + ": "))
                {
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
            return Display.Buttons().Exists(b => Display.PathOf(b.gameObject) == path);
        }

        protected static GameObject Object(string path)
        {
            return GameObject.Find(path);
        }
    }
}
