/*
 * Gives one component of type T. GetInstance reuses one already in the scene or else creates a
 * hidden, unsaved GameObject carrying a new T. Awake keeps the first instance it sees and destroys
 * the GameObject of any later copy.
 */
using UnityEngine;

namespace HundredBeef
{
    public class SingletonMono<T> : MonoBehaviour where T : Component
    {
        private static T instance;
        public static T GetInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        GameObject go = new GameObject();
                        go.name = typeof(T).Name;
                        go.hideFlags = HideFlags.HideAndDontSave;
                        instance = go.AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Subclasses that override Awake must call base.Awake to keep this duplicate check.
        /// </summary>
        public virtual void Awake()
        {
            if (instance == null)
            {
                instance = this as T;
            }
            else if (instance != this)
            {
                // Destroys the whole GameObject, including any other components on it.
                Destroy(gameObject);
            }
        }
    }
}
