using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs work on worker threads and hands actions back to the main thread, where Update runs them.
/// </summary>
public class Loom : MonoBehaviour
{
	private static Loom current;
	private static readonly List<Action> actions = new List<Action>();
	private static readonly List<Thread> threads = new List<Thread>();
	private readonly List<Action> currentActions = new List<Action>();

	/// <summary>
	/// Makes the dispatcher object; call it once from the main thread.
	/// </summary>
	public static void Init()
	{
		if (current == null)
		{
			GameObject go = new GameObject("Loom");
			DontDestroyOnLoad(go);
			current = go.AddComponent<Loom>();
		}
	}

	public static void QueueOnMainThread(Action action)
	{
		lock (actions)
		{
			actions.Add(action);
		}
	}

	/// <summary>
	/// Runs the action on the main thread: at once when called there, else queued for the next
	/// Update; waitForExecution blocks the calling thread until it has run.
	/// </summary>
	public static void DispatchToMainThread(Action dispatchCall, bool waitForExecution = false, bool safeMode = true)
	{
		if (current != null && Thread.CurrentThread.ManagedThreadId == current.mainThreadId)
		{
			dispatchCall();
			return;
		}
		if (!waitForExecution)
		{
			QueueOnMainThread(dispatchCall);
			return;
		}
		ManualResetEvent done = new ManualResetEvent(false);
		QueueOnMainThread(() =>
		{
			try { dispatchCall(); }
			finally { done.Set(); }
		});
		done.WaitOne();
	}

	public static Thread StartSingleThread(ThreadStart targetMethod, System.Threading.ThreadPriority priority = System.Threading.ThreadPriority.Normal, bool autoStartThread = true)
	{
		Thread thread = new Thread(() =>
		{
			try { targetMethod(); }
			catch (ThreadInterruptedException) { }
			catch (Exception e) { HNLogger.LogException(e); }
			finally { lock (threads) threads.Remove(Thread.CurrentThread); }
		});
		thread.IsBackground = true;
		thread.Priority = priority;
		lock (threads)
		{
			threads.Add(thread);
		}
		if (autoStartThread)
		{
			thread.Start();
		}
		return thread;
	}

	/// <summary>
	/// Sleeps the calling (worker) thread.
	/// </summary>
	public static void WaitForSeconds(float seconds)
	{
		Thread.Sleep((int)(seconds * 1000));
	}

	public static void AbortRunningThreads()
	{
		lock (threads)
		{
			foreach (Thread thread in threads)
			{
				thread.Interrupt();
			}
			threads.Clear();
		}
	}

	private int mainThreadId;

	void Awake()
	{
		mainThreadId = Thread.CurrentThread.ManagedThreadId;
	}

	void Update()
	{
		lock (actions)
		{
			currentActions.Clear();
			currentActions.AddRange(actions);
			actions.Clear();
		}
		foreach (Action action in currentActions)
		{
			action();
		}
	}
}
