// Scene stand-in for every story scene ("scene_*"): the objects that the story's scripts look up or bind,
// and the actors "Me" and "Hiro" (also used by the EditorCharacter and UnityChan stand-ins).
using Amnesia;
using Anima2D;
using TMPro;
using UnityChan;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static Player.Kit;

namespace Player
{
    static class StoryScene
    {
        // the animator layers of the Anima2D actors: talking, a man's hand in his pocket, and one per emotion of the story book
        static readonly string[] actorLayers = { "Talk", "HandInPocket", "Face_Neutral", "Face_Smile", "Face_Sad", "Face_Angry", "Face_Surprise", "Face_Joy" };

        public static void Build()
        {
            GameObject app = Node((Transform)null, "Aplikacija");
            Aplikacija aplikacija = Add<Aplikacija>(app);
            StoryManager story = Add<StoryManager>(app);
            Add<ActorManager>(app);
            Add<ActionManager>(app);

            GameObject canvas = Node((Transform)null, "Canvas");
            Add<MenuManager>(canvas);
            ScenaControler scena = Add<ScenaControler>(canvas);
            GameObject panel = Node(canvas, "Panel");
            Transition(panel);
            scena.editorButton = Button(panel, "EditorBtn", Call(aplikacija, "SoundClick"), Call(scena, "GoToEditorCharacter")).gameObject;
            scena.editorButton.SetActive(false);
            Button(panel, "HomeBtn", Call(aplikacija, "SoundClick"), Call(scena, "GoToHome"));

            GameObject talk = Node(panel, "Talk");
            BuildTalkActors(talk);
            GameObject textBoxObject = Node(talk, "TextBox");
            TextBox textBox = Add<TextBox>(textBoxObject);
            textBox.colTextStart = Color.white;
            Tmp(textBoxObject, "Text");
            Listen(Add<Button>(textBoxObject), Call(textBox, "EndOfLine"));
            Button next = Button(talk, "ButtonNext", Call(aplikacija, "SoundNext"), Call(textBox, "Next"));

            ((RectTransform)Cover(Node(talk, "BlackCoverChoiceser")).transform).anchoredPosition = new Vector2(0, 3000);
            story.choiceser = Choiceser(talk, "Choiceser", 1, story, aplikacija, false);
            story.choiceserQuest = Choiceser(talk, "ChoiceserQuest", 2, story, aplikacija, true);
            story.listBtnAnswers = new System.Collections.Generic.List<GameObject>();
            story.listBtnAnswersQuest = new System.Collections.Generic.List<GameObject>();
            for (int i = 0; i < 4; i++)
            {
                story.listBtnAnswers.Add(story.choiceser.transform.Find("Answer" + i).gameObject);
                story.listBtnAnswersQuest.Add(story.choiceserQuest.transform.Find("Answer" + i).gameObject);
            }

            BuildStoryObjects(talk);
            BuildBackground();

            GameObject actorCamera = Node((Transform)null, "Actor Camera");
            Camera actorCameraCamera = Add<Camera>(actorCamera);
            Add<AnimationEventController>(actorCamera);
            Animator(actorCamera,
                Clip("MoveCameraLeft", "MoveCameraLeft", null, 0.3f, Event("CameraOutActor")),
                Clip("MoveCameraRight", "MoveCameraRight", null, 0.3f, Event("CameraOutActor")),
                Clip("MoveCameraRightOld", "MoveCameraRightOld", null, 0.3f, Event("CameraOutActor")));
            Camera mainCamera = Add<Camera>(Node((Transform)null, "Main Camera"));

            GameObject actors = Node((Transform)null, "Actors");
            BuildMe(Node(actors, "Me"));
            BuildHiro(Node(actors, "Hiro"));

            BuildMoment(next.gameObject, textBox, actorCameraCamera, mainCamera);

            TemporaryGlitch glitch = Add<TemporaryGlitch>(Node((Transform)null, "TemporaryGlitch"));
            glitch.background = GameObject.Find("CanvasBack/Panel/Background/Image1").GetComponent<Image>();
            glitch.glitchMaterial = Material("Glitch");
            GameObject shadow = Node((Transform)null, "TextBoxShadow");
            Add<TextMeshProUGUI>(shadow);
            Add<TextBoxShadow>(shadow);
        }

        // the transition cover: opens when the scene starts, its close clip sends GoToNextScene
        public static void Transition(GameObject panel)
        {
            GameObject cover = Node(panel, "TransitionCover");
            Image(cover);
            Add<AnimationEventController>(cover);
            Animator(cover, Clip("Open", "isOpen", true, 0.3f), Clip("Closed", "isOpen", false, 0.3f, Event("GoToNextScene")));
        }

        static void BuildTalkActors(GameObject talk)
        {
            GameObject actorText = Node(talk, "Actor_Text");
            Add<CanvasGroup>(actorText);
            GameObject holder = Node(actorText, "HolderTexBox");
            Image(Node(holder, "Image"));
            Image(Node(holder, "Cloud", false));
            Image(Node(holder, "ImageNarator", false));
            Image(Node(holder, "Arrow"));
            Node(holder, "PositionTexBox");
            Tmp(Node(actorText, "Name"), "Text").color = new Color(1, 0.8f, 0.9f);

            Add<Animator>(Node(talk, "Actor_Narator"));

            GameObject clockActor = Node(talk, "Actor_Narator_Clock");
            Add<Animator>(clockActor);
            GameObject clock = Node(Node(Node(Node(clockActor, "HolderTexBox"), "Image"), "Shadow"), "Clock");
            Add<Animator>(clock);
            Image(Node(clock, "mala"));
            Image(Node(clock, "velika"));

            GameObject anna = Node(talk, "Actor_Anna");
            Add<Animator>(anna);
            Image(Node(anna, "emotion"));

            GameObject annaPhone = Node(talk, "Actor_Anna_Phone");
            Add<Animator>(annaPhone);
            Image(Node(annaPhone, "emotion"));
            GameObject phone = Node(annaPhone, "Phone", false);
            Add<Animator>(phone);
            PhoneManager phoneManager = Add<PhoneManager>(phone);
            phoneManager.inCallPhone = Art(phone, "InCall", false);
            phoneManager.callPhone = Art(phone, "Calling");
            Add<ActorNameForPhones>(Tmp(phone, "Name").gameObject).actorName = "Anna_Phone";
        }

        static GameObject Choiceser(GameObject talk, string name, int openFlag, StoryManager story, Aplikacija aplikacija, bool quest)
        {
            GameObject choiceser = Node(talk, name);
            Add<CanvasGroup>(choiceser).alpha = 0;
            Add<AnimationEventController>(choiceser);
            AnimationClip open = Clip("Open", "isOpen", true, 0.25f, Event("ChoiserAnima", openFlag));
            // Unity's AnimationClip has no alpha member, but this stub's clip takes one: 1 for
            // Open here and 0 for the Closed clip below.
            open.alpha = 1;
            AnimationClip closed = Clip("Closed", "isOpen", false, 0, Event("ChoiserAnima", 0), Event("ChoiceserFinish"));
            closed.alpha = 0;
            Animator(choiceser, open, closed);
            Node(Node(choiceser, "TextHolder"), "PositionTexBox");
            for (int i = 0; i < 4; i++)
            {
                Button answer = Button(choiceser, "Answer" + i);
                Listen(answer, Call(aplikacija, "SoundChoiceser"), Call(story, quest ? "ChoseAnswerQuest" : "ChoseAnswer", answer.gameObject));
                if (quest)
                {
                    UiText(answer.gameObject, "Text");
                }
                else
                {
                    Tmp(answer.gameObject, "Text");
                }
                answer.gameObject.SetActive(false);
            }
            return choiceser;
        }

        static void BuildStoryObjects(GameObject talk)
        {
            Cover(Node(talk, "BackgroundProlog", false));
            GameObject chapterName = Node(talk, "ChapterName", false);
            Add<AnimationEventController>(chapterName);
            Animator(chapterName, Clip("Prolog", null, null, 4, Event("PrologFinished")));
            Tmp(Node(chapterName, "Holder"), "Text");

            GameObject basketball = Node(talk, "BasketballMoving", false);
            Animator(Art(basketball, "Ball"), Clip("Fly", "Fly", null, 0.5f), Clip("Catch", "Catch", null, 0.5f));
            foreach (string name in new[] { "PaperFlaying", "FoundPhoto", "FoundItem", "FoundItem2", "Unconscious", "MomentShare", "ShowItem_Key", "Flower_Hiro" })
            {
                Art(talk, name, false);
            }
            // In Unity, ParticleSystem.duration is read-only and the length is set through
            // main.duration, but this stub lets duration be assigned directly, here 3 and 1 for
            // the mini game's particles.
            Add<ParticleSystem>(Node(Art(talk, "Particle", false), "Particles")).duration = 3;
            Animator(Art(talk, "Me_Hiro", false), Clip("Kiss", "mode", 1, 1), Clip("Slap", "mode", 2, 1), Clip("Push", "mode", 3, 1));

            GameObject miniGame = Node(talk, "MiniGame", false);
            Animator(miniGame, Clip("Stopped", "isStoped", null, 0.5f));
            foreach (string animal in new[] { "Boar", "Bear" })
            {
                Animator(Art(miniGame, animal), Clip("Killed", "isKilled", null, 0.5f));
            }
            GameObject particles = Node(miniGame, "Particle System");
            Add<ParticleSystem>(particles).duration = 1;
            Add<ParticleSystem>(Node(particles, "Particle System")).duration = 1;
            MiniGameInScene game = Add<MiniGameInScene>(miniGame);
            Button(miniGame, "FireBtn", Call(game, "Fire"));
        }

        static void BuildBackground()
        {
            GameObject back = Node((Transform)null, "CanvasBack");
            back.tag = "Center";
            GameObject background = Node(Node(back, "Panel"), "Background");
            Animator(background, Clip("Center", "goCenter", null, 0.3f), Clip("CenterToLeft", "goLeftCenter", null, 0.3f), Clip("CenterToRight", "goRightCenter", null, 0.3f));
            GameObject image = Node(background, "Image1");
            Image(image, "background");
            Add<MotionBackground>(image);
            Art(image, "Sentinel1", false);
            Art(image, "Sentinel2", false);
        }

        static void BuildMoment(GameObject next, TextBox textBox, Camera actorCamera, Camera mainCamera)
        {
            GameObject momentObject = Node((Transform)null, "Moment");
            MomentHolder holder = Add<MomentHolder>(momentObject);
            holder.maskObject = Art(momentObject, "Mask", false);
            GameObject moment = Art(momentObject, "Moment0", false);
            // the moment plays until its action, which ends it
            AnimationClip play = Clip("Moment", null, null, 1.5f, Event("PlayNextSound"), Event("Vibrate"), Event("GlitchOn"), Event("GlitchOff"));
            Animator(moment, play, Clip("Action1", "Action1", null, 1, Event("PlayNextSound"), Event("AnimationEndEvent")));
            MomentsSounds sounds = Add<MomentsSounds>(moment);
            sounds.audioInOrder = Array(Sound("moment_memory"), Sound("moment_deer"));
            sounds.spriteMesh = new SpriteMeshInstance[0];
            sounds.spriteRenderer = Array(Add<SpriteRenderer>(Node(moment, "Picture")));
            sounds.normal = Material("Sprites/Default");
            sounds.glitch = Material("Glitch");
            holder.moment = Array(moment);
            holder.momentIsDream = Array(true);
            holder.continueStory = Button(momentObject, "ContinueStory", Call(textBox, "Next")).gameObject;
            holder.continueStory.SetActive(false);
            holder.enableNextLine = next;
            holder.preMomentImage = Node(momentObject, "PreMoment", false);
            Add<RawImage>(holder.preMomentImage);
            holder.timeForPreMomentImage = 0.5f;
            holder.actorCamera = actorCamera;
            holder.mainCamera = mainCamera;
            holder.videoMoment = Art(momentObject, "VideoMoment", false);
            holder.videoTexture = Add<RawImage>(holder.videoMoment);
            holder.videoPlayer = Add<VideoPlayer>(holder.videoMoment);
            // In Unity, VideoPlayer.frameCount is read-only and comes from the loaded video, but
            // this stub lets it be set, here to 60.
            holder.videoPlayer.frameCount = 60;
            holder.hasRenderTexture = true;
            holder.hasVideo = true;
        }

        static ActorControl Actor(GameObject parent, string name)
        {
            GameObject actor = Node(parent, name);
            Animator(actor, actorLayers);
            return Add<ActorControl>(actor);
        }

        static SpriteMeshInstance Mesh(GameObject parent, string name, bool active = true)
        {
            return Add<SpriteMeshInstance>(Node(parent, name, active));
        }

        public static ActorControl BuildMe(GameObject parent)
        {
            ActorControl me = Actor(parent, "Me");
            GameObject meshes = Node(me.gameObject, "SpriteMeshes");
            SpriteMeshInstance body = Mesh(meshes, "Body");
            Mesh(body.gameObject, "SPRITE_Me_Weapon", false);
            ActorClothesControl clothes = Add<ActorClothesControl>(me.gameObject);
            clothes.clothes = new GameObjectList[8];
            for (int i = 0; i < clothes.clothes.Length; i++)
            {
                clothes.clothes[i] = new GameObjectList { outfit = Array(Mesh(body.gameObject, "Clothes_" + i, i == 0).gameObject) };
            }
            me.actorClothesControl = clothes;
            foreach (string hair in new[] { "HairBack/HairBack01", "HairBack/HairBack02", "HairBack/HairBack03", "HairFront/HairFront01", "HairFront/HairFront02", "HairFront/HairFront03", "HairSide/HairSide02" })
            {
                string[] parts = hair.Split('/');
                Transform group = meshes.transform.Find(parts[0]) ?? Node(meshes, parts[0]).transform;
                Mesh(group.gameObject, parts[1]);
            }
            Mesh(meshes, "ACC_Bow", false);
            Mesh(meshes, "ACC_Flower", false);
            me.eyeLeft = Add<SpriteRenderer>(Node(meshes, "EyeLeft"));
            me.eyeRight = Add<SpriteRenderer>(Node(meshes, "EyeRight"));
            ActorSkinControl skin = Add<ActorSkinControl>(me.gameObject);
            skin.skinMaterial = Material("Skin");
            skin.skinBody = Array(body);
            skin.skinFace = Array(Add<SpriteRenderer>(Node(meshes, "Face")));
            skin.lips = Array(Add<SpriteRenderer>(Node(meshes, "Lips")));
            me.skinControl = skin;
            me.hairVivid = Material("HairVivid");
            me.hairHard = Material("HairHard");
            me.defaultMaterial = Material("Sprites/Default");
            return me;
        }

        public static ActorControl BuildHiro(GameObject parent)
        {
            ActorControl hiro = Actor(parent, "Hiro");
            hiro.isMan = true;
            GameObject bone = hiro.gameObject;
            foreach (string name in new[] { "BONE_Hips", "BONE_Spine_1", "BONE_Spine_2", "BONE_Spine_3", "BONE_Neck", "BONE_Head" })
            {
                bone = Node(bone, name);
            }
            Add<SpringBone>(bone);
            Mesh(bone, "SPRITE_Hiroki_Slem", false);
            Add<SpringManager>(hiro.gameObject).actorPosition = hiro.transform;
            return hiro;
        }
    }
}
