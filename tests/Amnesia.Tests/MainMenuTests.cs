using System;
using System.Linq;
using Amnesia;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Amnesia.GlobalEnum;

namespace Amnesia.Tests
{
    // The start and first start, the chapter list and playing a chapter, options, privacy policy, links, purchases and ads, and the tester tools on MainMenu, and the rules they rest on.
    public class MainMenuTests : PlayTest
    {
        /// <summary>
        /// Every chapter list entry is a clone with this same path, so tests tell entries apart by
        /// their order, never by path.
        /// </summary>
        const string Items = "Canvas/Chapters/Holder_Chapters/ChapterScroll/Scroll/ButtonEmpty(Clone)";
        const string Preview = "Canvas/Chapters/ChapterPreview";

        [Fact]
        public void StartRestoresProgressAndShowsLogoMusicAndUpdate()
        {
            // Saved progress of chapter 1, scene 1 must come back as scene_9 of the second chapter
            // in the book.
            Returning("Mia");
            PlayerPrefs.SetInt("currentChapter", 1);
            PlayerPrefs.SetInt("currentScene", 1);
            PlayerPrefs.SetInt("ShowPopUpUpdate", 1);
            Start();

            Assert.Equal("Mia", GlobalVariables.strMyName);
            Assert.Equal(1, GlobalVariables.storyBook.GetCurrentNumOfChapter());
            Assert.Equal("scene_9", GlobalVariables.storyBook.GetCurrentScene().nameScene);
            // Start-up loads eight clothes types.
            Assert.Equal(8, GlobalVariables.storyBook.dicClothesType.Count);
            Assert.NotNull(Text("Canvas/Logo/LogoImage/Text"));
            Assert.Contains("sound menu_music", Engine.Events);
            Assert.Equal(LanguageManager.updatePopUp, Text("Canvas/PopUp/Message"));
            // The update popup shows once: showing it deletes its key.
            Assert.False(PlayerPrefs.HasKey("ShowPopUpUpdate"));
            // A returning player skips the language screen and gets the logo instead.
            Assert.Null(Text("Canvas/StartLanguage/Title"));
        }

        [Fact]
        public void FirstStartAsksLanguageThenNameAndRefusesAnEmptyName()
        {
            Start();
            Assert.NotNull(Text("Canvas/StartLanguage/Title"));
            Assert.Null(Text("Canvas/Logo/LogoImage/Text"));

            Tap("Canvas/StartLanguage/_ar");
            Assert.Null(Text("Canvas/StartLanguage/Title"));
            Assert.Equal("_ar", PlayerPrefs.GetString("choosenLanguage"));
            Tap("Canvas/InsertName/ConfirmBtn");
            // Confirming an empty name field falls back to "Player" and logs an error.
            Assert.Equal("Player", GlobalVariables.strMyName);
            Assert.Contains(Engine.Errors, e => e.Contains("prazan string"));
            Tap("Canvas/MainMenu/PlayBtn");
            // After choosing "_ar" this text is no longer the English one, so the next assertion
            // proves the preview follows the chosen language.
            Assert.NotEqual("Choose a chapter", LanguageManager.chooseChapter);
            Assert.Equal(LanguageManager.chooseChapter, Text(Preview + "/ChooseChapter"));
            Assert.Equal(LanguageManager.contentText, Text(Preview + "/ContentText"));

            // A second start with a saved name shows the main menu, where the name can be changed
            // in options and is saved under "myname".
            Start();
            Tap("Canvas/MainMenu/OptionsBtn");
            Type("Canvas/Options/NameInput", "Mia");
            Tap("Canvas/Options/NameBtn");
            Assert.Equal("Mia", PlayerPrefs.GetString("myname"));
            Assert.Equal("Mia", Text("Canvas/Options/Name"));
        }

        [Fact]
        public void ChapterListShowsEachChapterWithItsStateAndPreviewsTheLastPlayable()
        {
            Returning("Mia");
            Start();
            Tap("Canvas/MainMenu/PlayBtn");

            string[] names = Texts().Where(t => t.StartsWith(Items + "/Chapter/Text: ")).Select(t => t.Split(": ")[1]).ToArray();
            // Four entries carry text, but the next assertion finds only three buttons: the
            // "Coming soon" entry has none.
            Assert.Equal(new[] { "Chapter 1", "Chapter 2", "Coming soon", "Teen Story" }, names);
            Button[] items = Display.Buttons().Where(b => Display.PathOf(b.gameObject) == Items).ToArray();
            Assert.Equal(3, items.Length);
            // Sepia marks the locked chapter; the unlocked and promotion entries keep the default
            // material.
            Assert.Equal(new[] { "UI/Default", "Sepia", "UI/Default" }, items.Select(b => b.image.material.name));
            // The preview starts on the last playable chapter.
            Assert.Equal("Chapter 1", Text(Preview + "/ChapterNumber"));
            Assert.True(CanTap(Preview + "/PlayButton"));

            // The clones share one path, so the locked entry is tapped by its 1-based position
            // among all buttons. This tap runs no frames, hence the Run after it.
            Display.Tap(Display.Buttons().IndexOf(items[1]) + 1 + "");
            Run(1);
            Assert.Equal("Into the Forest", Text(Preview + "/ChapterName"));
            // A locked chapter can be previewed but not played.
            Assert.False(CanTap(Preview + "/PlayButton"));
        }

        [Fact]
        public void FinishedChapterIsUnlockedAtStartAndPreviewedAsTheLastPlayable()
        {
            Returning("Mia");
            // A "Finished_1" of "End" is enough to unlock the chapter at index 1 on start.
            PlayerPrefs.SetString("Finished_1", "End");
            Start();
            Tap("Canvas/MainMenu/PlayBtn");

            Assert.Equal(ChapterStatus.Unlock, GlobalVariables.storyBook.listChapter[1].state);
            Assert.Equal("Chapter 2", Text(Preview + "/ChapterNumber"));
            Assert.True(CanTap(Preview + "/PlayButton"));
        }

        [Fact]
        public void FreeToUnlockChapterShowsItsCountdownAndAsksForARewardAd()
        {
            Returning("Mia");
            GlobalVariables.SetChapterStatus(1, ChapterStatus.FreeToUnlock);
            Start();
            Tap("Canvas/MainMenu/PlayBtn");

            // Chapter "2" waits 10 s and schedules its unlock notification.
            Assert.Equal("10 s", Text(Items + "/Slider/TextTime"));
            Assert.NotNull(Text(Items + "/Chapter/ButtonWatchVideo/Text"));
            Assert.Equal("Chapter 2", Text(Preview + "/ChapterNumber"));
            Assert.Contains("notification scheduled: A new chapter is unlocked!, 10, 1112332", Engine.Events);

            // With no ad shown, the reward is only requested: ChapterReward is set, and the state
            // stays FreeToUnlock.
            Tap(Preview + "/BigImage");
            Assert.Contains("analytics GetReward2", Engine.Events);
            Assert.Contains("ad Reward: none shown", Engine.Events);
            Assert.Equal(1, PlayerPrefs.GetInt("ChapterReward"));
            Assert.Equal(ChapterStatus.FreeToUnlock, GlobalVariables.storyBook.listChapter[1].state);
        }

        [Fact]
        public void NotificationLogicGivesEachChapterItsDurationAndFormatsTheTimeLeft()
        {
            Start();
            NotificationLogic notification = ZenvirixCMS.Instance.GetComponent<NotificationLogic>();

            Assert.Equal(10, notification.GetChapterDurationInSeconds("2"));
            Assert.Equal(7200, notification.GetChapterDurationInSeconds("7"));
            // Chapter "8" waits 3 h, 10800 s.
            Assert.Equal(3 * 60 * 60, notification.GetChapterDurationInSeconds("8"));
            notification.SetChapterDuration("2", 90);
            Assert.Equal(90, notification.GetChapterDurationInSeconds("2"));

            // Under a minute gives two-digit seconds, under an hour "mm:ss min", otherwise "h:mm
            // h". For example, 65 s is 1 min 5 s, giving "01:05 min", and 7260 s is 2 h 1 min,
            // giving "2:01 h".
            Assert.Equal("09 s", notification.GetFormatedTime(9));
            Assert.Equal("01:05 min", notification.GetFormatedTime(65));
            Assert.Equal("2:01 h", notification.GetFormatedTime(7260));

            // An unlock time stored 100 s in the past leaves no time, so the result is zero or
            // below.
            PlayerPrefs.SetString("Notify_Time_Chapter_2", DateTime.Now.AddSeconds(-100).ToString());
            Assert.True(notification.CheckChapterTime("2") <= 0);
        }

        [Fact]
        public void LockedChapterAsksToFinishThePreviousAndPromotionOpensItsStore()
        {
            Returning("Mia");
            Start();
            Tap("Canvas/MainMenu/PlayBtn");
            Button[] items = Display.Buttons().Where(b => Display.PathOf(b.gameObject) == Items).ToArray();

            // Invoking the locked entry's click directly previews it without running frames.
            Engine.Run(() => items[1].onClick.Invoke());
            // Tapping the big image of a locked chapter asks for the previous chapter instead of
            // playing.
            Tap(Preview + "/BigImage");
            Assert.Equal("Finish the previous chapter first.", Text("Canvas/PopUp/Message"));
            // The popup's button closes it and moves the preview back to chapter 1.
            Tap("Canvas/PopUp/PreviousBtn");
            Assert.Null(Text("Canvas/PopUp/Message"));
            Assert.Equal("Chapter 1", Text(Preview + "/ChapterNumber"));

            // The promotion entry opens its store link and logs analytics instead of previewing.
            Engine.Run(() => items[2].onClick.Invoke());
            Assert.Contains("url https://play.example/store/apps/teen-story", Engine.Events);
            Assert.Contains("analytics Promotion_Teen", Engine.Events);
        }

        [Fact]
        public void OptionsSwitchSoundVibrationAndLanguageAndKeepThem()
        {
            Returning("Mia");
            Start();
            Tap("Canvas/MainMenu/PlayBtn");
            Tap("Canvas/Chapters/BackBtn");
            Tap("Canvas/MainMenu/OptionsBtn");
            Tap("Canvas/Options/SoundBtn");
            Tap("Canvas/Options/VibrateBtn");
            Tap("Canvas/Options/Languages/_ar");
            Tap("Canvas/Options/CloseBtn");
            Tap("Canvas/MainMenu/PlayBtn");
            Assert.Equal(LanguageManager.chooseChapter, Text(Preview + "/ChooseChapter"));

            Assert.Equal("sound_off", Object("Canvas/Options/SoundBtn").GetComponent<Image>().sprite.name);
            // The default of 1 means a 0 proves the option was written.
            Assert.Equal(0, PlayerPrefs.GetInt("SoundOn", 1));
            Assert.Equal(0, PlayerPrefs.GetInt("VibrateOn", 1));
            Assert.Equal("_ar", PlayerPrefs.GetString("choosenLanguage"));
            Assert.Equal("_ar", GeneralGlobalVariables.strMyLanguage);

            // Only the restart's events are kept, so the check for missing music sees the restart
            // alone.
            Engine.Events.Clear();
            Start();
            Assert.False(SoundManager.soundOn);
            Assert.False(SoundManager.vibrateOn);
            // With sound saved off, start-up plays no menu music.
            Assert.DoesNotContain("sound menu_music", Engine.Events);
            SoundManager.Vibrate();
            // Vibrate does nothing while vibration is off.
            Assert.DoesNotContain("vibrate", Engine.Events);
            Tap("Canvas/MainMenu/OptionsBtn");
            Assert.Equal("vibrate_off", Object("Canvas/Options/VibrateBtn").GetComponent<Image>().sprite.name);
            Tap("Canvas/Options/CloseBtn");
            Tap("Canvas/MainMenu/PlayBtn");
            // In Arabic the chapter word is shaped by ArabicFixer, and the number is appended
            // after a space.
            Assert.Equal(ArabicSupport.ArabicFixer.Fix("الفصل", false, false) + " 1", Text(Preview + "/ChapterNumber"));
        }

        [Fact]
        public void PrivacyPolicyOpensWithItsLinkAndAddressAndCloses()
        {
            Returning("Mia");
            Start();
            Assert.Null(Text("Canvas/Privacy/Title"));

            Tap("Canvas/MainMenu/PrivacyBtn");
            Assert.Equal("Privacy Policy", Text("Canvas/Privacy/Title"));
            Assert.StartsWith("Example Story Studio respects", Text("Canvas/Privacy/Content/Text"));
            // The link and the address both open as url events, the address with mailto.
            Tap("Canvas/Privacy/Content/Link");
            Tap("Canvas/Privacy/Content/Email");
            Assert.Contains("url https://studio.example/privacy", Engine.Events);
            Assert.Contains("url mailto:privacy@studio.example", Engine.Events);

            Tap("Canvas/Privacy/CloseBtn");
            Assert.Null(Text("Canvas/Privacy/Title"));
        }

        [Fact]
        public void LinksOpenTheirAddresses()
        {
            Returning("Mia");
            Start();
            Tap("Canvas/MainMenu/RateBtn");
            Tap("Canvas/MainMenu/MoreGamesBtn");
            // The social buttons stay hidden until LikeUsBtn toggles them on; a second tap hides
            // them again.
            Assert.False(CanTap("Canvas/MainMenu/LikeUs/Facebook"));
            Tap("Canvas/MainMenu/LikeUsBtn");
            foreach (string network in new[] { "Facebook", "Youtube", "Twitter", "Instagram", "VK" })
            {
                Tap("Canvas/MainMenu/LikeUs/" + network);
            }
            Tap("Canvas/MainMenu/LikeUsBtn");
            Assert.False(CanTap("Canvas/MainMenu/LikeUs/Facebook"));
            Tap("Canvas/MainMenu/OptionsBtn");
            Tap("Canvas/Options/RateBtn");

            string[] urls = Engine.Events.Where(e => e.StartsWith("url ")).ToArray();
            // Rate, more games, five networks and the options' rate make eight. Index 6 is the
            // fifth network, and the options' rate opens the same store page as the menu's.
            Assert.Equal(8, urls.Length);
            Assert.Equal("url https://play.example/store/apps/amnesia", urls[0]);
            Assert.Equal("url https://play.example/store/apps/dev/studio", urls[1]);
            Assert.Equal("url https://vk.example/studio-page", urls[6]);
            Assert.Equal(urls[0], urls[7]);
        }

        [Fact]
        public void PurchasesAnswerUnpaidAndNoNativeAdEntersTheChapterList()
        {
            Returning("Mia");
            Start();
            Tap("Canvas/MainMenu/UnlockAllBtn");
            Tap("Canvas/MainMenu/OptionsBtn");
            Tap("Canvas/Options/RemoveAdsBtn");
            Tap("Canvas/Options/RestoreBtn");
            Tap("Canvas/Options/CloseBtn");
            Tap("Canvas/MainMenu/VideoBtn");
            Run(NativeManager.loadTime);
            Tap("Canvas/MainMenu/PlayBtn");

            // Tests have no store, so each purchase answers unpaid and nothing is unlocked or
            // saved.
            Assert.Contains("purchase UnlockAll: not paid", Engine.Events);
            Assert.Contains("purchase RemoveAds: not paid", Engine.Events);
            Assert.Contains("purchase Restore: nothing bought", Engine.Events);
            Assert.Contains("ad Video: none shown", Engine.Events);
            Assert.Equal(ChapterStatus.Lock, GlobalVariables.storyBook.listChapter[1].state);
            Assert.False(PlayerPrefs.HasKey("RemoveAds"));
            // After the native ad load time, no native ad has been moved into the chapter list.
            Assert.Equal(1, Object("Canvas/NativeAdsMasterHolder/NativeAdsScrollHolder").transform.childCount);
            Assert.DoesNotContain(Texts(), t => t.Contains("NativeAd"));
            Assert.Equal(5, Object(Items).transform.parent.childCount);
        }

        [Fact]
        public void TesterNameShowsTheTestTools()
        {
            Returning("Testeric");
            Start();
            // The test tools stay hidden until TestON, even for this name.
            Assert.False(CanTap("Canvas/MainMenu/TestChapter"));
            Tap("Canvas/MainMenu/TestON");

            string before = Text("Canvas/MainMenu/TestChapter/Text");
            Tap("Canvas/MainMenu/TestChapter");
            Assert.NotEqual(before, Text("Canvas/MainMenu/TestChapter/Text"));
            Tap("Canvas/MainMenu/TestTools/CopyAction");
            // CopyAction puts the action string on the clipboard with a leading space.
            Assert.Contains("clipboard  action=\"ShowItem_Key_On#SoundAction_Door\"", Engine.Events);
            Tap("Canvas/MainMenu/TestTools/CheckScene");
            Assert.Equal("NaN bounds: none, SpringManager without actor: none", Text("Canvas/MainMenu/TestTools/Report"));
            // ResetData deletes the saved name.
            Tap("Canvas/MainMenu/TestTools/ResetData");
            Assert.False(PlayerPrefs.HasKey("myname"));

            // TestChapter cycles through the chapters. At most three taps keeps a wrong cycle from
            // looping forever and lets the assertion fail instead.
            for (int i = 0; i < 3 && Text("Canvas/MainMenu/TestChapter/Text") != "Chapter 2"; i++)
            {
                Tap("Canvas/MainMenu/TestChapter");
            }
            Assert.Equal("9", Text("Canvas/MainMenu/TestCoshka/1/Text"));
            Tap("Canvas/MainMenu/TestCoshka/1");
            // Only four items are offered for this scene, so item 5 has no button.
            Assert.False(CanTap("Canvas/MainMenu/TestCoshkaItems/5"));
            Tap("Canvas/MainMenu/TestCoshkaItems/4");
            Run(2);
            Assert.Equal("scene_9", Engine.ActiveSceneName);
            Assert.StartsWith("The sun sets over the forest", Line());
        }

        [Fact]
        public void TestericLockPlaysALockedChapter()
        {
            // This name lets a locked chapter be played. Playing it unlocks it, and its entry
            // loses the Sepia material.
            Returning("TestericLock");
            Start();
            Tap("Canvas/MainMenu/PlayBtn");
            Button locked = Display.Buttons().Where(b => Display.PathOf(b.gameObject) == Items).ElementAt(1);
            Engine.Run(() => locked.onClick.Invoke());
            Run(1);
            Tap(Preview + "/PlayButton");

            Assert.Equal(ChapterStatus.Unlock, GlobalVariables.storyBook.listChapter[1].state);
            Assert.Equal("UI/Default", locked.image.material.name);
        }
    }
}
