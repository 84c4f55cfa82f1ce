// The start of the game on the Player: registers the scene stand-ins by name and loads MainMenu.
using System;
using UnityEngine;

namespace Player
{
    public static class Game
    {
        public const float FrameTime = 1f / 30;

        public static Action SceneFor(string name)
        {
            switch (name)
            {
                case "MainMenu":
                    return MainMenuScene.Build;
                case "EndMenu":
                    return EndMenuScene.Build;
                case "EditorCharacter":
                    return EditorScene.Build;
                case "UnityChan":
                    return UnityChanScene.Build;
                default:
                    return name.StartsWith("scene_") ? StoryScene.Build : null;
            }
        }

        /// <summary>Starts the game with the saved data of the given file (null: a fresh store in memory).</summary>
        public static void Start(string prefsFile)
        {
            // Unity's PlayerPrefs has no UseFile. Here the saved data comes from the chosen file.
            PlayerPrefs.UseFile(prefsFile);
            Load();
        }

        /// <summary>Starts the game afresh on the saved data in force: every object goes, MainMenu loads.</summary>
        public static void Load()
        {
            Engine.Reset();
            Engine.SceneBuilder = SceneFor;
            Engine.LoadSceneNow("MainMenu");
        }
    }
}
