// Stand-in only: a TCP server of the client's framing (Sockets.HNPackage: 20-byte head, Pack=1 body),
// one thread per connection. Subclasses answer the packages the client sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sockets;
using Tools;

namespace Server
{
    public abstract class TcpStandIn : IDisposable
    {
        readonly TcpListener listener;
        protected readonly List<Connection> connections = new List<Connection>();
        protected readonly object state = new object();

        protected TcpStandIn(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        void Accept()
        {
            try
            {
                while (true)
                {
                    Connection c = new Connection(listener.AcceptTcpClient());
                    lock (state) connections.Add(c);
                    new Thread(() => Serve(c)) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { }
        }

        void Serve(Connection c)
        {
            try
            {
                lock (state) OnConnected(c);
                while (true)
                {
                    HNPackage package = c.Read();
                    lock (state) OnPackage(c, package);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException) { }
            lock (state) { connections.Remove(c); OnClosed(c); }
            c.Close();
        }

        protected virtual void OnConnected(Connection c) { }

        protected virtual void OnClosed(Connection c) { }

        protected abstract void OnPackage(Connection c, HNPackage package);

        public void Dispose()
        {
            listener.Stop();
            lock (state) foreach (Connection c in connections.ToArray()) c.Close();
        }
    }

    /// <summary>One client connection: reads and writes whole packages.</summary>
    public class Connection
    {
        readonly TcpClient client;
        readonly NetworkStream stream;
        public long CheckCode = -1;
        public object User;

        public Connection(TcpClient client) { this.client = client; stream = client.GetStream(); }

        public HNPackage Read()
        {
            byte[] head = ReadAll(HNPackage.HeadSize);
            return HNPackage.Parse(head, ReadAll(HNPackage.ReadSize(head) - HNPackage.HeadSize));
        }

        byte[] ReadAll(int count)
        {
            byte[] buffer = new byte[count];
            for (int offset = 0; offset < count;)
            {
                int read = stream.Read(buffer, offset, count - offset);
                if (read <= 0) throw new IOException("closed");
                offset += read;
            }
            return buffer;
        }

        /// <summary>Sends a package whose body is a struct, an array of structs, raw bytes or nothing.</summary>
        public void Send(uint main, uint ass, uint handleCode, object body = null)
        {
            byte[] data = body switch
            {
                null => null,
                byte[] raw => raw,
                Array items => Concat(items),
                _ => HNNetToolKit.Instance.StructToBytes(body),
            };
            byte[] bytes = new HNPackage(main, ass, handleCode, 0, data).Getpackage();
            try { lock (stream) stream.Write(bytes, 0, bytes.Length); }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
        }

        public static byte[] Concat(Array items)
        {
            MemoryStream ms = new MemoryStream();
            foreach (object item in items) ms.Write(HNNetToolKit.Instance.StructToBytes(item));
            return ms.ToArray();
        }

        public void Close() { client.Close(); }
    }
}
