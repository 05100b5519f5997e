/*
 * Reads whole files on thread-pool threads, while a static table keyed by path lets other threads
 * poll progress. StartRead registers the reader before queueing the work, so IsReading is already
 * true when it returns. Read fills data in chunks, unregisters the path, then invokes the callback
 * on the worker thread. On any exception, data is null and haveError is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Tools;

namespace AssetsManager
{
    /// <summary>
    /// 在线程中读取本地文件，读完后在该线程回调
    /// </summary>
    public class HNReadFile
    {
        private static Dictionary<string, HNReadFile> ReadingFiles = new Dictionary<string, HNReadFile>();

        public string path;
        public byte[] data;
        public bool haveError = false;
        private long length;
        private long readLength;

        private HNReadFile(string path)
        {
            this.path = path;
        }

        public static void StartRead(string path, CallBackArg<HNReadFile> callback)
        {
            HNReadFile read = new HNReadFile(path);
            lock (ReadingFiles)
            {
                ReadingFiles[path] = read;
            }
            ThreadPool.QueueUserWorkItem(state => read.Read(callback));
        }

        public static bool IsReading(string path)
        {
            lock (ReadingFiles)
            {
                return ReadingFiles.ContainsKey(path);
            }
        }

        public static float GetReadProcess(string path)
        {
            HNReadFile read;
            lock (ReadingFiles)
            {
                if (!ReadingFiles.TryGetValue(path, out read))
                {
                    return 0;
                }
            }
            // Progress is the fraction read: 128 KB of 512 KB gives 0.25. Unknown paths, finished
            // reads and empty files give 0.
            return read.length > 0 ? (float)read.readLength / read.length : 0;
        }

        private void Read(CallBackArg<HNReadFile> callback)
        {
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    length = stream.Length;
                    data = new byte[length];
                    int count;
                    // Each read asks for at most 64 KB or whatever remains, and the loop also
                    // stops if the stream returns 0 bytes early.
                    while (readLength < length && (count = stream.Read(data, (int)readLength, (int)Math.Min(64 * 1024, length - readLength))) > 0)
                    {
                        readLength += count;
                    }
                }
            }
            catch (Exception e)
            {
                haveError = true;
                data = null;
                HNLogger.ErrorInfo(string.Format("读取文件失败:{0},{1}", path, e.Message), "HNReadFile", "Read");
            }
            // Unregistering before the callback means IsReading(path) is already false inside it.
            lock (ReadingFiles)
            {
                ReadingFiles.Remove(path);
            }
            if (callback != null)
            {
                callback(this);
            }
        }
    }
}
