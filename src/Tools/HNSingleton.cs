using System;
using UnityEngine;

namespace Tools
{
	/// <summary>
	/// Plain singleton: T is built through its own (possibly private) constructor on first use.
	/// </summary>
	public class HNSingleton<T> where T : class
	{
		private static T instance;
		private static readonly object locker = new object();

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					lock (locker)
					{
						if (instance == null)
						{
							instance = (T)Activator.CreateInstance(typeof(T), true);
						}
					}
				}
				return instance;
			}
		}

		public static T GetInstance
		{
			get { return Instance; }
		}

		/// <summary>
		/// Drops the instance, so the next Instance is a new object.
		/// </summary>
		public virtual void DestroySelf()
		{
			if (instance == this)
			{
				instance = null;
			}
		}
	}

	/// <summary>
	/// MonoBehaviour singleton on a DontDestroyOnLoad GameObject; null once the game is quitting.
	/// </summary>
	public class HNBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;
		private static bool isQuitting = false;

		public static T Instance
		{
			get
			{
				if (isQuitting)
				{
					return null;
				}
				if (instance == null)
				{
					instance = FindObjectOfType<T>();
					if (instance == null)
					{
						GameObject go = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(go);
						instance = go.AddComponent<T>();
					}
				}
				return instance;
			}
		}

		protected virtual void OnApplicationQuit()
		{
			isQuitting = true;
		}
	}
}
