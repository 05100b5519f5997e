// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour: the component lookups, enabling,
// coroutines, Invoke and messages. The player loop (Player.cs) calls the magic methods by reflection.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject
        {
            get { return gameObjectField; }
            internal set { gameObjectField = value; }
        }

        public Transform transform => gameObjectField?.transform;

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public bool CompareTag(string value) { return gameObject.CompareTag(value); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool enabledCalled;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (gameObject is null || !gameObject.activeInHierarchy) return;
                if (value) DoEnable(); else DoDisable();
            }
        }

        public bool isActiveAndEnabled => !destroyed && enabledField && gameObject is not null && gameObject.activeInHierarchy;

        internal void DoEnable()
        {
            if (enabledCalled) return;
            if (this is MonoBehaviour mb && !mb.awoken) return;
            enabledCalled = true;
            OnEnableInternal();
            if (this is MonoBehaviour m) Player.Call(m, "OnEnable");
        }

        internal void DoDisable()
        {
            if (!enabledCalled) return;
            enabledCalled = false;
            if (this is MonoBehaviour m)
            {
                Player.Call(m, "OnDisable");
                if (!gameObject.activeInHierarchy || destroyed) Player.StopCoroutines(m);
            }
        }

        internal virtual void OnEnableInternal() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public bool useGUILayout { get; set; } = true;

        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            Player.Call(this, "Awake");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine is null) throw new NullReferenceException("routine is null");
            return Player.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            // A method name that is not found, or that does not return an IEnumerator, gives null
            // here with no error, unlike Unity, which logs an error that the coroutine could not
            // be started.
            object result = Player.Find(GetType(), methodName, value is not null) is { } m
                ? m.Invoke(this, value is null ? null : new[] { value }) : null;
            return result is IEnumerator e ? StartCoroutine(e) : null;
        }

        public void StopCoroutine(Coroutine routine) { Player.StopCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Player.StopCoroutine(this, routine); }
        public void StopCoroutine(string methodName) { Player.StopCoroutine(this, methodName); }
        public void StopAllCoroutines() { Player.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Player.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Player.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Player.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Player.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Player.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Player.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
