/*
 * Gives one lazily created T per closed type, so T needs a public parameterless constructor. The
 * second null check inside the lock stops a thread that waited there from building a second T.
 */
using UnityEngine;

namespace HundredBeef
{
    public class Singleton<T> where T : new()
    {
        private static T Instance;
        private static readonly object syslock = new object();
        public static T GetInstance
        {
            get
            {
                if (Instance == null)
                {
                    lock (syslock)
                    {
                        if (Instance == null)
                        {
                            Instance = new T();
                        }
                    }
                }
                return Instance;
            }
        }
    }
}
