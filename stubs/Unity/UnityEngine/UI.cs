// Stand-in of UnityEngine.UI: the widgets that the game's scripts touch (no rendering, no layout pass).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        Material customMaterial;
        Material defaultMaterial;

        public Material material
        {
            get { return customMaterial ?? (defaultMaterial ?? (defaultMaterial = new Material(Shader.Find("UI/Default")))); }
            set { customMaterial = value; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Image targetGraphic;

        public Image image
        {
            // Without targetGraphic this stub falls back to GetComponent<Image>(), unlike Unity,
            // which gives only targetGraphic as an Image.
            get { return targetGraphic ?? GetComponent<Image>(); }
        }
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain field: setting it neither clamps nor raises onValueChanged, unlike Unity's
        /// Slider.
        /// </summary>
        public float value;
    }

    public class Scrollbar : Selectable
    {
    }

    public class ScrollRect : MonoBehaviour
    {
        [System.Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
    }

    public class LayoutElement : MonoBehaviour
    {
        public float minWidth;
        public float preferredWidth;
    }

    public class RectOffset
    {
        public int left;
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing;
        public RectOffset padding = new RectOffset();
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
