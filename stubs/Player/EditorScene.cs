// Scene stand-in "EditorCharacter": the avatar editor's lists, category buttons, "Me" and its name.
using Amnesia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
    static class EditorScene
    {
        public static void Build()
        {
            GameObject app = Node((Transform)null, "Aplikacija");
            Aplikacija aplikacija = Add<Aplikacija>(app);
            ActorControl me = StoryScene.BuildMe(Node(Node((Transform)null, "Actors"), "Me"));

            GameObject canvas = Node((Transform)null, "Canvas");
            Add<MenuManager>(canvas);
            ScenaControler scena = Add<ScenaControler>(canvas);
            StoryScene.Transition(Node(canvas, "Panel"));
            // HelpTest.CheckTestOnBtn looks it up when the name changes
            Node(Node(canvas, "MainMenu"), "TestON", false);

            GameObject editorObject = Node(canvas, "Editor");
            EditorChapterManager editor = Add<EditorChapterManager>(editorObject);
            editor.actorMe = me;
            editor.hairVivid = Material("HairVivid");
            editor.hairHard = Material("HairHard");
            editor.hairTypes = Array(Sprite("hair_0"), Sprite("hair_1"), Sprite("hair_2"));
            editor.textMyAvatarName = Tmp(editorObject, "AvatarName");
            editor.textMyAvatarNameInput = Input(editorObject, "AvatarNameInput");
            Button(editorObject, "AvatarNameBtn", Call(editor, "SetMyAvatarName", editor.textMyAvatarNameInput.textComponent));

            GameObject categories = Node(editorObject, "Categories");
            GameObject lists = Node(editorObject, "Lists");
            editor.hairTypeContent = List(editor, categories, lists, "HairType", EditorScrollItem.TYPE.HairType, "HairItem", 0, true);
            editor.hairColorContent = List(editor, categories, lists, "HairColor", EditorScrollItem.TYPE.HairColor, "ColorItem", 0, false);
            editor.eyesContent = List(editor, categories, lists, "Eyes", EditorScrollItem.TYPE.EyesColor, "EyeItem", 1, false);
            editor.skinContent = List(editor, categories, lists, "Skin", EditorScrollItem.TYPE.SkinColor, "SkinItem", 0, false);
            editor.lipsContent = List(editor, categories, lists, "Lips", EditorScrollItem.TYPE.LipsColor, "LipsItem", 1, false);
            editor.clothesContent = List(editor, categories, lists, "Clothes", EditorScrollItem.TYPE.Clothes, null, 0, false);
            for (int i = 0; i < 8; i++)
            {
                Item(editor, editor.clothesContent, i.ToString(), EditorScrollItem.TYPE.Clothes, 0);
            }
            editor.snapHairAccessories = Node(editorObject, "HairAccessories");

            editor.btnReset = Button(editorObject, "ResetBtn");
            Listen(editor.btnReset, Call(editor, "SetStartParameter"), Call(editor.btnReset.gameObject, "SetActive", false));
            Button(editorObject, "ConfirmBtn", Call(aplikacija, "SoundClick"), Call(editor, "SetAllParamOK"), Call(scena, "GoToNextScene"));
            Button(editorObject, "HomeBtn", Call(aplikacija, "SoundClick"), Call(scena, "GoToHome"));
        }

        // a category button, its list (an EditorScroll) and the list's content with its item template
        static GameObject List(EditorChapterManager editor, GameObject categories, GameObject lists, string name, EditorScrollItem.TYPE type, string template, int colorChild, bool opened)
        {
            GameObject scroll = Node(lists, name + "Scroll");
            EditorScroll editorScroll = Add<EditorScroll>(scroll);
            editorScroll.animationSpeed = 4;
            scroll.GetComponent<CanvasGroup>().alpha = 0;
            GameObject content = Node(scroll, "Content");
            if (template != null)
            {
                Item(editor, content, template, type, colorChild);
            }
            Button category = Button(categories, name + "Btn");
            EditorButton editorButton = Add<EditorButton>(category.gameObject);
            editorButton.buttonBackground = category.image;
            editorButton.buttonDetail = Image(Node(category.gameObject, "Detail"));
            editorButton.unselectedBackgroundSprite = Sprite("category");
            editorButton.selectedBackgroundSprite = Sprite("category_selected");
            editorButton.unselectedDetailSprite = Color.white;
            editorButton.selectedDetailSprite = Color.red;
            editorButton.myScroll = editorScroll;
            editorButton.invokeClick = opened;
            category.image.sprite = editorButton.unselectedBackgroundSprite;
            Listen(category, Call(editor, "SelectedCategory", category.gameObject));
            return content;
        }

        // an item of a list: its picture or colour (child colorChild), and its selected mark
        static void Item(EditorChapterManager editor, GameObject content, string name, EditorScrollItem.TYPE type, int colorChild)
        {
            Button button = Button(content, name);
            if (colorChild == 1)
            {
                Image(Node(button.gameObject, "Base"));
            }
            Image(Node(button.gameObject, "Color"));
            EditorScrollItem item = Add<EditorScrollItem>(button.gameObject);
            item.editor = editor;
            item.scrollItemType = type;
            item.selected = Node(button.gameObject, "Selected", false);
            Tmp(item.selected, "Text", "(selected)");
            Listen(button, Call(item, "SelectItem"));
        }
    }
}
