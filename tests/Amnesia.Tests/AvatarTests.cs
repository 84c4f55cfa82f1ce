using System.Linq;
using Amnesia;
using Anima2D;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Amnesia.Tests
{
    // The character editor and the actor test scene, and the avatar rules they rest on.
    public class AvatarTests : PlayTest
    {
        const string Lists = "Canvas/Editor/Lists/";
        const string Meshes = "Actors/Me/Me/SpriteMeshes/";

        static bool Active(string path)
        {
            return Object(path).activeSelf;
        }

        [Fact]
        public void EditorChangesMeAndTheStoryWearsTheConfirmedAvatar()
        {
            Returning("Mia");
            Start();
            Tap("Canvas/MainMenu/EditorBtn");
            Assert.Equal("EditorCharacter", Engine.ActiveSceneName);
            Assert.False(CanTap("Canvas/Editor/ResetBtn"));

            Tap(Lists + "HairTypeScroll/Content/1");
            Assert.True(Active(Meshes + "HairBack/HairBack02") && Active(Meshes + "HairSide/HairSide02"));
            Assert.False(Active(Meshes + "HairBack/HairBack01"));
            Assert.True(CanTap("Canvas/Editor/ResetBtn"));
            Tap("Canvas/Editor/Categories/HairColorBtn");
            Tap(Lists + "HairColorScroll/Content/4");
            Assert.Equal("HairVivid", Object(Meshes + "HairFront/HairFront02").GetComponent<SpriteMeshInstance>().sharedMaterial.name);
            Tap("Canvas/Editor/Categories/ClothesBtn");
            Assert.False(CanTap(Lists + "HairColorScroll/Content/4"));
            Tap(Lists + "ClothesScroll/Content/4");
            Assert.True(Active(Meshes + "Body/Clothes_4") && !Active(Meshes + "Body/Clothes_0"));
            Assert.NotNull(Text(Lists + "ClothesScroll/Content/4/Selected/Text"));
            Type("Canvas/Editor/AvatarNameInput", "Lina");
            Tap("Canvas/Editor/AvatarNameBtn");
            Assert.Equal("Lina", Text("Canvas/Editor/AvatarName"));

            Tap("Canvas/Editor/ConfirmBtn");
            Run(1);
            Assert.Equal("1", PlayerPrefs.GetString("AvatartHairType"));
            Assert.Equal("4", PlayerPrefs.GetString("AvatartHairColor"));
            Assert.Equal("4", PlayerPrefs.GetString("AvatartClothesType"));
            Assert.Equal("Lina", PlayerPrefs.GetString("myname"));
            Assert.Equal("scene_1", Engine.ActiveSceneName);
            Assert.True(Active(Meshes + "HairBack/HairBack02") && Active(Meshes + "Body/Clothes_4"));
            Assert.Equal("HairVivid", Object(Meshes + "HairFront/HairFront02").GetComponent<SpriteMeshInstance>().sharedMaterial.name);
        }

        [Fact]
        public void ResetGoesBackToTheSavedAvatar()
        {
            Returning("Mia");
            Start();
            Tap("Canvas/MainMenu/EditorBtn");
            Tap(Lists + "HairTypeScroll/Content/2");
            Tap("Canvas/Editor/ResetBtn");

            Assert.True(Active(Meshes + "HairBack/HairBack01"));
            Assert.NotNull(Text(Lists + "HairTypeScroll/Content/0/Selected/Text"));
            Assert.Null(Text(Lists + "HairTypeScroll/Content/2/Selected/Text"));
            Assert.False(CanTap("Canvas/Editor/ResetBtn"));
        }

        [Fact]
        public void StoryEditorButtonOpensTheEditorAndConfirmGoesBackToTheLine()
        {
            PlayFrom(0, 0, 1, 1);
            Tap("Canvas/Panel/EditorBtn");
            Run(1);
            Assert.Equal("EditorCharacter", Engine.ActiveSceneName);
            Tap("Canvas/Editor/ConfirmBtn");
            Run(2);
            Assert.Equal("scene_1", Engine.ActiveSceneName);
            Assert.Equal("What should I wear today?", Line());
        }

        [Fact]
        public void AvatarStartsOnTheDefaultsWhenNothingIsSaved()
        {
            Returning("Mia");
            Start();
            Assert.Equal("0", GlobalVariables.GetAvatartEyeColorKey());
            Assert.Equal("0", PlayerPrefs.GetString("AvatartEyeColor"));
            Assert.Equal("None", GlobalVariables.GetAvatartHairAccessories().name);
            Tap("Canvas/MainMenu/EditorBtn");
            Assert.NotNull(Text(Lists + "HairTypeScroll/Content/0/Selected/Text"));
            Assert.True(Active(Meshes + "HairBack/HairBack01") && Active(Meshes + "Body/Clothes_0"));
            Assert.False(Active(Meshes + "ACC_Bow") || Active(Meshes + "ACC_Flower"));
        }

        [Theory]
        [InlineData(1, 0, "0")]
        [InlineData(0, 1, "0")]
        [InlineData(0, 0, "7")]
        [InlineData(8, 0, "7")]
        public void ClothesSevenAreWornOnlyAtTheStartOrAfterTheSeventhChapter(int chapter, int scene, string worn)
        {
            Returning("Mia");
            PlayerPrefs.SetString("AvatartClothesType", "7");
            PlayerPrefs.SetInt("currentChapter", chapter);
            PlayerPrefs.SetInt("currentScene", scene);
            Start();
            GlobalVariables.storyBook.SetCurrentChapter(0);
            GlobalVariables.storyBook.SetCurrentScene(0);
            Tap("Canvas/MainMenu/PlayBtn");
            Tap("Canvas/Chapters/ChapterPreview/PlayButton");

            Assert.Equal(worn, PlayerPrefs.GetString("AvatartClothesType"));
            Assert.True(Active(Meshes + "Body/Clothes_" + worn));
        }

        [Fact]
        public void ActorTestSceneButtonsActOnTheTestActor()
        {
            Returning("Testeric");
            Start();
            Tap("Canvas/MainMenu/TestON");
            Tap("Canvas/MainMenu/TestTools/ActorTestScene");
            Assert.Equal("UnityChan", Engine.ActiveSceneName);
            Assert.Equal(Parser.ReadTestActor().dicEmoParameter.Keys, Object("Canvas/Emotions").transform.Cast<Transform>().Select(t => t.name));

            Tap("Canvas/ActorHiro");
            Tap("Canvas/Emotions/Smile");
            Animator hiro = Object("Actors/Hiro/Hiro").GetComponent<Animator>();
            Assert.Equal(1, hiro.GetLayerWeight(hiro.GetLayerIndex("Face_Smile")));
            Object("Actors/Hiro/Hiro").GetComponent<ActorControl>().HandInPocket();
            Run(0.1f);
            Assert.Equal(1, hiro.GetLayerWeight(hiro.GetLayerIndex("HandInPocket")));
            Tap("Canvas/ActorMe");
            Assert.False(Active("Actors/Hiro/Hiro"));
            Assert.True(Active("Actors/Me/Me"));

            Tap("Canvas/Clothes/1");
            Assert.True(Active(Meshes + "Body/Clothes_1"));
            Assert.True(CanTap("Canvas/Clothes/2"));
            Tap("Canvas/HairType");
            Assert.True(Active(Meshes + "HairBack/HairBack02"));
            Tap("Canvas/Accessories");
            Assert.True(Active(Meshes + "ACC_Bow"));
            Tap("Canvas/Talk");
            Animator me = Object("Actors/Me/Me").GetComponent<Animator>();
            Assert.Equal(1, me.GetLayerWeight(me.GetLayerIndex("Talk")));
            Assert.Equal(Color.red, Object("Canvas/Talk").GetComponent<Image>().color);
            Tap("Canvas/Talk");
            Assert.Equal(0, me.GetLayerWeight(me.GetLayerIndex("Talk")));
        }
    }
}
