/*
 * Component singleton base: GetInstance resolves lazily and caches the result, and Awake lets the
 * first instance claim the slot and destroys the GameObject of any later duplicate.
 */
using UnityEngine;

namespace LanbeLia
{
    /// <summary>
    /// 组件单例：取已有的，场景里找，找不到就新建一个
    /// </summary>
    public class HNSingletonMono<T> : MonoBehaviour where T : Component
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
                        // The fallback object is hidden from the hierarchy and not saved with the
                        // scene.
                        go.hideFlags = HideFlags.HideAndDontSave;
                        instance = go.AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance == null)
            {
                instance = this as T;
            }
            else if (instance != this)
            {
                // Destroys the whole GameObject, not just this component, so the duplicate's other
                // components go too.
                Destroy(gameObject);
            }
        }
    }
}
