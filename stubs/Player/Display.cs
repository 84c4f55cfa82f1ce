// The Player's screen as text: one line per visible text, one numbered line per clickable button, then
// what happened since the last screen (the engine's events). Taps and typing act on these objects.
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Display
    {
        public static string PathOf(GameObject go)
        {
            Transform parent = go.transform.parent;
            return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
        }

        static bool Visible(GameObject go, bool forInput)
        {
            if (!go.activeInHierarchy)
            {
                return false;
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && (group.alpha <= 0 || (forInput && !group.interactable)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The visible texts, as "path: text".</summary>
        public static List<string> Texts()
        {
            List<string> lines = new List<string>();
            foreach (GameObject go in Engine.AllObjects(false))
            {
                string text = go.GetComponent<TextMeshProUGUI>()?.text ?? go.GetComponent<Text>()?.text;
                if (!string.IsNullOrEmpty(text) && Visible(go, false))
                {
                    lines.Add(PathOf(go) + ": " + text.Replace("\r\n", " / ").Replace("\n", " / "));
                }
            }
            return lines;
        }

        // a full-screen image on the screen takes the taps on all that its canvas drew before it
        static bool Blocks(GameObject go)
        {
            RectTransform rect = (RectTransform)go.transform;
            Image image = go.GetComponent<Image>();
            // Unity blocks a tap with any raycast-target graphic under the pointer. Here only a
            // stretched full-screen image blocks, and one moved a screen height or more away
            // blocks nothing.
            return image != null && image.raycastTarget && rect.anchorMin == Vector2.zero && rect.anchorMax == new Vector2(1, 1)
                && Mathf.Abs(rect.anchoredPosition.y) < UnityEngine.Screen.height && Visible(go, true);
        }

        /// <summary>The buttons that a tap would press now.</summary>
        public static List<Button> Buttons()
        {
            List<Button> buttons = new List<Button>();
            List<Button> reachable = new List<Button>();
            foreach (GameObject go in Engine.AllObjects(false))
            {
                if (go.transform.parent == null)
                {
                    buttons.AddRange(reachable);
                    reachable.Clear();
                }
                if (Blocks(go))
                {
                    reachable.Clear();
                }
                Button button = go.GetComponent<Button>();
                if (button != null && button.interactable && Visible(go, true))
                {
                    reachable.Add(button);
                }
            }
            buttons.AddRange(reachable);
            return buttons;
        }

        public static string Screen()
        {
            StringBuilder screen = new StringBuilder("== " + Engine.ActiveSceneName + " ==\n");
            foreach (string line in Texts())
            {
                screen.Append(line).Append('\n');
            }
            int number = 1;
            foreach (Button button in Buttons())
            {
                screen.Append("[" + number++ + "] " + PathOf(button.gameObject) + Look(button.image)).Append('\n');
            }
            return screen.ToString();
        }

        // what a button shows besides its texts: its picture, and its material when it is not the default one
        static string Look(Image image)
        {
            if (image == null || image.sprite == null)
            {
                return string.Empty;
            }
            string material = image.material.name;
            return " (" + image.sprite.name + (material == "UI/Default" ? string.Empty : ", " + material) + ")";
        }

        /// <summary>Taps a button by its number on the screen or its path; false when there is none to tap.</summary>
        public static bool Tap(string numberOrPath)
        {
            List<Button> buttons = Buttons();
            Button button = null;
            if (int.TryParse(numberOrPath, out int number))
            {
                button = number >= 1 && number <= buttons.Count ? buttons[number - 1] : null;
            }
            else
            {
                button = buttons.Find(b => PathOf(b.gameObject) == numberOrPath);
            }
            if (button == null)
            {
                return false;
            }
            Engine.Run(() => button.onClick.Invoke());
            return true;
        }

        /// <summary>Fills the input field at the path with a text; false when there is none.</summary>
        public static bool Type(string path, string text)
        {
            GameObject go = GameObject.Find(path);
            TMP_InputField field = go == null ? null : go.GetComponent<TMP_InputField>();
            if (field == null || !Visible(go, true))
            {
                return false;
            }
            // Only the text changes. In Unity this fires onValueChanged but not onEndEdit or
            // onSubmit, which a real edit ends with.
            field.text = text;
            return true;
        }
    }
}
