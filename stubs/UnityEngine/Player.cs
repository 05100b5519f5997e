// Stand-in only (no Unity counterpart): the player loop. It runs frames (Start, FixedUpdate, Update,
// coroutines and Invoke, LateUpdate, end of frame, deferred Destroy, scene loads), advances Time, calls
// the magic methods by reflection, and takes the typed commands that are the whole input device.
// Tests step it (Frame, RunFrames, RunFor, RunUntil); the example paces it in real time (Run).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>Game seconds one frame lasts.</summary>
        public static float FrameTime = 0.02f;
        /// <summary>The longest frame of the real-time loop in game seconds (Unity's Time.maximumDeltaTime).</summary>
        public static float MaximumDeltaTime = 1f / 3f;
        /// <summary>The host's scene list: scene name to the code that builds its roots.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>
        /// The host's prefab list: "scene/asset name" to what the prefab file holds (its scripts, the
        /// lists set on them, its buttons' listeners), put on each copy of that blank placeholder
        /// before the copy wakes.
        /// </summary>
        public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
        /// <summary>Where the screen dump and Debug output go.</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>Exceptions thrown by the game's code, as Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested { get; internal set; }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
        internal static Thread mainThread;
        static float waitUntil = -1f;

        internal static IEnumerable<GameObject> Roots() { return roots.ToArray(); }

        internal static void AddRoot(GameObject go)
        {
            if (!go.asset && go.transform.parent is null && !roots.Contains(go)) roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }

        /// <summary>Builds the scene's roots from the host's list (see SceneManager).</summary>
        internal static void BuildScene(string name)
        {
            foreach (GameObject root in roots.ToArray())
                if (!root.keepOnLoad) DestroyNow(root);
            if (!Scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not in the host's scene list");
            SceneManager.SetActive(name);
            build();
        }

        /// <summary>Makes an open scene root (see README) holding the given start components.</summary>
        public static GameObject Root(string name, params Type[] components)
        {
            GameObject go = GameObject.Placeholder(name, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>Destroys every object and clears all state, for a fresh start in tests.</summary>
        public static void Reset()
        {
            // Objects made while others are destroyed (a singleton reached from OnDisable) go too.
            while (roots.Count > 0) foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
            Errors.Clear();
            QuitRequested = false;
            SceneManager.Reset();
            Input.Reset();
            Time.Reset();
        }

        // ---- magic methods ----

        internal static MethodInfo Find(Type type, string name, bool oneArg)
        {
            if (methods.TryGetValue((type, name + (oneArg ? "/1" : "")), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == (oneArg ? 1 : 0) && !m.ContainsGenericParameters) { found = m; break; }
                if (found != null) break;
            }
            methods[(type, name + (oneArg ? "/1" : ""))] = found;
            return found;
        }

        /// <summary>Calls a magic method if the behaviour declares it; an IEnumerator result runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name, args.Length == 1);
            if (m is null) return;
            object result = Invoke(mb, m, args.Length == 1 ? args : null);
            if (result is IEnumerator e && !mb.destroyed) StartCoroutine(mb, e);
        }

        internal static bool CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Find(mb.GetType(), name, true) ?? Find(mb.GetType(), name, false);
            if (m is null) return false;
            object result = Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            if (result is IEnumerator e) StartCoroutine(mb, e);
            return true;
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogError(e.InnerException ?? e); return null; }
        }

        internal static void LogError(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }

        // ---- coroutines ----

        sealed class Routine
        {
            public MonoBehaviour owner;
            public Coroutine handle;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waitFor;
            public float resumeAt;
            public bool endOfFrame;
            public string methodName;
            /// <summary>The frame it started in: a yield null started there goes on the next frame, as in Unity.</summary>
            public int frame;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            Routine r = new Routine { owner = owner, handle = new Coroutine(), methodName = methodName, frame = Time.frameCount };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static void StopCoroutine(MonoBehaviour owner, object key)
        {
            foreach (Routine r in routines.ToArray())
                if (r.owner == owner && (ReferenceEquals(r.handle, key) || r.stack.Contains(key as IEnumerator) || (key is string s && r.methodName == s)))
                    End(r);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines.ToArray())
                if (ReferenceEquals(r.owner, owner)) End(r);
        }

        static void End(Routine r)
        {
            routines.Remove(r);
            r.handle.done = true;
        }

        static bool Waiting(Routine r, bool endOfFrame)
        {
            if (r.endOfFrame) return !endOfFrame;
            switch (r.waitFor)
            {
                case null: return false;
                case Coroutine c: return !c.done;
                case CustomYieldInstruction y: return y.keepWaiting;
                case AsyncOperation op: return !op.isDone;
                case WaitForSeconds _: return Time.time < r.resumeAt;
                default: return false;
            }
        }

        static void Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                if (r.owner.destroyed) { End(r); return; }
                IEnumerator top = r.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogError(e); End(r); return; }
                if (!moved) { r.stack.Pop(); continue; }
                object current = top.Current;
                r.waitFor = current;
                r.endOfFrame = current is WaitForEndOfFrame;
                if (current is IEnumerator nested) { r.stack.Push(nested); continue; }
                if (current is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
                return;
            }
            End(r);
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r) || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) continue;
                if (r.endOfFrame != endOfFrame || Waiting(r, endOfFrame)) continue;
                if (r.waitFor is null && r.frame == Time.frameCount) continue;
                r.waitFor = null;
                r.endOfFrame = false;
                Step(r);
            }
        }

        // ---- Invoke ----

        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public float time;
            public float repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, name = name, time = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (name is null || i.name == name));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return invokes.Exists(i => ReferenceEquals(i.owner, owner) && (name is null || i.name == name));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.time) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
                if (i.owner.isActiveAndEnabled || i.repeat <= 0f) Call(i.owner, i.name);
            }
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj, float delay) { destroyQueue.Add((obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.Deactivate();
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, false);
                if (go.transform.parent is not null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                go.transform.destroyed = true;
                go.destroyed = true;
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool disable)
        {
            if (c.destroyed || c is Transform) return;
            if (disable && c is Behaviour b && b.enabledCalled) b.DoDisable();
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) Call(mb, "OnDestroy");
                StopCoroutines(mb);
                CancelInvoke(mb, null);
                behaviours.Remove(mb);
            }
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        // ---- the frame ----

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Frame(FrameTime);
        }

        static void Frame(float deltaTime)
        {
            mainThread ??= Thread.CurrentThread;
            Time.Advance(deltaTime);
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
                if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
            Each(all, "FixedUpdate");
            Each(all, "Update");
            RunRoutines(false);
            RunInvokes();
            Each(all, "LateUpdate");
            RunRoutines(true);
            foreach ((Object obj, float time) d in destroyQueue.ToArray())
                if (Time.time >= d.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
            SceneManager.EndFrame();
        }

        static void Each(MonoBehaviour[] all, string name)
        {
            foreach (MonoBehaviour mb in all)
                if (mb.started && mb.isActiveAndEnabled) Call(mb, name);
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>Runs frames for the given game seconds.</summary>
        public static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end) Frame();
        }

        /// <summary>Runs frames until the condition holds; false if game time ran out first.</summary>
        public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 30f)
        {
            float end = Time.time + timeoutSeconds;
            while (!condition())
            {
                if (Time.time >= end) return false;
                Frame();
                Thread.Sleep(0);
            }
            return true;
        }

        /// <summary>
        /// The app goes to the background for some real seconds (the phone's home key): every
        /// behaviour gets OnApplicationPause(true), no frame runs, then OnApplicationPause(false).
        /// </summary>
        public static void Pause(float seconds)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.awoken && !mb.destroyed) Call(mb, "OnApplicationPause", true);
            Thread.Sleep((int)(seconds * 1000));
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.awoken && !mb.destroyed) Call(mb, "OnApplicationPause", false);
        }

        /// <summary>Runs in real time, taking one command a line from the input, until quit.</summary>
        public static void Run(TextReader input)
        {
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) commands.Enqueue(line);
                commands.Enqueue("quit");
            }) { IsBackground = true };
            reader.Start();
            // Game time follows the clock as Unity's does: a frame lasts the real time since the last
            // one, at most MaximumDeltaTime (a pause or a slow frame advances it by no more).
            DateTime last = DateTime.UtcNow;
            while (!QuitRequested)
            {
                DateTime start = DateTime.UtcNow;
                if (Time.time >= waitUntil && commands.TryDequeue(out string line)) Command(line);
                DateTime now = DateTime.UtcNow;
                Frame(Math.Min((float)(now - last).TotalSeconds, MaximumDeltaTime));
                last = now;
                double left = FrameTime * 1000 - (DateTime.UtcNow - start).TotalMilliseconds;
                if (left > 0) Thread.Sleep(TimeSpan.FromMilliseconds(left));
            }
        }

        /// <summary>One typed command: click PATH, type PATH TEXT (an input field's text or a slider's value), key NAME, tap X Y [X2 Y2] (a drag to X2 Y2), drag PATH PATH... (across UI objects), wait SECONDS, pause SECONDS, dump [PATH], quit.</summary>
        public static void Command(string line)
        {
            string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return;
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "click": Click(Target(arg)); break;
                case "type":
                    int space = arg.IndexOf(' ');
                    TypeText(Target(space < 0 ? arg : arg.Substring(0, space)), space < 0 ? "" : arg.Substring(space + 1));
                    break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
                case "tap":
                    float[] xy = Array.ConvertAll(arg.Split(' ', StringSplitOptions.RemoveEmptyEntries), v => float.Parse(v, CultureInfo.InvariantCulture));
                    Input.Tap(new Vector3(xy[0], xy[1], 0f), xy.Length >= 4 ? new Vector3(xy[2], xy[3], 0f) : null);
                    break;
                case "drag": Drag(Array.ConvertAll(arg.Split(' ', StringSplitOptions.RemoveEmptyEntries), Target)); break;
                case "wait": waitUntil = Time.time + float.Parse(arg, CultureInfo.InvariantCulture); break;
                case "pause": Pause(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "dump": Out.Write(Dump(arg.Length == 0 ? null : arg)); break;
                case "quit": QuitRequested = true; break;
                default: Out.WriteLine("unknown command: " + parts[0]); break;
            }
        }

        /// <summary>Finds an object by its path from a root, as the dump prints it.</summary>
        public static GameObject Target(string path)
        {
            string[] parts = path.Split('/', 2);
            foreach (GameObject root in roots)
                if (root.name == parts[0] && root.activeInHierarchy)
                {
                    Transform t = parts.Length == 1 ? root.transform : FindPath(root.transform, parts[1]);
                    if (t is not null) return t.gameObject;
                }
            Out.WriteLine("no object at " + path);
            return null;
        }

        /// <summary>A path under t; NAME#N is the Nth child of that name (from 1), where siblings share a name.</summary>
        static Transform FindPath(Transform t, string path)
        {
            foreach (string part in path.Split('/'))
            {
                int hash = part.LastIndexOf('#');
                if (hash < 0 || !int.TryParse(part.Substring(hash + 1), out int n)) t = t.FindExisting(part);
                else
                {
                    List<Transform> named = t.children.FindAll(c => c.name == part.Substring(0, hash) && !c.destroyed);
                    t = n >= 1 && n <= named.Count ? named[n - 1] : null;
                }
                if (t is null) return null;
            }
            return t;
        }

        /// <summary>Clicks an object as a pointer would: down, up, click on its handlers.</summary>
        public static void Click(GameObject go)
        {
            if (go is null || !go.activeInHierarchy) return;
            UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData(null) { position = Input.mousePosition, pointerPress = go };
            UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown((UnityEngine.EventSystems.PointerEventData)d));
            UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp((UnityEngine.EventSystems.PointerEventData)d));
            UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerClickHandler>(go, data, (h, d) => h.OnPointerClick((UnityEngine.EventSystems.PointerEventData)d));
            // A pressed mouse over a 3D object's collider sends OnMouseDown to its scripts.
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if (mb.isActiveAndEnabled) Call(mb, "OnMouseDown");
        }

        /// <summary>
        /// A drag across UI objects: the pointer enters and presses the first, leaves each for the
        /// next and is released over the last; as in Unity, the release goes to the pressed object
        /// (a click too if it ends there).
        /// </summary>
        public static void Drag(GameObject[] path)
        {
            if (path.Length == 0 || Array.Exists(path, go => go is null || !go.activeInHierarchy)) return;
            UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData(null) { position = Input.mousePosition, pointerPress = path[0] };
            UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerEnterHandler>(path[0], data, (h, d) => h.OnPointerEnter((UnityEngine.EventSystems.PointerEventData)d));
            UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerDownHandler>(path[0], data, (h, d) => h.OnPointerDown((UnityEngine.EventSystems.PointerEventData)d));
            for (int i = 1; i < path.Length; i++)
            {
                UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerExitHandler>(path[i - 1], data, (h, d) => h.OnPointerExit((UnityEngine.EventSystems.PointerEventData)d));
                UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerEnterHandler>(path[i], data, (h, d) => h.OnPointerEnter((UnityEngine.EventSystems.PointerEventData)d));
            }
            UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerUpHandler>(path[0], data, (h, d) => h.OnPointerUp((UnityEngine.EventSystems.PointerEventData)d));
            if (path[path.Length - 1] == path[0]) UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerClickHandler>(path[0], data, (h, d) => h.OnPointerClick((UnityEngine.EventSystems.PointerEventData)d));
        }

        public static void TypeText(GameObject go, string text)
        {
            // A slider takes the typed number as the value it is dragged to.
            if (go is not null && go.GetComponents<UnityEngine.UI.Slider>().Length > 0)
            {
                go.GetComponent<UnityEngine.UI.Slider>().value = float.Parse(text, CultureInfo.InvariantCulture);
                return;
            }
            UnityEngine.UI.InputField field = go?.GetComponent<UnityEngine.UI.InputField>();
            if (field is null) { Out.WriteLine("no input field"); return; }
            field.text = text;
            field.onEndEdit.Invoke(text);
        }

        /// <summary>The screen: the active hierarchy with texts, toggles and values.</summary>
        public static string Dump(string path = null)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("--- screen: scene '").Append(SceneManager.GetActiveScene().name).Append("', time ")
              .Append(Time.time.ToString("0.00", CultureInfo.InvariantCulture)).Append(" ---\n");
            if (path is null)
            {
                foreach (GameObject root in roots)
                    if (root.activeInHierarchy) Dump(root, 0, sb);
            }
            else if (Target(path) is GameObject go) Dump(go, 0, sb);
            return sb.ToString();
        }

        static void Dump(GameObject go, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.components)
                if (c is IDumpable d && (c is not Behaviour b || b.enabledField)) sb.Append(' ').Append(d.Describe());
            sb.Append('\n');
            // A child scaled to nothing is not drawn (a closed box, a hidden tip): it is not on the screen.
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelfField && child.localScale != Vector3.zero) Dump(child.gameObject, depth + 1, sb);
        }
    }

    /// <summary>Stand-in only: a component that shows itself in the screen dump.</summary>
    internal interface IDumpable
    {
        string Describe();
    }

    /// <summary>Stand-in only: fills the serialized fields of components on open placeholders.</summary>
    internal static class Placeholders
    {
        /// <summary>How many entries a serialized list on a placeholder holds: enough for the indexes the code uses.</summary>
        internal const int ListLength = 8;

        internal static void Fill(Component c)
        {
            int depth = 0;
            for (Transform t = c.transform; t is not null; t = t.parent) depth++;
            if (depth > 10) return;
            foreach (FieldInfo f in Object.Fields(c.GetType()))
            {
                // A field hidden from the inspector holds what the code sets at run time, not prefab content.
                if (!Object.IsSerialized(f) || f.IsDefined(typeof(HideInInspector))) continue;
                Type type = f.FieldType;
                if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
                {
                    // A prefab's list, set in the Inspector: ListLength blank entries named field + index.
                    if (f.GetValue(c) is null)
                    {
                        Array list = Array.CreateInstance(type.GetElementType(), ListLength);
                        for (int i = 0; i < ListLength; i++) list.SetValue(Make(type.GetElementType(), f.Name + i, c.gameObject), i);
                        f.SetValue(c, list);
                    }
                    continue;
                }
                if (!typeof(Object).IsAssignableFrom(type) || f.GetValue(c) is Object existing && existing) continue;
                // A field of a script type that an ancestor holds refers to the ancestor's, as a
                // prefab's reference back up its hierarchy does.
                Object value = Ancestor(c.transform.parent, type) ?? Make(type, f.Name, c.gameObject);
                if (value is not null) f.SetValue(c, value);
            }
        }

        static Component Ancestor(Transform t, Type type)
        {
            if (!typeof(MonoBehaviour).IsAssignableFrom(type) || type.Assembly == typeof(Object).Assembly) return null;
            for (; t is not null; t = t.parent)
                foreach (Component c in t.gameObject.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        internal static Object Make(Type type, string name, GameObject parent)
        {
            if (type.IsAbstract && type != typeof(Object)) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject child = parent is null ? GameObject.Placeholder(name, true) : parent.transform.Find(name).gameObject;
                return type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : child.GetComponent(type);
            }
            if (type == typeof(Object)) type = typeof(TextAsset);
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }
}
