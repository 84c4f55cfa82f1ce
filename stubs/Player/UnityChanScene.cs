// Scene stand-in "UnityChan": the actor test scene, its actors and the test buttons of ActorControl.
using Amnesia;
using UnityEngine;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
    static class UnityChanScene
    {
        public static void Build()
        {
            GameObject app = Node((Transform)null, "Aplikacija");
            Aplikacija aplikacija = Add<Aplikacija>(app);
            GameObject actors = Node((Transform)null, "Actors");
            ActorControl me = StoryScene.BuildMe(Node(actors, "Me"));
            ActorControl hiro = StoryScene.BuildHiro(Node(actors, "Hiro"));

            GameObject canvas = Node((Transform)null, "Canvas");
            Button(canvas, "ActorMe", Call(me, "SetTestActor"));
            Button(canvas, "ActorHiro", Call(hiro, "SetTestActor"));
            // one button per emotion of the test actor (CharacterEmotions.xml), its text the emotion
            GameObject emotions = Node(canvas, "Emotions");
            foreach (string emotion in Parser.ReadTestActor().dicEmoParameter.Keys)
            {
                Button button = Button(emotions, emotion);
                UiText(button.gameObject, "Text", emotion);
                Listen(button, Call(me, "SetTestEmo", button));
            }
            Button clothes = Button(Node(canvas, "Clothes"), "1");
            Listen(clothes, Call(me, "SetTestClothes", clothes));
            Button(canvas, "HairType", Call(me, "SetTestHairType"));
            Button(canvas, "Accessories", Call(me, "SetTestAccessories"));
            Button talk = Button(canvas, "Talk");
            talk.image.color = Color.green;
            Listen(talk, Call(me, "TestTalk", talk));
            GameObject tools = Node(canvas, "TestTools");
            TesterTools testerTools = Add<TesterTools>(tools);
            testerTools.report = Tmp(tools, "Report");
            Button(tools, "CheckScene", Call(testerTools, "CheckScene"));
            Button(canvas, "HomeBtn", Call(aplikacija, "GoToStart"));
        }
    }
}
