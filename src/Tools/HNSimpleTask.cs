/*
 * Runs a caller's coroutine on the persistent singleton object, inside a second coroutine that
 * waits for it to end and then calls onFinish if one was given.
 */
using System.Collections;

namespace Tools
{
	/// <summary>
	/// 在常驻对象上运行协程（调用者可以是非 MonoBehaviour 或随时会关闭的界面），结束后回调
	/// </summary>
	public class HNSimpleTask : HNBehaviourSingleton<HNSimpleTask>
	{
		public static void StartTask(IEnumerator task, CallBack onFinish = null)
		{
			Instance.StartCoroutine(Instance.Run(task, onFinish));
		}

		private IEnumerator Run(IEnumerator task, CallBack onFinish)
		{
			yield return StartCoroutine(task);
			if (onFinish != null)
			{
				onFinish();
			}
		}
	}
}
