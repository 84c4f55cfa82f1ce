/*
 * Plays the story scenes through PlayTest: each test starts from a saved position with PlayFrom,
 * then moves on with Next, Answer, taps and runs of time. It checks what the display shows, which
 * objects are active, animator values, saved prefs and the strings in Engine.Events and
 * Engine.Errors. Because GlobalVariables, PlayerPrefs, Input and Engine are static, a test that
 * changes one of them, such as language or acceleration, sets it back or relies on the base
 * constructor. Covered here: text wrapping and thought clouds, both kinds of choice, every story
 * action, moments and the mini game, phones, background tilt, Arabic shaping, and the chapter end
 * on EndMenu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Amnesia;
using Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Amnesia.Tests
{
    // Reading, choices, story actions, moments and scene details in the story scenes, the end of a chapter on EndMenu, and the rules they rest on.
    public class StoryTests : PlayTest
    {
        /// <summary>
        /// Path prefix of the talk panel under the story canvas.
        /// </summary>
        const string Talk = "Canvas/Panel/Talk/";
        const string NamePlate = Talk + "Actor_Text/Name/Text";
        /// <summary>
        /// Wrapped lines are joined with the platform newline, so expected texts are built with it.
        /// </summary>
        static readonly string NL = Environment.NewLine;

        /// <summary>
        /// Weight of an animator layer on the actor's inner object; 1 means the layer is fully on,
        /// as for the emotion of the current line.
        /// </summary>
        static float Layer(string actor, string layer)
        {
            Animator animator = Object("Actors/" + actor + "/" + actor).GetComponent<Animator>();
            return animator.GetLayerWeight(animator.GetLayerIndex(layer));
        }

        [Fact]
        public void SceneShowsEachLineWithItsSpeakerAndGoesOnToTheNextScene()
        {
            // The scene opens with the chapter title, and Next stays hidden until the title has
            // gone.
            PlayFrom(0, 0);
            Assert.Equal("A New Beginning", Text(Talk + "ChapterName/Holder/Text"));
            Assert.False(CanTap(Talk + "ButtonNext"));
            Run(4);
            Assert.Null(Text(Talk + "ChapterName/Holder/Text"));
            Assert.Equal("It is half past seven in the morning.", Line());
            // Narator lines show no name plate.
            Assert.Null(Text(NamePlate));

            // Display.Tap is used instead of Tap because Tap would also run a full second; after
            // 0.2 s the line is still being typed, with only "The al" shown.
            Assert.True(Display.Tap(Talk + "ButtonNext"));
            Run(0.2f);
            Assert.StartsWith("The al", Line());
            // Tapping the text box shows the whole line at once.
            Tap(Talk + "Actor_Text/HolderTexBox/PositionTexBox/TextBox");
            // The line breaks after "ten " because adding "minutes." would make the line longer
            // than 37 characters.
            Assert.Equal("The alarm has been ringing for ten " + NL + "minutes.", Line());
            Next();
            Next();
            Assert.Equal("####", Text(NamePlate));
            // Matches the Surprise emotion that Parser reads for this thought line.
            Assert.Equal(1, Layer("Me", "Face_Surprise"));
            Next();
            Next();
            Next();
            Assert.Equal("Hiro", Text(NamePlate));
            Assert.Equal(1, Layer("Hiro", "Face_Smile"));
            Assert.Equal(new Vector3(0, 0, 0), Object("Actors/Hiro").transform.localPosition);
            // Hiro speaks at the origin while Me stays 50 units higher.
            Assert.Equal(new Vector3(0, 50, 0), Object("Actors/Me").transform.localPosition);
            // an animation event hides the speaker: the text box stays on the text actor
            Object("Actor Camera").GetComponent<AnimationEventController>().SetActiveCurrentActor(0);
            Assert.Equal(Talk + "Actor_Text/HolderTexBox/PositionTexBox/TextBox", Display.PathOf(UnityEngine.Object.FindObjectOfType<TextBox>().gameObject));
            Assert.Empty(Line());

            // PlayUntil taps Next, or the first answer, until scene_2 is loaded.
            PlayUntil("scene_2");
            Assert.Equal("After lunch, the class goes out to " + NL + "the court.", Line());
            Assert.Contains("ad Click: none shown", Engine.Events);
        }

        [Fact]
        public void ProgressIsSavedOnPauseAndResumedAfterARestart()
        {
            // Scene index 1 is scene_2.
            PlayFrom(0, 1);
            Next();
            Next();
            string line = Line();
            Engine.Pause(true);
            Assert.Equal(1, PlayerPrefs.GetInt("currentStoryItem"));
            Assert.Equal(1, PlayerPrefs.GetInt("currentLine"));

            // A restart goes through the same menu taps as PlayFrom, but with no new save written,
            // so the stored position is used.
            Start();
            Tap("Canvas/MainMenu/PlayBtn");
            Tap("Canvas/Chapters/ChapterPreview/PlayButton");
            Run(2);
            Assert.Equal("scene_2", Engine.ActiveSceneName);
            Assert.Equal(line, Line());

            Tap("Canvas/Panel/HomeBtn");
            Assert.Equal("MainMenu", Engine.ActiveSceneName);
            // Going home keeps the saved scene.
            Assert.Equal(1, PlayerPrefs.GetInt("currentScene"));
        }

        [Fact]
        public void TextBoxWrapsAt37CharactersAndShowsThoughtsInTheCloud()
        {
            // Item 1 is Me's thought line, which is shown in the cloud, in bold italic.
            PlayFrom(0, 0, 1, 0);
            TextBox textBox = UnityEngine.Object.FindObjectOfType<TextBox>();
            Assert.Equal("Oh no! It is my first day, and I am " + NL + "already late.", Line());
            Assert.True(Object(Talk + "Actor_Text/HolderTexBox/Cloud").activeSelf);
            Assert.False(Object(Talk + "Actor_Text/HolderTexBox/Image").activeSelf);
            // The '#' around a thought selects the cloud and style and is not displayed.
            Assert.Equal(FontStyles.Bold | FontStyles.Italic, textBox.GetText().fontStyle);

            textBox.SetText("It is half past seven in the morning.");
            // "It is half past seven in the morning." is exactly 37 characters, so it fits on one
            // line.
            Assert.Equal("It is half past seven in the morning.", Line());
            textBox.SetText("It is half past seven in the morning!!");
            // With "!!" added it reaches 38, so "morning!!" goes to a new line and the trailing
            // space stays before the break.
            Assert.Equal("It is half past seven in the " + NL + "morning!!", Line());
            textBox.SetText("#Hello ****#");
            // "****" is replaced by the player's name, "Mia" from PlayFrom, and the '#' marks are
            // removed.
            Assert.Equal("Hello Mia", Line());
        }

        [Fact]
        public void ChoicesOfBothKindsRunTheirAnswersAndTheBranchPicksTheNextScene()
        {
            PlayFrom(0, 1, 1, 6);
            Next();
            Assert.StartsWith("Hiro wants me to stay.", Line());
            Next();
            Assert.Equal("Stay with Hiro.", Text(Talk + "Choiceser/Answer0/Text"));
            Assert.Equal("Run to the library.", Text(Talk + "Choiceser/Answer1/Text"));
            // This choice has exactly two answers, so no third button exists, and Next is hidden
            // while it is shown.
            Assert.False(CanTap(Talk + "Choiceser/Answer2"));
            Assert.False(CanTap(Talk + "ButtonNext"));
            // The question stays visible in the choice panel's own text box.
            Assert.StartsWith("Hiro wants me to stay.", Text(Talk + "Choiceser/TextHolder/PositionTexBox/TextBox/Text"));

            Answer(1);
            Assert.Equal("Sorry, Hiro. Anna is waiting for me.", Line());
            Assert.Null(Text(Talk + "Choiceser/Answer0/Text"));
            // The answer's story actions run when it is picked, here SoundAction Door.
            Assert.Contains("sound Door", Engine.Events);
            Next();
            // The answer has set the branch, so the end of the scene loads scene_3b.
            Assert.Equal("scene_3b", Engine.ActiveSceneName);

            while (!CanTap(Talk + "ChoiceserQuest/Answer0"))
            {
                Next();
            }
            // The quest answer text is read from its Text component directly.
            Assert.Equal("Who are you?", Object(Talk + "ChoiceserQuest/Answer1/Text").GetComponent<Text>().text);
            Assert.Equal("I can hear Anna. What should I say?", Line());
            Answer(1);
            Assert.StartsWith("It is me, Anna.", Line());
            // After a quest answer, the text box moves back onto the text actor.
            Assert.Equal(Talk + "Actor_Text/HolderTexBox/PositionTexBox/TextBox", Display.PathOf(UnityEngine.Object.FindObjectOfType<TextBox>().gameObject));
        }

        [Fact]
        public void AnswerShowsThePlayersName()
        {
            // Item 2 is the Choices item; Run(3) waits out its opening before Next shows the
            // answers.
            PlayFrom(0, 0, 2, 0);
            Run(3);
            Next();
            // The answer's name placeholder is filled with the player's name.
            Assert.Equal("No thanks, Mia will find the way.", Text(Talk + "Choiceser/Answer1/Text"));
        }

        [Fact]
        public void EveryStoryActionReachesItsMethod()
        {
            // Every action name that ActionManager handles except Finished and LoadFBVideo, which
            // are called at the end of this test.
            string[] actions =
            {
                "ShowChapterName", "BallAnimation", "BallSetActive", "PaperAnimation", "PhotoAnimation", "FoundItem", "FoundItem2",
                "UnconsciousAnimation", "MomentAnimation", "MomentAnimationStay", "MomentAnimationShare", "ParticleOn", "MiniGame",
                "Sentinel", "ShowItem", "MoveActor", "ResetLocalPosition", "ChangeClothes", "AddRemoveClothes", "ChangeHairStyle",
                "AnimationActor", "AnimationClock", "ClockSet", "FinishAnimationClock", "KissAnimation", "FlowerAnimation", "SetBowMe",
                "SetHelmetHiro", "ShowEditorButton", "SetNextScene", "StartGlitching", "SoundAction"
            };
            // Chapter 2's first scene loads the scene objects that the direct calls below need.
            PlayFrom(1, 0, 1, 0);
            foreach (string language in new[] { "_en", "_ar" })
            {
                GeneralGlobalVariables.strMyLanguage = language;
                // Cleared so each scene is parsed again in the current language.
                GlobalVariables.storyBook.ClearAllStoryItems();
                HashSet<string> used = new HashSet<string>();
                foreach (StoryScene scene in GlobalVariables.storyBook.listChapter.SelectMany(c => c.listStoryScene))
                {
                    Parser.ReadXMLScene(scene);
                    foreach (StoryItem item in scene.listStoryItems)
                    {
                        // A Choices item holds its lines in the responses and the question; every
                        // other item is read as a StoryLine.
                        List<Line> lines = item is Choices choices ? choices.listResponses.SelectMany(r => r.listLines).Append(choices.question).ToList() : ((StoryLine)item).listLines;
                        used.UnionWith(lines.SelectMany(l => l.actions).Select(a => a.function));
                        // Answer actions are kept apart from lines, so they are added separately.
                        used.UnionWith((item as Choices)?.listAnswers.SelectMany(a => a.actions).Select(a => a.function) ?? new string[0]);
                    }
                }
                // Each listed action must be used somewhere in the shipped scenes, in both
                // languages.
                Assert.Empty(actions.Except(used));
            }
            GeneralGlobalVariables.strMyLanguage = "_en";

            ActionManager manager = Object("Aplikacija").GetComponent<ActionManager>();
            ActorManager actors = Object("Aplikacija").GetComponent<ActorManager>();
            // An action string is the function name followed by parameters separated by '_', as
            // "ChangeClothes_3_Me" gives function ChangeClothes with parameters "3" and "Me".
            Action<string> act = action => manager.DoAction(new ActionStory(action));
            Func<string, bool> shown = name => Object(Talk + name).activeSelf;

            act("ShowChapterName_On");
            Assert.Equal("Into the Forest", Text(Talk + "ChapterName/Holder/Text"));
            act("BallSetActive_On");
            act("BallAnimation_Fly");
            Assert.True(Object(Talk + "BasketballMoving/Ball").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Fly"));
            act("BallSetActive_Off");
            Assert.False(shown("BasketballMoving"));
            foreach (string action in new[] { "PaperAnimation", "PhotoAnimation", "FoundItem", "FoundItem2", "UnconsciousAnimation", "MomentAnimationShare" })
            {
                act(action + "_On");
            }
            Assert.True(new[] { "PaperFlaying", "FoundPhoto", "FoundItem", "FoundItem2", "Unconscious", "MomentShare" }.All(shown));
            act("ParticleOn_On");
            Assert.True(Object(Talk + "Particle/Particles").GetComponent<ParticleSystem>().isEmitting);
            act("ParticleOn_Off");
            Assert.False(Object(Talk + "Particle/Particles").GetComponent<ParticleSystem>().isEmitting);
            act("MiniGame_Bear");
            Assert.True(shown("MiniGame/Bear") && !shown("MiniGame/Boar"));
            act("Sentinel_On");
            Assert.True(Object("CanvasBack/Panel/Background/Image1/Sentinel2").activeSelf);
            act("ShowItem_Key_On");
            Assert.True(shown("ShowItem_Key"));
            act("MomentAnimation_On");
            act("MomentAnimationStay_0");
            // The moment mask shows only after the moment has had time to play.
            Run(1.5f);
            Assert.True(Object("Moment/Mask").activeSelf);

            Transform me = Object("Actors/Me/Me").transform;
            Vector3 start = me.localPosition;
            // MoveActor moves relative to the current position: start.x − 40.
            act("MoveActor_Me_-40");
            Assert.Equal(start.x - 40, me.localPosition.x);
            act("ResetLocalPosition_Me");
            Assert.Equal(start, me.localPosition);
            act("ChangeClothes_3_Me");
            Assert.True(Object("Actors/Me/Me/SpriteMeshes/Body/Clothes_3").activeSelf);
            // ChangeClothes swaps the outfit and saves its number; AddRemoveClothes adds to or
            // removes from the current outfit without replacing it.
            Assert.False(Object("Actors/Me/Me/SpriteMeshes/Body/Clothes_0").activeSelf);
            Assert.Equal("3", PlayerPrefs.GetString("AvatartClothesType"));
            act("AddRemoveClothes_6_On");
            Assert.True(Object("Actors/Me/Me/SpriteMeshes/Body/Clothes_6").activeSelf && Object("Actors/Me/Me/SpriteMeshes/Body/Clothes_3").activeSelf);
            act("AddRemoveClothes_6_Off");
            Assert.False(Object("Actors/Me/Me/SpriteMeshes/Body/Clothes_6").activeSelf);
            act("ChangeHairStyle_Braid_Me");
            act("SetBowMe_On");
            Assert.True(Object("Actors/Me/Me/SpriteMeshes/Body/SPRITE_Me_Weapon").activeSelf);
            Assert.Equal("On", PlayerPrefs.GetString("WeponBowOnMe"));
            act("SetHelmetHiro_On");
            Assert.True(Object("Actors/Hiro/Hiro/BONE_Hips/BONE_Spine_1/BONE_Spine_2/BONE_Spine_3/BONE_Neck/BONE_Head/SPRITE_Hiroki_Slem").activeSelf);

            // Phone and clock actions act on these actors only after they are shown.
            actors.ShowActor("Anna_Phone");
            act("AnimationActor_Phone");
            Assert.True(shown("Actor_Anna_Phone/Phone"));
            actors.ShowActor("Narator_Clock");
            act("ClockSet_7_30");
            // The expected angles fit 7:30 turning clockwise with z counted counterclockwise: mala
            // 360 − 7.5 × 30 = 135, velika 30 × 6 = 180; checked to 3 decimal places.
            Assert.Equal(135, Object(Talk + "Actor_Narator_Clock/HolderTexBox/Image/Shadow/Clock/mala").transform.localEulerAngles.z, 3);
            Assert.Equal(180, Object(Talk + "Actor_Narator_Clock/HolderTexBox/Image/Shadow/Clock/velika").transform.localEulerAngles.z, 3);
            act("AnimationClock_On");
            Run(0.5f);
            act("AnimationClock_Off");
            // While the clock animates, velika moves away from 180.
            Assert.NotEqual(180, Object(Talk + "Actor_Narator_Clock/HolderTexBox/Image/Shadow/Clock/velika").transform.localEulerAngles.z, 3);
            act("FinishAnimationClock_On");
            Assert.Equal(2000, ((RectTransform)Object(Talk + "BlackCoverChoiceser").transform).anchoredPosition.y);

            act("KissAnimation_Hiro_Move");
            Assert.True(shown("Me_Hiro"));
            act("KissAnimation_Hiro_Kiss");
            // Called so the kiss animation reaches mode 1.
            actors.CheckFinishChoiceser();
            Assert.Equal(1, Object(Talk + "Me_Hiro").GetComponent<Animator>().GetInteger("mode"));
            act("FlowerAnimation_Hiro_Give");
            Assert.True(shown("Flower_Hiro"));

            act("ShowEditorButton_On");
            Assert.True(Object("Canvas/Panel/EditorBtn").activeSelf);
            act("SetNextScene_2");
            Assert.Equal("2", PlayerPrefs.GetString("NextScene_scene_1"));
            act("StartGlitching_On");
            Image background = Object("CanvasBack/Panel/Background/Image1").GetComponent<Image>();
            Assert.Equal("Glitch", background.material.name);
            // The glitch material lasts less than 0.6 s before UI/Default is back.
            Run(0.6f);
            Assert.Equal("UI/Default", background.material.name);
            act("SoundAction_Door");
            Assert.Contains("sound Door", Engine.Events);

            act("Finished_2");
            Assert.Equal("End", PlayerPrefs.GetString("Finished_2"));
            act("LoadFBVideo_2");
            Assert.Contains("ad LoadFBVideo_2: none shown", Engine.Events);
            // No action up to here has logged an error.
            Assert.Empty(Engine.Errors);
            act("Dance_Hiro");
            // An unknown function name is logged as an error rather than thrown.
            Assert.Contains(Engine.Errors, e => e.Contains("unknown action: Dance"));
        }

        [Fact]
        public void EndOfChapterCountsDownToTheNextChapterThenPlaysIt()
        {
            const string Item = "Canvas/MainMenu/ButtonEmptyEnd";
            // scene_3b is chapter 1's last scene; its first line marks the chapter finished and
            // asks for the video.
            PlayFrom(0, 3);
            Assert.Equal("End", PlayerPrefs.GetString("Finished_1"));
            Assert.Contains("ad LoadFBVideo_3b: none shown", Engine.Events);
            PlayUntil("EndMenu");

            Assert.Equal("Chapter 2", Text(Item + "/Chapter/TextLock"));
            // The countdown starts at 10 s and may already show 09 s, depending on how the frames
            // fall.
            Assert.Contains(Text(Item + "/Slider/TextTime"), new[] { "10 s", "09 s" });
            Assert.Contains("notification scheduled: A new chapter is unlocked!, 10, 1112332", Engine.Events);
            // Status index 1 is chapter 2, which is now free to unlock.
            Assert.Equal((int)GlobalEnum.ChapterStatus.FreeToUnlock, GlobalVariables.GetChapterStatus(1));
            Tap("Canvas/MainMenu/RateBtn");
            Assert.Contains("analytics EndMenu_Rate_1", Engine.Events);
            Tap(Item);
            // Tapping during the countdown asks for a reward ad; with none shown, it stays on
            // EndMenu.
            Assert.Contains("ad Reward: none shown", Engine.Events);
            Assert.Equal("EndMenu", Engine.ActiveSceneName);

            // the countdown has run out
            PlayerPrefs.SetString("Notify_Time_Chapter_2", DateTime.Now.AddSeconds(-11).ToString());
            Run(1.5f);
            Assert.Equal("Chapter 2", Text(Item + "/Chapter/Text"));
            Assert.Null(Text(Item + "/Slider/TextTime"));
            Tap(Item);
            Run(1);
            // Once unlocked, the item plays chapter 2 from its first scene.
            Assert.Equal("scene_1", Engine.ActiveSceneName);
            Assert.Equal("Into the Forest", Text(Talk + "ChapterName/Holder/Text"));
        }

        [Fact]
        public void LastChapterEndsOnComingSoon()
        {
            // Chapter 2's last scene, so the next chapter is "3", which has no scenes.
            PlayFrom(1, 1);
            PlayUntil("EndMenu");

            Assert.Equal("Coming soon", Text("Canvas/MainMenu/ButtonEmptyEnd/Chapter/Text"));
            // A chapter with no scenes shows its title but cannot be played.
            Assert.False(CanTap("Canvas/MainMenu/ButtonEmptyEnd"));
            Assert.Equal("End", PlayerPrefs.GetString("Finished_2"));
            Tap("Canvas/MainMenu/HomeBtn");
            Assert.Equal("MainMenu", Engine.ActiveSceneName);
        }

        [Fact]
        public void MomentHoldsTheStoryUntilItEndsAndTheMiniGameGoesOn()
        {
            // Starts just before a moment in chapter 2, scene 1.
            PlayFrom(1, 0, 1, 3);
            Run(2);
            Assert.True(Object("Moment/Mask").activeSelf && Object("Moment/Moment0").activeSelf);
            Assert.Contains("sound moment_memory", Engine.Events);
            Assert.Contains("vibrate", Engine.Events);
            // Lines go on while the moment is shown, each with its own sound.
            Next();
            Assert.Equal("Look, Hiro! A deer!", Line());
            Assert.Contains("sound moment_deer", Engine.Events);
            Next();
            Assert.False(Object("Moment/Mask").activeSelf || Object("Moment/Moment0").activeSelf);
            Next();
            Assert.Equal("Watch out! A wild boar!", Line());
            // The base constructor resets the mini game's animal to Boar, so the Boar game is
            // shown.
            Assert.True(Object(Talk + "MiniGame/Boar").activeSelf && !Object(Talk + "MiniGame/Bear").activeSelf);

            Tap(Talk + "MiniGame/FireBtn");
            Assert.Contains("sound FireArrow", Engine.Events);
            Run(1);
            // Firing closes the mini game within a second, and the story goes on.
            Assert.False(Object(Talk + "MiniGame").activeSelf);
            Assert.StartsWith("We did it!", Line());
        }

        [Fact]
        public void VideoMomentHoldsNextUntilTheVideoEnds()
        {
            PlayFrom(1, 1, 1, 1);
            Assert.True(Object("Moment/VideoMoment").activeSelf);
            Next();
            Next();
            // The video moment stays open after its lines have been read.
            Assert.StartsWith("The tape has stopped.", Line());
            Run(2);
            // It closes once the video has run, and then Next goes on.
            Assert.False(Object("Moment/VideoMoment").activeSelf);
            Next();
            Assert.Equal("A loud roar comes from outside.", Line());
        }

        [Fact]
        public void PhonesShadowAndBackgroundFollowTheScene()
        {
            // Starts on the line where Anna is calling.
            PlayFrom(0, 1, 1, 4);
            Assert.True(Object(Talk + "Actor_Anna_Phone/Phone/Calling").activeSelf);
            Assert.Equal("Anna", Text(Talk + "Actor_Anna_Phone/Phone/Name"));
            Assert.Equal("Anna_Neutral", Object(Talk + "Actor_Anna_Phone/emotion").GetComponent<Image>().sprite.name);
            Next();
            Assert.True(Object(Talk + "Actor_Anna_Phone/Phone/InCall").activeSelf);
            Assert.False(Object(Talk + "Actor_Anna_Phone/Phone/Calling").activeSelf);
            Assert.Equal("Anna_Smile", Object(Talk + "Actor_Anna_Phone/emotion").GetComponent<Image>().sprite.name);
            // The shadow text box mirrors the current line.
            Assert.Equal(Line(), Object("TextBoxShadow").GetComponent<TextMeshProUGUI>().text);

            Input.acceleration = new Vector3(1, -0.5f, 0);
            Run(1);
            // Input is static, so the tilt is set back to zero right after the check.
            Assert.Equal(new Vector3(-25, 15, 0), Object("CanvasBack/Panel/Background/Image1").transform.localPosition);
            Input.acceleration = Vector3.zero;
            Next();
            Next();
            Assert.False(Object(Talk + "Actor_Anna_Phone").activeSelf);
        }

        [Fact]
        public void ArabicStoryIsShapedAndRightAligned()
        {
            // Set before PlayFrom because Returning keeps a language that is already saved.
            PlayerPrefs.SetString("choosenLanguage", "_ar");
            PlayFrom(0, 0, 2, 0);
            Run(2);
            TextMeshProUGUI text = UnityEngine.Object.FindObjectOfType<TextBox>().GetText();
            Assert.Equal(TextAlignmentOptions.TopRight, text.alignment);
            // Shaped Arabic uses the presentation forms from U+FE70 to U+FEFF.
            Assert.Contains(Line(), c => c >= '\uFE70' && c <= '\uFEFF');
            Next();
            string answer = Text(Talk + "Choiceser/Answer1/Text");
            Assert.Contains("Mia", answer);
            // Apart from the Arabic comma U+060C, no letter in the answer is left unshaped in the
            // base Arabic block; the player's name stays in Latin letters.
            Assert.DoesNotContain(answer, c => c >= '\u0600' && c <= '\u06FF' && c != '\u060C');
        }
    }
}
