/*
 * Reads the shipped story data straight through Parser and StoryBook, with no scene loaded, and
 * checks what the parsed book holds: chapter order and states, first and last scenes, actor data,
 * item kinds and the actions Parser attaches to lines. It also checks how StoryBook moves through
 * lines, items and answers, and how the branch value picks the next scene. Each test reads into a
 * fresh GlobalVariables.storyBook after the constructor resets the static engine, prefs and
 * language.
 */
using System.Collections.Generic;
using Amnesia;
using UnityEngine;
using Xunit;
using static Amnesia.GlobalEnum;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Amnesia.Tests
{
    // The story rules on the shipped data, with no scene: Parser and StoryBook.
    public class StoryRulesTests
    {
        /// <summary>
        /// Runs before each test; the language must be set before reading, because names and texts
        /// are read into per-language dictionaries keyed like "_en".
        /// </summary>
        public StoryRulesTests()
        {
            Engine.Reset();
            PlayerPrefs.UseFile(null);
            GeneralGlobalVariables.strMyLanguage = "_en";
            GlobalVariables.storyBook = new StoryBook();
        }

        /// <summary>
        /// Parser.ReadXMLBook fills GlobalVariables.storyBook rather than returning a book, so the
        /// constructor's fresh StoryBook is the one handed back.
        /// </summary>
        static StoryBook ReadBook()
        {
            Parser.ReadXMLBook();
            return GlobalVariables.storyBook;
        }

        [Fact]
        public void StoryBookHasChapterStatesLastScenesAndActors()
        {
            StoryBook book = ReadBook();

            Assert.Equal(new[] { "1", "2", "3", "teenStory" }, book.listChapter.ConvertAll(c => c.name));
            Assert.Equal(new[] { ChapterStatus.Unlock, ChapterStatus.Lock, ChapterStatus.End, ChapterStatus.Promotion }, book.listChapter.ConvertAll(c => c.state));
            // Four chapters are listed, but the story chapter count is 2.
            Assert.Equal(2, book.numberOfStoryChapter);
            // a branch ending (scene_3a / scene_3b): both are last scenes
            Assert.Equal(new[] { false, false, true, true }, book.listChapter[0].listStoryScene.ConvertAll(s => s.isLast));
            Assert.Equal(new[] { true, false, false, false }, book.listChapter[0].listStoryScene.ConvertAll(s => s.isFirst));
            Assert.Equal(new[] { false, true }, book.listChapter[1].listStoryScene.ConvertAll(s => s.isLast));
            // Chapter "3" is an End chapter with no scenes, only a title.
            Assert.Empty(book.listChapter[2].listStoryScene);
            Assert.Equal("Coming soon", book.listChapter[2].dicNameLanguages["_en"]);
            Assert.StartsWith("https://", book.listChapter[3].linkgp);

            ActorData me = book.GetActorData("Me");
            Assert.True(me.isAnima2D && me.isTextOnMe);
            Assert.Equal(new List<string> { "Face_Smile" }, me.dicEmoParameter["Smile"]);
            ActorData anna = book.GetActorData("Anna");
            Assert.False(anna.isAnima2D);
            Assert.Equal("actor_anna", anna.texture);
            Assert.Equal("Anna", anna.dicNames["_en"]);
        }

        [Fact]
        public void SavedChapterStatusOverridesTheBook()
        {
            // Saved before the book is read; reading then puts FreeToUnlock over the book's Lock
            // for the chapter at index 1.
            GlobalVariables.SetChapterStatus(1, ChapterStatus.FreeToUnlock);

            Assert.Equal(ChapterStatus.FreeToUnlock, ReadBook().listChapter[1].state);
        }

        [Fact]
        public void SceneHasEachItemKindWithTheActionsParserAdds()
        {
            StoryBook book = ReadBook();
            StoryScene first = book.listChapter[0].listStoryScene[0];
            Parser.ReadXMLScene(first);

            Assert.Equal(new[] { StoryItemType.Narator, StoryItemType.StoryLine, StoryItemType.Choices }, first.listStoryItems.ConvertAll(i => i.type));
            Line opening = ((Narator)first.listStoryItems[0]).listLines[0];
            // Scene texts are parsed only by ReadXMLScene, not by ReadXMLBook; the scene's opening
            // line gets ShowChapterName before AnalitcStoryItem.
            Assert.Equal(new[] { "ShowChapterName", "AnalitcStoryItem" }, opening.actions.ConvertAll(a => a.function));
            Assert.Equal(new List<string> { "1", "0" }, opening.actions[1].listParameter);
            Line thought = ((StoryLine)first.listStoryItems[1]).listLines[0];
            Assert.Equal(ActorEmotion.Surprise, thought.emotion);
            // A thought line keeps its leading '#' in the parsed text.
            Assert.StartsWith("#", thought.textLine);

            Choices choices = (Choices)first.listStoryItems[2];
            Assert.Equal(2, choices.listAnswers.Count);
            Assert.Equal(2, choices.listResponses.Count);
            Assert.Equal("ChangeClothes", choices.listAnswers[0].actions[0].function);
            // Parameters keep their order: clothes number first, then actor.
            Assert.Equal(new List<string> { "3", "Me" }, choices.listAnswers[0].actions[0].listParameter);
            Assert.Equal("Hiro", choices.listResponses[1].listLines[0].actor);

            // a last scene: its first line plays the video and marks the chapter finished
            StoryScene last = book.listChapter[0].listStoryScene[3];
            Parser.ReadXMLScene(last);
            Assert.Contains(StoryItemType.ChoicesQuest, last.listStoryItems.ConvertAll(i => i.type));
            List<ActionStory> lastActions = ((Narator)last.listStoryItems[0]).listLines[0].actions;
            Assert.Equal(new[] { "AnalitcStoryItem", "LoadFBVideo", "Finished" }, lastActions.ConvertAll(a => a.function));
            Assert.Equal("1", lastActions[2].listParameter[0]);
        }

        [Fact]
        public void StoryBookMovesThroughLinesItemsAndAnswers()
        {
            StoryBook book = ReadBook();
            book.ReadCurrentScene();

            Assert.Equal("Narator", book.GetCurrentLine().actor);
            Assert.NotNull(book.GetNextLine());
            book.GetNextLine();
            book.GetNextLine();
            // The Narator item has four lines: one current and three more; a fifth GetNextLine
            // returns null instead of moving on to the next item.
            Assert.Null(book.GetNextLine());
            Assert.Equal(StoryItemType.StoryLine, book.GetNextStoryItem().type);
            Assert.Equal("Me", book.GetCurrentLine().actor);

            book.GetNextStoryItem();
            Assert.Equal(StoryItemType.Choices, book.GetCurrentType());
            Assert.StartsWith("#Should I go", book.GetCurrentQuestion().textLine);
            // SetAnswer(1) returns an empty collection here, and it switches the current item to
            // that answer's Response.
            Assert.Empty(book.SetAnswer(1));
            Assert.Equal(StoryItemType.Response, book.GetCurrentType());
            Assert.Equal(1, book.GetCurrentAnswerIndex());
            Assert.StartsWith("Oh... okay", book.GetCurrentLine().textLine);
            Assert.Null(book.GetNextLine());
            // The response has one line, and Choices is the scene's last item, so both calls
            // return null.
            Assert.Null(book.GetNextStoryItem());
        }

        [Fact]
        public void SavedAnswerResumesAtItsResponse()
        {
            StoryBook book = ReadBook();
            book.ReadCurrentScene();
            // Index 2 is the Choices item; a saved answer index turns it into that answer's
            // Response, as on resume.
            book.SetCurrentStoryItem(2);
            book.SetCurrentAnswerIndex(0);

            Assert.Equal(StoryItemType.Response, book.GetCurrentType());
            Assert.StartsWith("Great! Let's go", book.GetCurrentLine().textLine);
        }

        [Fact]
        public void NextSceneFollowsTheBranch()
        {
            StoryBook book = ReadBook();

            // With no branch saved, the next scene index is 1, after scene 0.
            Assert.Equal(1, GlobalVariables.GetNextScene());
            Assert.Equal("scene_2", book.GetNextScene().nameScene);

            // A saved branch value picks scene_3b by name, not by position.
            GlobalVariables.SetNextScene("3b");
            Assert.Equal("scene_3b", book.GetNextScene().nameScene);

            book.SetCurrentScene(2);
            GlobalVariables.SetNextScene("end");
            // "end" yields index 4, one past the chapter's last scene (index 3), so GetNextScene
            // has no scene and returns null.
            Assert.Equal(4, GlobalVariables.GetNextScene());
            Assert.Null(book.GetNextScene());
        }
    }
}
