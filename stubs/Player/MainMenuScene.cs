// Scene stand-in "MainMenu": the objects that the main menu's scripts look up or bind, and, the first
// time, the objects kept across scenes (SoundManager, LanguageManager, the SDK with NotificationLogic).
using Amnesia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
    static class MainMenuScene
    {
        static readonly string[] languages = { "_en", "_ar" };

        public static void BuildKeptObjects()
        {
            if (SoundManager.instance != null)
            {
                return;
            }
            GameObject sound = Node((Transform)null, "SoundManager");
            SoundManager soundManager = Add<SoundManager>(sound);
            soundManager.musicSource = Add<AudioSource>(sound);
            soundManager.musicSource.loop = true;
            soundManager.effectSource = Add<AudioSource>(sound);
            soundManager.clickInterface = Sound("click");
            soundManager.clickChoiceser = Sound("choice");
            soundManager.clickNext = Sound("next");
            soundManager.soundEffects = Array(Sound("Door"), Sound("FireArrow"), Sound("FireBall"));

            Add<LanguageManager>(Node((Transform)null, "LanguageManager"));

            GameObject sdk = Node((Transform)null, "ZenvirixCMS");
            Add<ZenvirixCMS>(sdk);
            Add<NotificationLogic>(sdk);
        }

        public static void Build()
        {
            BuildKeptObjects();

            GameObject aplikacijaObject = Node((Transform)null, "Aplikacija");
            Aplikacija aplikacija = Add<Aplikacija>(aplikacijaObject);
            aplikacija.rateUrlGooglePlay = "https://play.example/store/apps/amnesia";
            aplikacija.rateUrlAppStore = "https://apps.example/app/amnesia";
            aplikacija.moreGamesUrlGooglePlay = "https://play.example/store/apps/dev/studio";
            aplikacija.moreGamesUrlAppStore = "https://apps.example/developer/studio";
            HelpTest helpTest = Add<HelpTest>(aplikacijaObject);

            GameObject canvas = Node((Transform)null, "Canvas");
            MenuManager menu = Add<MenuManager>(canvas);
            ScenaControler scena = Add<ScenaControler>(canvas);
            NativeManager native = Add<NativeManager>(canvas);
            native.nativeCoverPrefab = NativeAdPrefab("NativeAdCover");
            native.nativeCoverPrefab2 = NativeAdPrefab("NativeAdCover2");
            native.nativeIconPrefab = NativeAdPrefab("NativeAdIcon");
            LikeUsOpener likeUsOpener = Add<LikeUsOpener>(canvas);
            Add<BackgroundMusicSwitcher>(canvas).backgroundMusic = Sound("menu_music");

            GameObject nativeMaster = Node(canvas, "NativeAdsMasterHolder");
            Node(nativeMaster, "NativeAdsScrollHolder");

            // logo, shown at start once a language was chosen before
            GameObject logoHolder = Node(canvas, "Logo");
            GameObject logo = Node(logoHolder, "LogoImage", false);
            Image(logo);
            Tmp(logo, "Text", "Zenvirix Studio");
            AnimationClip fade = Clip("FadeOut", null, null, 2f);
            // Unity's AnimationClip has no alpha member and would key a CanvasGroup's alpha as a
            // curve. Here the clip holds that alpha as a plain field.
            fade.alpha = 0;
            Add<CanvasGroup>(logo);
            Animator(logo, fade);
            Add<LogoStart>(logoHolder).logo = logo;

            // main menu
            GameObject mainMenu = Node(canvas, "MainMenu");
            Tmp(mainMenu, "Title", "Amnesia");
            Button play = Button(mainMenu, "PlayBtn");
            Add<CanvasGroup>(play.gameObject);
            Node(mainMenu, "NativeAdsHolder");
            Button options = Button(mainMenu, "OptionsBtn");
            Button(mainMenu, "EditorBtn", Call(aplikacija, "SoundClick"), Call(aplikacija, "GoToEditor"));
            Button(mainMenu, "RateBtn", Call(aplikacija, "Rate"));
            Button(mainMenu, "MoreGamesBtn", Call(aplikacija, "MoreGames"));
            Button(mainMenu, "VideoBtn", Call(aplikacija, "PlayVideo"));
            Button(mainMenu, "UnlockAllBtn", Call(aplikacija, "UnlockAll"));
            scena.btnRemoveAds = Button(mainMenu, "RemoveAdsBtn", Call(aplikacija, "RemoveAds"));
            scena.btnRestore = Button(mainMenu, "RestoreBtn", Call(aplikacija, "Restore"));
            Button(mainMenu, "LikeUsBtn", Call(likeUsOpener, "OpenCloseLikeUs"));
            GameObject likeUs = Node(mainMenu, "LikeUs");
            likeUsOpener.likeUsAnimator = Fade(likeUs);
            Button(likeUs, "Facebook", Call(aplikacija, "LikeUsOnFacebook"));
            Button(likeUs, "Youtube", Call(aplikacija, "LikeUsOnYoutube"));
            Button(likeUs, "Twitter", Call(aplikacija, "LikeUsOnTwitter"));
            Button(likeUs, "Instagram", Call(aplikacija, "LikeUsOnInstagram"));
            Button(likeUs, "VK", Call(aplikacija, "LikeUsOnVK"));
            Button privacyButton = Button(mainMenu, "PrivacyBtn");

            // chapter list and preview
            GameObject chapters = Node(canvas, "Chapters");
            Animator chaptersAnimator = Panel(chapters);
            // awake at the start, then inactive while it is closed, so that its preview's OnEnable reads the
            // language in force each time the list opens
            AnimationClip[] chapterClips = chaptersAnimator.runtimeAnimatorController.animationClips;
            AnimationClip hidden = Clip("Hidden", null, null, 0);
            // Unity's AnimationClip has no active member either. It would turn an object off
            // through a keyed curve on its active state.
            hidden.active = chapterClips[1].active = false;
            // Unity's animationClips is read-only, so replacing the list only works on this stub
            // controller. The new list keeps Fade's Open and Closed clips as the first two and
            // adds Hidden third.
            chaptersAnimator.runtimeAnimatorController.animationClips = Array(chapterClips[0], chapterClips[1], hidden);
            GameObject chapterScroll = Node(Node(chapters, "Holder_Chapters"), "ChapterScroll");
            Add<ScrollRect>(chapterScroll);
            GameObject scrollObject = Node(chapterScroll, "Scroll");
            Scroll scroll = Add<Scroll>(scrollObject);
            scroll.lockedMaterial = Material("Sepia");
            scroll.unlockedMaterial = Material("UI/Default");
            HorizontalLayoutGroup layout = Add<HorizontalLayoutGroup>(scrollObject);
            layout.spacing = 20;
            layout.padding.left = 40;
            ScrollManager scrollManager = Add<ScrollManager>(scrollObject);
            ChapterItem(scrollObject, "ButtonEmpty");

            GameObject previewObject = Node(chapters, "ChapterPreview");
            ChapterPreview preview = Add<ChapterPreview>(previewObject);
            preview.chooseChapter = Tmp(previewObject, "ChooseChapter");
            Button bigImage = Button(previewObject, "BigImage");
            preview.bigChapterImage = bigImage.image;
            preview.chapterNumber = Tmp(previewObject, "ChapterNumber");
            preview.chapterName = Tmp(previewObject, "ChapterName");
            preview.contentText = Tmp(previewObject, "ContentText");
            preview.playButton = Button(previewObject, "PlayButton", Call(aplikacija, "SoundClick"), Call(preview, "playChapter")).gameObject;
            Listen(bigImage, Call(preview, "playChapter"));
            Button(chapters, "BackBtn", Call(menu, "PlayStopSingleAnimaton", chaptersAnimator));

            scrollManager.spriteChapterThumb = new Sprite[4];
            preview.spriteChapterThumb = new Sprite[4];
            string[] chapterNames = { "1", "2", "3", "teenStory" };
            for (int i = 0; i < chapterNames.Length; i++)
            {
                scrollManager.spriteChapterThumb[i] = Sprite("chapter_" + chapterNames[i]);
                preview.spriteChapterThumb[i] = Sprite("chapter_preview_" + chapterNames[i]);
            }

            // options
            GameObject optionsObject = Node(canvas, "Options");
            Animator optionsAnimator = Panel(optionsObject);
            AplicationOptionController optionController = Add<AplicationOptionController>(optionsObject);
            optionController.sprtSoundOn = Sprite("sound_on");
            optionController.sprtSoundOff = Sprite("sound_off");
            optionController.sprtVibrateOn = Sprite("vibrate_on");
            optionController.sprtVibrateOff = Sprite("vibrate_off");
            optionController.soundButton = Button(optionsObject, "SoundBtn").image;
            Listen(optionController.soundButton.GetComponent<Button>(), Call(optionController, "SetSound"));
            optionController.vibrateButton = Button(optionsObject, "VibrateBtn").image;
            Listen(optionController.vibrateButton.GetComponent<Button>(), Call(optionController, "SetVibrate"));
            optionController.curentlanguageImage = Image(Node(optionsObject, "CurrentLanguage"));
            GameObject languageHolder = Node(optionsObject, "Languages");
            optionController.btnLanguageHolder = languageHolder.transform;
            foreach (string code in languages)
            {
                Button language = Button(languageHolder, code);
                language.image.sprite = Sprite("flag" + code);
                Listen(language, Call(optionController, "SetLanguage", language.gameObject));
            }
            TextMeshProUGUI nameText = Tmp(optionsObject, "Name");
            TMP_InputField nameInput = Input(optionsObject, "NameInput");
            Button(optionsObject, "NameBtn", Call(optionController, "SetName", nameInput.textComponent), Call(optionController, "ShowName", nameText));
            Button(optionsObject, "RateBtn", Call(optionController, "RateApp"));
            Button optionsPrivacy = Button(optionsObject, "PrivacyBtn");
            Button(optionsObject, "RemoveAdsBtn", Call(aplikacija, "RemoveAds"));
            Button(optionsObject, "RestoreBtn", Call(aplikacija, "Restore"));
            Button(optionsObject, "CloseBtn", Call(menu, "PlayStopSingleAnimaton", optionsAnimator));
            Listen(options, Call(aplikacija, "SoundClick"), Call(menu, "PlayOpenAnimation", optionsAnimator), Call(optionController, "ShowName", nameText), Call(optionController, "SetStartVibrate"));

            // first start: language, then name
            GameObject startLanguage = Node(canvas, "StartLanguage");
            Animator startLanguageAnimator = Panel(startLanguage);
            StartNameAfterLanguage nameAfterLanguage = Add<StartNameAfterLanguage>(startLanguage);
            Tmp(startLanguage, "Title", "Language / اللغة");
            foreach (string code in languages)
            {
                Button language = Button(startLanguage, code);
                language.image.sprite = Sprite("flag" + code);
                Listen(language, Call(optionController, "SetLanguage", language.gameObject), Call(nameAfterLanguage, "LanguageChosen"));
            }
            GameObject insertName = Node(canvas, "InsertName");
            Animator insertNameAnimator = Panel(insertName);
            Tmp(insertName, "Title", "Your name");
            TMP_InputField insertNameInput = Input(insertName, "NameInput");
            Button(insertName, "ConfirmBtn", Call(optionController, "SetName", insertNameInput.textComponent), Call(menu, "PlayStopSingleAnimaton", insertNameAnimator));
            nameAfterLanguage.menuManager = menu;
            nameAfterLanguage.startLanguage = startLanguageAnimator;
            nameAfterLanguage.insertName = insertNameAnimator;

            // pop-up
            GameObject popUpObject = Node(canvas, "PopUp");
            Animator popUpAnimator = Panel(popUpObject);
            PopUpManager popUp = Add<PopUpManager>(popUpObject);
            popUp.textMessage = Tmp(popUpObject, "Message");
            popUp.btnUpdate = Button(popUpObject, "UpdateBtn", Call(aplikacija, "Rate"), Call(menu, "PlayStopSingleAnimaton", popUpAnimator));
            popUp.btnUpdateClose = Button(popUpObject, "UpdateCloseBtn", Call(menu, "PlayStopSingleAnimaton", popUpAnimator));
            popUp.btnPrevious = Button(popUpObject, "PreviousBtn", Call(popUp, "ConfirmFinishPrevios"));
            popUp.btnClosePrevious = Button(popUpObject, "ClosePreviousBtn", Call(menu, "PlayStopSingleAnimaton", popUpAnimator));
            popUp.btnPlay = play;
            Listen(play, Call(aplikacija, "SoundClick"), Call(menu, "PlayOpenAnimation", chaptersAnimator), Call(scena, "SetScrollChapters"));

            // privacy policy
            GameObject privacy = Node(canvas, "Privacy");
            Cover(privacy);
            PrivacyPolicyLoader privacyLoader = Add<PrivacyPolicyLoader>(privacy);
            privacyLoader.privacyPanel = Add<CanvasGroup>(privacy);
            privacyLoader.privacyPolicyTitleText = Tmp(privacy, "Title");
            privacyLoader.contentHolder = Node(privacy, "Content");
            privacyLoader.privacyPolicyText = Tmp(privacyLoader.contentHolder, "Text");
            privacyLoader.privacyPolicyLink = Tmp(privacyLoader.contentHolder, "Link");
            Listen(Add<Button>(privacyLoader.privacyPolicyLink.gameObject), Call(privacyLoader, "GoToSitePrivacyPolicy"));
            privacyLoader.privacyPolicyEmail = Tmp(privacyLoader.contentHolder, "Email");
            Listen(Add<Button>(privacyLoader.privacyPolicyEmail.gameObject), Call(privacyLoader, "GoToEmail"));
            Button(privacy, "CloseBtn", Call(privacyLoader, "DisablePanel"));
            Listen(privacyButton, Call(privacyLoader, "EnablePanel"));
            Listen(optionsPrivacy, Call(privacyLoader, "EnablePanel"));

            BuildTestButtons(mainMenu, helpTest, scena, aplikacija);
        }

        // the ScrolItemChapter view: a chapter's picture, its name (or locked name), the countdown slider
        public static GameObject ChapterItem(GameObject parent, string name)
        {
            GameObject item = Node(parent, name);
            Image(item);
            Add<Button>(item).targetGraphic = Image(Node(item, "Chapter_Img"));
            ((RectTransform)item.transform).sizeDelta = new Vector2(300, 400);
            GameObject chapter = Node(item, "Chapter");
            Tmp(chapter, "Text");
            Tmp(chapter, "TextLock");
            Tmp(Node(chapter, "ButtonWatchVideo"), "Text", "Watch a video to play now");
            GameObject slider = Node(item, "Slider");
            Add<Slider>(slider);
            Tmp(slider, "TextTime");
            return item;
        }

        static NativeAdTest NativeAdPrefab(string name)
        {
            GameObject prefab = Engine.BuildAsset(() =>
            {
                GameObject go = Node((Transform)null, name);
                Node(go, "Content");
                Add<LayoutElement>(go).minWidth = 300;
                return go;
            });
            return Add<NativeAdTest>(prefab);
        }

        // tester tools, shown for a name that contains "Testeric" (HelpTest.CheckTestOnBtn)
        static void BuildTestButtons(GameObject mainMenu, HelpTest helpTest, ScenaControler scena, Aplikacija aplikacija)
        {
            Button testOn = Button(mainMenu, "TestON");
            testOn.gameObject.SetActive(false);
            Button chapter = Button(mainMenu, "TestChapter", Call(helpTest, "SetChapNum"));
            UiText(chapter.gameObject, "Text");
            chapter.gameObject.SetActive(false);
            GameObject scenes = Node(mainMenu, "TestCoshka", false);
            GameObject items = Node(mainMenu, "TestCoshkaItems", false);
            for (int i = 0; i <= 17; i++)
            {
                Button sceneButton = Button(scenes, i.ToString());
                Listen(sceneButton, Call(helpTest, "SetNextSceneParam", sceneButton.gameObject), Call(scena, "GoToNextScene"), Call(scenes, "SetActive", false), Call(items, "SetActive", true));
                UiText(sceneButton.gameObject, "Text");
                Button itemButton = Button(items, i.ToString());
                Listen(itemButton, Call(helpTest, "SetNextStoryItemIndex", itemButton.gameObject), Call(scena, "GoToNextScene"));
                UiText(itemButton.gameObject, "Text", i.ToString());
            }
            GameObject tools = Node(mainMenu, "TestTools", false);
            TesterTools testerTools = Add<TesterTools>(tools);
            testerTools.report = Tmp(tools, "Report");
            Button(tools, "FirstChapterScene2", Call(helpTest, "SetNextSceneIndex", 1), Call(scena, "GoToNextScene"));
            Button(tools, "CopyAction", Call(testerTools, "CopyAction"));
            Button(tools, "CopyActionLine", Call(testerTools, "CopyActionLine"));
            Button(tools, "ResetData", Call(testerTools, "ResetData"));
            Button(tools, "Screenshot", Call(testerTools, "Screenshot"));
            Button(tools, "CheckScene", Call(testerTools, "CheckScene"));
            Button(tools, "ActorTestScene", Call(aplikacija, "GoToUnityChan"));
            Listen(testOn, Call(chapter.gameObject, "SetActive", true), Call(scenes, "SetActive", true), Call(tools, "SetActive", true));
        }
    }
}
