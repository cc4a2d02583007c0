// Stand-in for the Unity engine's player loop: scenes, object lifecycle (Awake, OnEnable, Start,
// Update, OnDisable, OnDestroy, OnValidate, OnGUI, OnMouse*), Invoke, coroutines and deferred
// destruction. The host registers the scene builders and drives the frames; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class SceneEntry { public string name; public Action build; }

        class Invocation { public MonoBehaviour owner; public string method; public float time; }

        internal class CoroutineState
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waiting;
            public Coroutine handle;
        }

        static readonly Dictionary<int, SceneEntry> scenes = new Dictionary<int, SceneEntry>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
        static readonly Dictionary<MonoBehaviour, List<string>> guiDrawn = new Dictionary<MonoBehaviour, List<string>>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static int pendingScene = -1;
        static string pendingGuiPress;
        static GameObject mouseDownTarget;
        internal static bool building;
        internal static Scene activeScene;
        internal static int frameCount;

        /// <summary>How many scenes have loaded so far, so the host can show a new scene's first frame.</summary>
        public static int SceneLoads { get; private set; }

        /// <summary>Where the engine's log lines go; the host points it at its output.</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>The object that the next mouse press lands on, instead of a raycast.</summary>
        public static GameObject PointedObject;

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new SceneEntry { name = name, build = build };
        }

        /// <summary>Destroys every object and forgets the scenes, the time and the input.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            objects.Clear();
            scenes.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            coroutines.Clear();
            guiDrawn.Clear();
            pendingScene = -1;
            pendingGuiPress = null;
            mouseDownTarget = null;
            PointedObject = null;
            frameCount = 0;
            SceneLoads = 0;
            Input.Reset();
            SceneManager.ClearHandlers();
            Application.ClearHandlers();
        }

        /// <summary>Active scene objects (not prefabs, not destroyed), in creation order.</summary>
        internal static IEnumerable<GameObject> ActiveObjects => objects.Where(o => !o.isAsset && !o.destroyed && o.activeInHierarchy);

        /// <summary>Scene objects (not prefabs), in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => !o.isAsset && !o.destroyed).ToList();

        /// <summary>Marks a builder's object tree as a prefab asset: not in the scene, never awoken.</summary>
        public static GameObject Asset(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform child in go.transform)
            {
                Asset(child.gameObject);
            }
            return go;
        }

        /// <summary>Runs a call from outside the frame (a click) and logs its exception as the engine does.</summary>
        public static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static void PressGui(string caption)
        {
            pendingGuiPress = caption;
        }

        public static IReadOnlyList<string> GuiContent(MonoBehaviour owner)
        {
            return guiDrawn.TryGetValue(owner, out List<string> items) ? items : new List<string>();
        }

        internal static void RequestLoad(int buildIndex)
        {
            pendingScene = buildIndex;
        }

        public static void LoadScene(int buildIndex)
        {
            if (!scenes.TryGetValue(buildIndex, out SceneEntry entry))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToList())
            {
                DestroyNow(go);
            }
            mouseDownTarget = null;
            activeScene = new Scene(entry.name, buildIndex);
            SceneLoads++;
            building = true;
            try
            {
                entry.build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || go.isAsset || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.awoken && !b.destroyed)
                    {
                        // OnValidate runs here on every scene load for each behaviour not yet
                        // awoken; Unity calls it only in the editor, never in a player build.
                        Call(b, "OnValidate");
                    }
                    b.Activate();
                }
            }
            SceneManager.RaiseSceneLoaded(activeScene);
        }

        /// <summary>One frame: mouse events, Start, Update, Invoke, coroutines, OnGUI, destroys, scene load.</summary>
        public static void Frame()
        {
            frameCount++;
            SendMouseEvents();

            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour b in live)
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // Frame sends no FixedUpdate or LateUpdate, both of which Unity also calls each frame.
            foreach (MonoBehaviour b in live)
            {
                if (b.live && b.started)
                {
                    Call(b, "Update");
                }
            }

            foreach (Invocation inv in invokes.Where(i => i.time <= Time.time + 0.0001f).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed)
                {
                    // A method name that isn't found is skipped silently here; Unity's Invoke logs
                    // an error for it.
                    Call(inv.owner, inv.method);
                }
            }

            foreach (CoroutineState state in coroutines.ToList())
            {
                if (state.owner.destroyed || !state.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(state);
                    continue;
                }
                // Only an unfinished AsyncOperation or Coroutine holds a coroutine back; any other
                // yielded value that is not an IEnumerator lets it resume next frame, whatever
                // wait Unity would give it.
                if (state.waiting is AsyncOperation op && !op.isDone)
                {
                    continue;
                }
                if (state.waiting is Coroutine c && !c.done)
                {
                    continue;
                }
                if (!Step(state))
                {
                    coroutines.Remove(state);
                }
            }

            // A pressed button is handled in an event pass of its own, then the repaint pass draws.
            for (int pass = pendingGuiPress == null ? 1 : 0; pass < 2; pass++)
            {
                guiDrawn.Clear();
                foreach (MonoBehaviour b in LiveBehaviours())
                {
                    if (b.live && Method(b.GetType(), "OnGUI") != null)
                    {
                        guiOwner = b;
                        Call(b, "OnGUI");
                    }
                }
                guiOwner = null;
                pendingGuiPress = null;
            }

            foreach (Object o in pendingDestroy.ToList())
            {
                DestroyNow(o);
            }
            pendingDestroy.Clear();

            Input.EndFrame();

            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        static MonoBehaviour guiOwner;

        internal static void GuiRecord(string item)
        {
            if (guiOwner is null)
            {
                return;
            }
            if (!guiDrawn.TryGetValue(guiOwner, out List<string> items))
            {
                guiDrawn[guiOwner] = items = new List<string>();
            }
            items.Add(item);
        }

        internal static bool ConsumeGuiPress(string caption)
        {
            if (pendingGuiPress == caption)
            {
                pendingGuiPress = null;
                return true;
            }
            return false;
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            return ActiveObjects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static T FindFirst<T>(Func<T, bool> match) where T : Component
        {
            foreach (GameObject go in ActiveObjects)
            {
                foreach (Component c in go.components)
                {
                    if (c is T t && match(t))
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only OnMouseDown, OnMouseDrag and OnMouseUp for mouse button 0 are sent; Unity also
        /// sends OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton.
        /// </summary>
        static void SendMouseEvents()
        {
            if (Input.GetMouseButtonDown(0))
            {
                GameObject target = PointedObject;
                PointedObject = null;
                if (target is null && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
                {
                    target = hit.transform.gameObject;
                }
                mouseDownTarget = target;
                Send(target, "OnMouseDown");
            }
            else if (Input.GetMouseButtonUp(0))
            {
                GameObject target = mouseDownTarget;
                mouseDownTarget = null;
                Send(target, "OnMouseUp");
            }
            else if (Input.GetMouseButton(0))
            {
                Send(mouseDownTarget, "OnMouseDrag");
            }
        }

        static void Send(GameObject target, string method)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.live)
                {
                    Call(b, method);
                }
            }
        }

        internal static Component Create(Type type)
        {
            Component c = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? (Component)Activator.CreateInstance(type, true)
                : (Component)RuntimeHelpers.GetUninitializedObject(type);
            if (c is MonoBehaviour)
            {
                // As the engine's serializer does: public strings, lists and arrays are never null.
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (f.IsInitOnly || f.GetValue(c) != null || f.DeclaringType.Assembly == typeof(Engine).Assembly)
                    {
                        continue;
                    }
                    // Only public strings, arrays and lists of a MonoBehaviour are filled; Unity's
                    // serializer also fills private [SerializeField] fields and creates instances
                    // for serializable class fields.
                    if (f.FieldType == typeof(string))
                    {
                        f.SetValue(c, "");
                    }
                    else if (f.FieldType.IsArray)
                    {
                        f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    }
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    }
                }
            }
            return c;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        /// <summary>Calls OnEnable/OnDisable (and Awake the first time) where activeInHierarchy changed.</summary>
        internal static void SyncActive(GameObject root)
        {
            if (building || root.isAsset || root.destroyed)
            {
                return;
            }
            bool active = root.activeInHierarchy;
            foreach (MonoBehaviour b in root.components.OfType<MonoBehaviour>().ToList())
            {
                if (active && root.activeInHierarchy)
                {
                    b.Activate();
                }
                else
                {
                    b.Deactivate();
                }
            }
            foreach (Transform child in root.transform)
            {
                SyncActive(child.gameObject);
            }
        }

        internal static void DestroyLater(Object o)
        {
            if (!(o is null) && !pendingDestroy.Contains(o))
            {
                pendingDestroy.Add(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                    {
                        b.Deactivate();
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToList())
                    {
                        if (c is MonoBehaviour b && b.awoken)
                        {
                            Call(b, "OnDestroy");
                        }
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.Detach();
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b)
                {
                    b.Deactivate();
                    if (b.awoken)
                    {
                        Call(b, "OnDestroy");
                    }
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                // Anything else, a Transform included, is just flagged as destroyed; Unity refuses
                // to destroy a Transform and logs an error.
                o.destroyed = true;
            }
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, tree);
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m))
            {
                return m;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    break;
                }
            }
            methodCache[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message method by name, private ones too, logging what it throws.</summary>
        internal static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                // A message that returns IEnumerator, such as a coroutine Start, is only invoked
                // here, so its body never runs; Unity starts it as a coroutine.
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            CoroutineState state = new CoroutineState { owner = owner, handle = new Coroutine() };
            state.stack.Push(routine);
            if (Step(state))
            {
                coroutines.Add(state);
            }
            return state.handle;
        }

        /// <summary>Runs a coroutine to its next yield; false once it has finished.</summary>
        static bool Step(CoroutineState state)
        {
            while (state.stack.Count > 0)
            {
                IEnumerator top = state.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    state.stack.Clear();
                    break;
                }
                if (!moved)
                {
                    state.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    state.stack.Push(nested);
                    continue;
                }
                state.waiting = top.Current;
                return true;
            }
            state.handle.done = true;
            return false;
        }

        /// <summary>Copies a GameObject tree with its components' field values, as Instantiate does.</summary>
        internal static GameObject Clone(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = CloneTree(original, null, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component src && !(src is Transform))
                {
                    CopyFields(src, (Component)pair.Value, map);
                }
            }
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = original.tag;
            copy.activeSelfField = original.activeSelfField;
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.Attach(parent);
            }
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            if (original.transform is RectTransform rt)
            {
                ((RectTransform)copy.transform).sizeDelta = rt.sizeDelta;
            }
            foreach (Component c in original.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = Create(c.GetType());
                cc.Init(copy);
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Every field is copied, private non-serialized ones too; Unity's Instantiate
                // copies serialized data only, leaving other fields at their defaults.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
            if (src is Behaviour sb && dst is Behaviour db)
            {
                db.SetEnabledSilently(sb.enabled);
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                // Each Material reference gets its own copy here; Unity's Instantiate leaves the
                // clone pointing at the same material.
                case Material m:
                    return new Material(m);
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                // An event comes back with no listeners; Unity copies the persistent listeners set
                // in the inspector, though not those added by code.
                case Events.UnityEventBase e:
                    return Activator.CreateInstance(e.GetType());
                case Array a:
                    Array arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++)
                    {
                        arr.SetValue(CopyValue(arr.GetValue(i), map), i);
                    }
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    IList copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        copy.Add(CopyValue(item, map));
                    }
                    return copy;
                default:
                    return value;
            }
        }
    }

    public sealed class Coroutine
    {
        internal bool done;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
