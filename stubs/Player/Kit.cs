// The Player's scene stand-ins are built in code with these helpers, as an inspector would set them up:
// objects, components, inspector fields, button listeners and animator clips. Art is a blank placeholder.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    static class Kit
    {
        public static GameObject Node(Transform parent, string name, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.SetActive(active);
            return go;
        }

        public static GameObject Node(GameObject parent, string name, bool active = true)
        {
            return Node(parent == null ? null : parent.transform, name, active);
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        public static TextMeshProUGUI Tmp(GameObject parent, string name, string text = "")
        {
            TextMeshProUGUI tmp = Add<TextMeshProUGUI>(Node(parent, name));
            tmp.text = text;
            return tmp;
        }

        public static Text UiText(GameObject parent, string name, string text = "")
        {
            Text t = Add<Text>(Node(parent, name));
            t.text = text;
            return t;
        }

        public static Image Image(GameObject go, string sprite = null)
        {
            Image image = Add<Image>(go);
            image.sprite = sprite == null ? null : Sprite(sprite);
            return image;
        }

        // a full-screen image: it hides the taps on what is drawn before it while it shows
        public static Image Cover(GameObject go)
        {
            RectTransform rect = (RectTransform)go.transform;
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = new Vector2(1, 1);
            return Image(go);
        }

        public static Sprite Sprite(string name)
        {
            return UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);
        }

        public static Material Material(string name)
        {
            return new Material(Shader.Find(name));
        }

        // a blank placeholder for missing art: it shows its name on the screen
        public static GameObject Art(GameObject parent, string name, bool active = true)
        {
            GameObject go = Node(parent, name, active);
            Image(go);
            Tmp(go, "Placeholder", "[" + name + "]");
            return go;
        }

        public static Button Button(GameObject parent, string name, params PersistentCall[] calls)
        {
            GameObject go = Node(parent, name);
            Image(go);
            Button button = Add<Button>(go);
            Listen(button, calls);
            return button;
        }

        public static void Listen(Button button, params PersistentCall[] calls)
        {
            // The calls go straight into the event's persistent list, the one an inspector fills.
            // Unity's UnityEvent keeps that list private and offers no such field at runtime.
            button.onClick.persistentCalls.AddRange(calls);
        }

        public static PersistentCall Call(UnityEngine.Object target, string method)
        {
            return new PersistentCall { target = target, methodName = method };
        }

        public static PersistentCall Call(UnityEngine.Object target, string method, object argument)
        {
            return new PersistentCall { target = target, methodName = method, argument = argument, hasArgument = true };
        }

        public static TMP_InputField Input(GameObject parent, string name)
        {
            GameObject go = Node(parent, name);
            Image(go);
            TMP_InputField field = Add<TMP_InputField>(go);
            field.textComponent = Tmp(go, "Text");
            return field;
        }

        public static Animator Animator(GameObject go, params AnimationClip[] clips)
        {
            return Animator(go, new string[0], clips);
        }

        public static Animator Animator(GameObject go, string[] layers, params AnimationClip[] clips)
        {
            Animator animator = Add<Animator>(go);
            // Unity's RuntimeAnimatorController has no layers member and its animationClips are
            // read-only, so a controller built by hand like this works only on the stub.
            animator.runtimeAnimatorController = new RuntimeAnimatorController { name = go.name, layers = layers, animationClips = clips };
            return animator;
        }

        public static AnimationClip Clip(string name, string parameter, object value, float length, params AnimationEvent[] events)
        {
            // Unity's AnimationClip has a read-only length and no parameter or value members. Here
            // a clip simply carries its length and an animator parameter with its value.
            return new AnimationClip { name = name, parameter = parameter, value = value, length = length, events = events };
        }

        public static AnimationEvent Event(string function, object argument = null)
        {
            // Unity's AnimationEvent splits its argument into string, float, int and object
            // parameters; here it is a single object.
            return new AnimationEvent { functionName = function, argument = argument };
        }

        // a full-screen menu panel: hidden (alpha 0) until its animator's "isOpen" opens it
        public static Animator Panel(GameObject go)
        {
            Cover(go);
            return Fade(go);
        }

        // hidden (alpha 0) until its animator's "isOpen" opens it
        public static Animator Fade(GameObject go)
        {
            Add<CanvasGroup>(go).alpha = 0;
            AnimationClip open = Clip("Open", "isOpen", true, 0.25f);
            open.alpha = 1;
            AnimationClip closed = Clip("Closed", "isOpen", false, 0.25f);
            closed.alpha = 0;
            return Animator(go, open, closed);
        }

        public static AudioClip Sound(string name)
        {
            return AudioClip.Create(name, 1, 1, 44100, false);
        }

        public static T[] Array<T>(params T[] items)
        {
            return items;
        }
    }
}
