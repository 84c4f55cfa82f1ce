// Stand-in of the TextMesh Pro package: TextMeshProUGUI and TMP_InputField (its text is shown by its text component).
using System;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257,
        Top = 258,
        TopRight = 260,
        Left = 513,
        Center = 514,
        Right = 516
    }

    [Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2
    }

    public class TextMeshProUGUI : Graphic
    {
        public string text = string.Empty;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
        public FontStyles fontStyle = FontStyles.Normal;
    }

    public class TMP_InputField : Selectable
    {
        public TextMeshProUGUI textComponent;
        string value = string.Empty;

        public string text
        {
            get { return value; }
            set
            {
                this.value = value ?? string.Empty;
                if (textComponent != null)
                {
                    textComponent.text = this.value;
                }
            }
        }
    }
}
