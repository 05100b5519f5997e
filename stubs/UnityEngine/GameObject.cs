// Stands in for UnityEngine.GameObject: components, activation with Unity's Awake/OnEnable/OnDisable
// order, Find, tags and layers. An "open" GameObject is prefab content the engine has no art for:
// GetComponent adds a missing component and Transform.Find makes a missing child (see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool keepOnLoad;
        internal bool open;
        internal bool asset;
        Transform transformField;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { Player.AddRoot(this); }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            Player.AddRoot(this);
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool rect)
        {
            base.name = name;
            transformField = rect ? new RectTransform() : new Transform();
            transformField.gameObject = this;
            components.Add(transformField);
        }

        /// <summary>A blank, open placeholder for prefab content (see README).</summary>
        internal static GameObject Placeholder(string name, bool asAsset)
        {
            GameObject go = new GameObject(name, true) { open = true, asset = asAsset };
            if (!asAsset) Player.AddRoot(go);
            return go;
        }

        public Transform transform => transformField;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();

        public bool activeSelf
        {
            get { return activeSelfField; }
            internal set { activeSelfField = value; }
        }

        public bool activeInHierarchy => !destroyed && !asset && activeSelfField && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            // As in Unity, OnDisable sees the object inactive and its coroutines end.
            if (!value && was) Deactivate();
            if (value && activeInHierarchy) Activate();
        }

        internal void ReplaceTransform(RectTransform rect)
        {
            int i = components.IndexOf(transformField);
            rect.gameObject = this;
            rect.CopyFrom(transformField);
            Transform old = transformField;
            transformField = rect;
            components[i] = rect;
            Transform parent = old.parent;
            if (parent is not null) parent.children[parent.children.IndexOf(old)] = rect;
            rect.parentField = parent;
            foreach (Transform child in old.children) { child.parentField = rect; rect.children.Add(child); }
            old.children.Clear();
            old.destroyed = true;
        }

        /// <summary>Runs Awake and OnEnable down a hierarchy that has just become active.</summary>
        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) mb.Wake();
            foreach (Component c in components.ToArray())
                if (c is Behaviour b && !c.destroyed && b.enabledField) b.DoEnable();
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelfField) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelfField) child.gameObject.Deactivate();
            foreach (Component c in components.ToArray())
                if (c is Behaviour b && b.enabledField && !c.destroyed) b.DoDisable();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform))
            {
                if (transform is not RectTransform) ReplaceTransform(new RectTransform());
                return transform;
            }
            if (type.IsAbstract) return null;
            if (typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(type) && transform is not RectTransform)
                ReplaceTransform(new RectTransform());
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (open) Placeholders.Fill(c);
            if (c is MonoBehaviour mb) Player.Register(mb);
            if (activeInHierarchy)
            {
                if (c is MonoBehaviour m) m.Wake();
                // An Awake that deactivates its object leaves OnEnable for the next activation, as in Unity.
                if (c is Behaviour b && b.enabledField && !c.destroyed && activeInHierarchy) b.DoEnable();
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            // On an open object, a missing concrete component is created and returned here,
            // whereas Unity's GetComponent never adds one and returns null when none is found.
            if (open && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (c.GetType().Name == type && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeSelfField) return;
            foreach (Component c in go.components)
                if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, list);
        }

        /// <summary>
        /// Activity is not checked here, so a component on an inactive object or parent can be
        /// returned, whereas Unity's GetComponentInParent without includeInactive searches only
        /// active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
                foreach (Component c in t.gameObject.components)
                    if (c is T found && !c.destroyed) return found;
            return default;
        }

        public bool CompareTag(string value) { return tag == value; }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed)
                    received |= Player.CallMessage(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// The options argument is ignored here, and no error is logged when nothing receives the
        /// message, whereas Unity logs one under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>(false))
                Player.CallMessage(mb, methodName, value);
        }

        /// <summary>Finds an active object by name or by a path from a root ("Canvas/Panel").</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Player.Roots())
            {
                if (!root.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    string path = name.TrimStart('/');
                    int slash = path.IndexOf('/');
                    if (root.name != path.Substring(0, slash)) continue;
                    Transform found = root.transform.FindExisting(path.Substring(slash + 1));
                    if (found is not null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                else
                {
                    GameObject found = FindByName(root, name);
                    if (found is not null) return found;
                }
            }
            return null;
        }

        static GameObject FindByName(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.transform.children)
            {
                GameObject found = FindByName(child.gameObject, name);
                if (found is not null) return found;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// Any string is accepted here, and a tag that matches nothing gives an empty array,
        /// whereas Unity throws when the tag is not defined in the tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in Player.Roots())
                foreach (Transform t in root.GetComponentsInChildren<Transform>())
                    if (t.gameObject.tag == tag) list.Add(t.gameObject);
            return list.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
