/*
 * Wraps a Queue<T> so each count, enqueue and dequeue runs under a lock on that queue, letting
 * several threads share it.
 */
using System.Collections.Generic;

namespace Tools
{
	/// <summary>
	/// 线程安全的队列（网络线程放入，主线程取出）
	/// </summary>
	public class HNSafeQueue<T>
	{
		private readonly Queue<T> queue = new Queue<T>();

		public int Count
		{
			get { lock (queue) return queue.Count; }
		}

		public void Enqueue(T item)
		{
			lock (queue) queue.Enqueue(item);
		}

		public T Dequeue()
		{
			lock (queue) return queue.Dequeue();
		}
	}
}
