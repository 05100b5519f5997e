using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Common;
using Tools;
using UnityEngine;

namespace Sockets
{
	/// <summary>
	/// A TCP connection read on a worker thread; received packages and connection changes are
	/// handled on the main thread, in OnUpdate.
	/// </summary>
	public class HNSocketTemplate : IUpdateable
	{
		private const int ConnectTimeout = 5000;

		private readonly HNSocketType type;
		private string address;
		private int port;
		private long checkCode;
		private bool checkCodeSet = false;

		private readonly Dictionary<ulong, PrecessPackage> processes = new Dictionary<ulong, PrecessPackage>();
		private readonly Dictionary<uint, PrecessPackage> mainProcesses = new Dictionary<uint, PrecessPackage>();
		private readonly ConcurrentQueue<object> received = new ConcurrentQueue<object>();
		private bool hasHeatBeat = false;
		private uint heatBeatMain;
		private uint heatBeatAss;

		private TcpClient client;
		private NetworkStream stream;
		private readonly object sendLock = new object();
		private volatile bool connected = false;
		private volatile bool connecting = false;

		public HNSocketTemplate(HNSocketType name)
		{
			this.type = name;
			Init();
		}

		protected virtual void Init()
		{
		}

		#region 属性
		public HNSocketType Type
		{
			get { return type; }
		}

		public string SeverAddress
		{
			get { return address; }
		}

		public int SeverPort
		{
			get { return port; }
		}

		/// <summary>
		/// Sent in the reserve field of every package; set from the server's handshake.
		/// </summary>
		public long CheckCode
		{
			get { return checkCode; }
			set { checkCode = value; checkCodeSet = true; }
		}

		public int Priority { get; set; }

		public bool IsEnable
		{
			get { return true; }
		}

		public bool isConnected
		{
			get { return connected; }
		}

		public bool isConnecting
		{
			get { return connecting; }
		}

		/// <summary>
		/// Connected and the handshake's check code received.
		/// </summary>
		public bool ConnectState
		{
			get { return connected && checkCodeSet; }
		}

		/// <summary>
		/// A server address is set.
		/// </summary>
		public bool Ready
		{
			get { return !string.IsNullOrEmpty(address); }
		}
		#endregion

		#region 处理函数
		private static ulong Key(uint mainID, uint assID)
		{
			return ((ulong)mainID << 32) | assID;
		}

		/// <summary>
		/// The heartbeat the server sends; it is answered with the same ids.
		/// </summary>
		protected void RegisterHeatBeat(uint mainID, uint assID)
		{
			hasHeatBeat = true;
			heatBeatMain = mainID;
			heatBeatAss = assID;
		}

		/// <summary>
		/// Sets the handler of main+ass, replacing an earlier one.
		/// </summary>
		public void AddProcess(uint mainID, uint assID, PrecessPackage process)
		{
			processes[Key(mainID, assID)] = process;
		}

		/// <summary>
		/// Sets the handler of every ass id of main that has no handler of its own.
		/// </summary>
		public void AddProcess(uint mainID, PrecessPackage process)
		{
			mainProcesses[mainID] = process;
		}

		public void RemoveProcess(uint mainID, uint assID)
		{
			processes.Remove(Key(mainID, assID));
		}

		public void RemoveProcess(uint mainID)
		{
			mainProcesses.Remove(mainID);
		}
		#endregion

		#region 连接
		public void SetSeverAddress(string address, int port)
		{
			this.address = address;
			this.port = port;
		}

		/// <summary>
		/// Connects on a worker thread; ConnectedSeverState tells the result on the main thread.
		/// </summary>
		public void ConnectSever()
		{
			if (connected || connecting || !Ready)
			{
				return;
			}
			HNBehaviourSingleton<HNSocketUpdater>.Instance.Add(this);
			connecting = true;
			checkCodeSet = false;
			string host = address;
			int hostPort = port;
			Thread thread = new Thread(() => Run(host, hostPort));
			thread.IsBackground = true;
			thread.Start();
		}

		private void Run(string host, int hostPort)
		{
			TcpClient tcp = new TcpClient();
			NetworkStream net;
			try
			{
				if (!tcp.ConnectAsync(host, hostPort).Wait(ConnectTimeout))
				{
					throw new TimeoutException("connect timeout");
				}
				net = tcp.GetStream();
			}
			catch (Exception e)
			{
				HNLogger.Log(string.Format("connect {0}:{1} failed:{2}", host, hostPort, e.Message), "HNSocketTemplate", "ConnectSever");
				tcp.Close();
				connecting = false;
				received.Enqueue(false);
				return;
			}
			client = tcp;
			stream = net;
			connected = true;
			connecting = false;
			received.Enqueue(true);
			try
			{
				byte[] head = new byte[HNPackage.HeadSize];
				while (true)
				{
					ReadAll(net, head);
					byte[] body = new byte[HNPackage.ReadSize(head) - HNPackage.HeadSize];
					ReadAll(net, body);
					received.Enqueue(HNPackage.Parse(head, body));
				}
			}
			catch (Exception e)
			{
				if (client == tcp)
				{
					HNLogger.Log(string.Format("{0} disconnected:{1}", type, e.Message), "HNSocketTemplate", "Run");
				}
			}
			tcp.Close();
			if (client == tcp)
			{
				client = null;
				stream = null;
				connected = false;
				received.Enqueue(false);
			}
		}

		private static void ReadAll(NetworkStream net, byte[] buffer)
		{
			int offset = 0;
			while (offset < buffer.Length)
			{
				int read = net.Read(buffer, offset, buffer.Length - offset);
				if (read <= 0)
				{
					throw new EndOfStreamException("closed by server");
				}
				offset += read;
			}
		}

		/// <summary>
		/// Connection state changes, on the main thread: true once connected, false on a failed
		/// connect or a lost connection.
		/// </summary>
		protected virtual void ConnectedSeverState(bool State)
		{
		}

		public void Close()
		{
			TcpClient tcp = client;
			client = null;
			stream = null;
			connected = false;
			checkCodeSet = false;
			if (tcp != null)
			{
				tcp.Close();
			}
		}
		#endregion

		#region 发送
		public void SendData(uint mainID, uint assID)
		{
			SendData(mainID, assID, 0u, null, null);
		}

		public void SendData(uint mainID, uint assID, object body)
		{
			SendData(mainID, assID, 0u, body, null);
		}

		public void SendData(uint mainID, uint assID, PrecessPackage callback)
		{
			SendData(mainID, assID, 0u, null, callback);
		}

		public void SendData(uint mainID, uint assID, object body, PrecessPackage callback)
		{
			SendData(mainID, assID, 0u, body, callback);
		}

		/// <summary>
		/// Sends a package; a callback becomes the handler of the reply, which comes on the same
		/// main+ass.
		/// </summary>
		public void SendData(uint mainID, uint assID, uint handleCode, object body, PrecessPackage callback)
		{
			if (callback != null)
			{
				AddProcess(mainID, assID, callback);
			}
			byte[] data = body == null ? null : HNNetToolKit.Instance.StructToBytes(body);
			HNPackage package = new HNPackage(mainID, assID, handleCode, (uint)checkCode, data);
			NetworkStream net = stream;
			if (net == null)
			{
				HNLogger.WarningInfo(string.Format("{0} not connected, drop {1}/{2}", type, mainID, assID), "HNSocketTemplate", "SendData");
				return;
			}
			try
			{
				byte[] bytes = package.Getpackage();
				lock (sendLock)
				{
					net.Write(bytes, 0, bytes.Length);
				}
			}
			catch (Exception e)
			{
				HNLogger.Log(string.Format("{0} send failed:{1}", type, e.Message), "HNSocketTemplate", "SendData");
			}
		}
		#endregion

		/// <summary>
		/// Main thread: connection changes and received packages, in arrival order.
		/// </summary>
		public void OnUpdate()
		{
			object item;
			while (received.TryDequeue(out item))
			{
				if (item is bool)
				{
					ConnectedSeverState((bool)item);
					continue;
				}
				HNPackage package = (HNPackage)item;
				if (hasHeatBeat && package.MainID == heatBeatMain && package.AssID == heatBeatAss)
				{
					SendData(heatBeatMain, heatBeatAss);
					continue;
				}
				PrecessPackage process;
				if (!processes.TryGetValue(Key(package.MainID, package.AssID), out process) && !mainProcesses.TryGetValue(package.MainID, out process))
				{
					HNLogger.Log(string.Format("{0} no process for {1}/{2}", type, package.MainID, package.AssID), "HNSocketTemplate", "OnUpdate");
					continue;
				}
				process(package);
			}
		}

		public virtual void DestroySelf()
		{
			Close();
			processes.Clear();
			mainProcesses.Clear();
			if (HNBehaviourSingleton<HNSocketUpdater>.Instance != null)
			{
				HNBehaviourSingleton<HNSocketUpdater>.Instance.Remove(this);
			}
		}
	}

	/// <summary>
	/// Calls OnUpdate of the open sockets each frame, by Priority.
	/// </summary>
	public class HNSocketUpdater : HNBehaviourSingleton<HNSocketUpdater>
	{
		private readonly List<IUpdateable> updateables = new List<IUpdateable>();

		public void Add(IUpdateable item)
		{
			if (!updateables.Contains(item))
			{
				updateables.Add(item);
				updateables.Sort((a, b) => a.Priority.CompareTo(b.Priority));
			}
		}

		public void Remove(IUpdateable item)
		{
			updateables.Remove(item);
		}

		void Update()
		{
			foreach (IUpdateable item in updateables.ToArray())
			{
				if (item.IsEnable)
				{
					item.OnUpdate();
				}
			}
		}
	}
}
