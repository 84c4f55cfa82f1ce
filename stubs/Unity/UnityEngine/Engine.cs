// Stand-in of the Unity engine's player loop (not a Unity API): the scene's root objects, scene loading
// through the scene stand-ins that the host registers, the life cycle of scripts found by name
// (Awake, OnEnable, Start, Update, LateUpdate, OnApplicationPause), coroutines, Invoke, SendMessage,
// Instantiate and Destroy. A script's exception is caught and logged, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly object NoArgument = new object();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static bool building;
        internal static bool buildingAssets;

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> toDestroy = new List<Object>();
        static string sceneToLoad;
        static int frame;

        /// <summary>Builds the objects of the scene with the given name (the host's scene stand-ins).</summary>
        public static Func<string, Action> SceneBuilder;

        /// <summary>What happened that the screen should tell: url, notification, clipboard, vibrate, sound, ad, analytics, purchase.</summary>
        public static readonly List<string> Events = new List<string>();

        /// <summary>Every error and exception logged since the last reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        public static TextWriter Log = Console.Error;

        public static string ActiveSceneName { get; private set; } = string.Empty;

        public static IEnumerable<GameObject> Roots
        {
            get { return new List<GameObject>(roots); }
        }

        /// <summary>Clears every object and all engine state (a fresh start, as for each test).</summary>
        public static void Reset()
        {
            foreach (GameObject go in new List<GameObject>(roots))
            {
                DestroyNow(go);
            }
            roots.Clear();
            coroutines.Clear();
            invocations.Clear();
            toDestroy.Clear();
            Events.Clear();
            Errors.Clear();
            sceneToLoad = null;
            ActiveSceneName = string.Empty;
            Time.time = 0;
            frame = 0;
            Input.acceleration = Vector3.zero;
        }

        /// <summary>Builds objects that are assets (prefabs): not in the scene, never awake, copied by Instantiate.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            buildingAssets = true;
            try
            {
                return build();
            }
            finally
            {
                buildingAssets = false;
            }
        }

        internal static void RequestScene(string name)
        {
            sceneToLoad = name;
        }

        public static void LoadSceneNow(string name)
        {
            sceneToLoad = null;
            Action build = SceneBuilder?.Invoke(name);
            if (build == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in new List<GameObject>(roots))
            {
                if (!go.keptOnLoad)
                {
                    DestroyNow(go);
                }
            }
            ActiveSceneName = name;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in roots.GetRange(0, roots.Count))
            {
                Wake(go);
            }
        }

        /// <summary>Runs one frame of the game.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            frame++;

            // FixedUpdate is never called and no physics runs in this loop, unlike Unity's player
            // loop.
            List<MonoBehaviour> scripts = ActiveScripts();
            foreach (MonoBehaviour mb in scripts)
            {
                if (!mb.started && IsRunning(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.started && IsRunning(mb))
                {
                    Call(mb, "Update");
                }
            }
            RunInvocations();
            ResumeCoroutines(false);
            foreach (GameObject go in AllObjects(true))
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.isDestroyed && go.activeInHierarchy)
                    {
                        c.EngineUpdate(deltaTime);
                    }
                }
            }
            foreach (MonoBehaviour mb in ActiveScripts())
            {
                if (mb.started && IsRunning(mb))
                {
                    Call(mb, "LateUpdate");
                }
            }
            ResumeCoroutines(true);
            foreach (Object obj in toDestroy.ToArray())
            {
                DestroyNow(obj);
            }
            toDestroy.Clear();
            if (sceneToLoad != null)
            {
                LoadSceneNow(sceneToLoad);
            }
        }

        /// <summary>The application is paused (true) or resumed (false): OnApplicationPause on every active script.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in ActiveScripts())
            {
                MethodInfo method = FindMethod(mb.GetType(), "OnApplicationPause", 1);
                if (method != null)
                {
                    Run(() => method.Invoke(mb, new object[] { paused }));
                }
            }
        }

        public static void Event(string text)
        {
            Events.Add(text);
        }

        // ---------------------------------------------------------------- objects

        /// <summary>Every object of the scene (or only the active ones), each root followed by its children in sibling order.</summary>
        public static IEnumerable<GameObject> AllObjects(bool activeOnly)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                Collect(root, activeOnly, result);
            }
            return result;
        }

        static void Collect(GameObject go, bool activeOnly, List<GameObject> result)
        {
            if (go.isDestroyed || (activeOnly && !go.active))
            {
                return;
            }
            result.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, activeOnly, result);
            }
        }

        static List<MonoBehaviour> ActiveScripts()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects(true))
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && !mb.isDestroyed)
                    {
                        result.Add(mb);
                    }
                }
            }
            return result;
        }

        static bool IsRunning(MonoBehaviour mb)
        {
            return !mb.isDestroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static GameObject Find(string name)
        {
            if (!name.Contains("/"))
            {
                foreach (GameObject go in AllObjects(true))
                {
                    if (go.name == name)
                    {
                        return go;
                    }
                }
                return null;
            }
            // a path from an active root: the rest of the path is looked up as Transform.Find does
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject root in roots)
            {
                if (!root.isDestroyed && root.active && root.name == parts[0])
                {
                    Transform found = root.transform.Find(parts[1]);
                    if (found != null)
                    {
                        return found.gameObject;
                    }
                }
            }
            return null;
        }

        internal static void Wake(GameObject go)
        {
            if (building || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                WakeComponent(c);
            }
            foreach (Transform child in new List<Transform>(go.transform.children))
            {
                Wake(child.gameObject);
            }
        }

        internal static void WakeComponent(Component c)
        {
            if (c.isDestroyed || c.enabledState)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (!mb.isDestroyed && mb.enabled && mb.gameObject.activeInHierarchy && !mb.enabledState)
                {
                    mb.enabledState = true;
                    Call(mb, "OnEnable");
                }
            }
            else
            {
                c.enabledState = true;
                c.EngineEnable();
            }
        }

        internal static void Sleep(GameObject go)
        {
            foreach (GameObject each in AllObjectsUnder(go))
            {
                foreach (Component c in each.components)
                {
                    // Components are marked disabled without calling OnDisable on any script,
                    // unlike Unity, which calls it when an object is deactivated.
                    c.enabledState = false;
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.owner.gameObject.activeInHierarchy)
                {
                    co.Stop();
                }
            }
        }

        static List<GameObject> AllObjectsUnder(GameObject go)
        {
            List<GameObject> result = new List<GameObject>();
            Collect(go, false, result);
            return result;
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original is GameObject || original is Component)
            {
                GameObject source = original as GameObject ?? ((Component)original).gameObject;
                Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                bool wasBuilding = building;
                building = true;
                GameObject copy;
                try
                {
                    copy = CopyTree(source, map);
                    foreach (KeyValuePair<Object, Object> pair in map)
                    {
                        if (pair.Key is Component from && !(from is Transform))
                        {
                            CopyFields(from, (Component)pair.Value, map);
                        }
                    }
                    if (parent != null)
                    {
                        copy.transform.SetParent(parent, false);
                    }
                }
                finally
                {
                    building = wasBuilding;
                }
                Wake(copy);
                return map[original];
            }
            return original.CloneAsset();
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name + (map.Count == 0 ? "(Clone)" : string.Empty));
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localEulerAngles = from.localEulerAngles;
            to.anchorMin = from.anchorMin;
            to.anchorMax = from.anchorMax;
            to.pivot = from.pivot;
            to.sizeDelta = from.sizeDelta;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.isDestroyed)
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType());
                    cc.Attach(copy);
                    copy.components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(to, false);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineType = t.Assembly == typeof(Engine).Assembly;
                    // A public readonly field of a script is copied here too, though Unity never
                    // serializes readonly fields and leaves them at the value the copy's
                    // constructor gives.
                    if (!f.IsNotSerialized && (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case Array array:
                    Array newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(CopyValue(item, map));
                    }
                    return newList;
                default:
                    Type type = value.GetType();
                    if (type.IsClass && type.IsSerializable && type.Assembly != typeof(object).Assembly && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object copy = Activator.CreateInstance(type);
                        CopyFields(value, copy, map);
                        return copy;
                    }
                    // A value of any other type, such as a Dictionary, is shared by reference
                    // between the original and the copy here, whereas Unity does not serialize
                    // such a field and leaves the copy with its own initial value.
                    return value;
            }
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null)
            {
                return;
            }
            if (immediate)
            {
                DestroyNow(obj);
            }
            else if (!toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in new List<Transform>(go.transform.children))
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components)
                {
                    c.isDestroyed = true;
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            // No OnDestroy is called on a destroyed script or on the scripts of a destroyed
            // object, unlike Unity.
            obj.isDestroyed = true;
            coroutines.RemoveAll(co => co.owner.isDestroyed);
        }

        // ---------------------------------------------------------------- calls by name

        internal static MethodInfo FindMethod(Type type, string name, int argumentCount)
        {
            MethodInfo fallback = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (count == argumentCount)
                    {
                        return m;
                    }
                    if (count == 0 && fallback == null)
                    {
                        fallback = m;
                    }
                }
            }
            return argumentCount == 1 ? fallback : null;
        }

        internal static object[] Arguments(MethodInfo method, object argument)
        {
            return method.GetParameters().Length == 0 || argument == NoArgument ? new object[0] : new[] { argument };
        }

        /// <summary>Runs a script's call as the engine does: an exception is logged and the game goes on.</summary>
        public static bool Run(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                return false;
            }
        }

        static void Call(MonoBehaviour mb, string methodName)
        {
            MethodInfo method = FindMethod(mb.GetType(), methodName, 0);
            if (method != null)
            {
                object result = null;
                Run(() => result = method.Invoke(mb, null));
                if (result is IEnumerator routine && methodName == "Start")
                {
                    StartCoroutine(mb, routine, null);
                }
            }
        }

        internal static void SendMessage(GameObject go, string methodName, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.isDestroyed)
                {
                    MethodInfo method = FindMethod(mb.GetType(), methodName, value == NoArgument ? 0 : 1);
                    if (method != null)
                    {
                        received = true;
                        Run(() => method.Invoke(mb, Arguments(method, value)));
                    }
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal static void Invoke(MonoBehaviour mb, string methodName, float time)
        {
            invocations.Add(new Invocation { owner = mb, methodName = methodName, at = Time.time + time });
        }

        static void RunInvocations()
        {
            foreach (Invocation inv in invocations.ToArray())
            {
                if (inv.owner.isDestroyed)
                {
                    invocations.Remove(inv);
                }
                else if (Time.time >= inv.at)
                {
                    invocations.Remove(inv);
                    MethodInfo method = FindMethod(inv.owner.GetType(), inv.methodName, 0);
                    if (method == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.methodName + " couldn't be called.");
                    }
                    else
                    {
                        Run(() => method.Invoke(inv.owner, null));
                    }
                }
            }
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string methodName;
            public float at;
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value)
        {
            MethodInfo method = FindMethod(mb.GetType(), methodName, value == NoArgument ? 0 : 1);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = null;
            if (!Run(() => routine = (IEnumerator)method.Invoke(mb, Arguments(method, value))))
            {
                return null;
            }
            return StartCoroutine(mb, routine, methodName);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = mb, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void RemoveCoroutine(Coroutine co)
        {
            coroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour mb, string methodName)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == mb && (methodName == null || co.methodName == methodName))
                {
                    co.Stop();
                }
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.isDestroyed)
                {
                    co.Stop();
                    continue;
                }
                if (co.startFrame == frame && !endOfFrame && !(co.waitFor is WaitForEndOfFrame))
                {
                    continue;
                }
                bool ready;
                switch (co.waitFor)
                {
                    case WaitForEndOfFrame _:
                        ready = endOfFrame;
                        break;
                    case WaitForSeconds wait:
                        ready = !endOfFrame && Time.time >= co.resumeAt;
                        break;
                    case Coroutine inner:
                        ready = !endOfFrame && inner.done;
                        break;
                    // Any other yielded value, WaitForFixedUpdate among them, resumes in the next
                    // frame's update pass as yield null does, unlike Unity, which resumes
                    // WaitForFixedUpdate after the next FixedUpdate.
                    default:
                        ready = !endOfFrame;
                        break;
                }
                if (ready)
                {
                    Advance(co);
                }
            }
        }

        static void Advance(Coroutine co)
        {
            co.startFrame = frame;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more = false;
                if (!Run(() => more = top.MoveNext()))
                {
                    co.Stop();
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.Stop();
                    }
                    co.waitFor = null;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = current;
                if (current is WaitForSeconds wait)
                {
                    co.resumeAt = Time.time + wait.seconds;
                }
                return;
            }
        }
    }
}
