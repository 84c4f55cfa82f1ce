// Scene stand-in "EndMenu": the end of a chapter, with the next chapter's item and its countdown.
using Amnesia;
using UnityEngine;
using static Player.Kit;

namespace Player
{
    static class EndMenuScene
    {
        public static void Build()
        {
            GameObject app = Node((Transform)null, "Aplikacija");
            Aplikacija aplikacija = Add<Aplikacija>(app);
            aplikacija.rateUrlGooglePlay = "https://play.example/store/apps/amnesia";

            GameObject canvas = Node((Transform)null, "Canvas");
            Add<MenuManager>(canvas);
            ScenaControler scena = Add<ScenaControler>(canvas);
            StoryScene.Transition(Node(canvas, "Panel"));
            GameObject menu = Node(canvas, "MainMenu");
            Tmp(menu, "Title", "The end of the chapter");
            GameObject next = MainMenuScene.ChapterItem(menu, "ButtonEmptyEnd");
            ScrolItemChapter item = Add<ScrolItemChapter>(next);
            item.isEndChapter = true;
            item.lockedMaterial = Material("Sepia");
            item.unlockedMaterial = Material("UI/Default");
            Button(menu, "HomeBtn", Call(aplikacija, "SoundClick"), Call(scena, "GoToHome"));
            Button(menu, "RateBtn", Call(aplikacija, "FlurryEventFromEndMenu", "EndMenu_Rate_"), Call(aplikacija, "Rate"));
            Button(menu, "RefreshBtn", Call(scena, "RefreshChapterInterface"));
        }
    }
}
