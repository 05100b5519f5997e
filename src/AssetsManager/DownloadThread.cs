/*
 * Downloads one URL to a file on a background thread that the constructor starts, resuming from
 * the bytes already on disk. DownTask first asks the server for the size and compares it with the
 * local file, then requests the remaining range and appends it. Run repeats DownTask after errors
 * whose code CheckComplete treats as worth a retry. When Run ends, OnComplete calls the callback
 * on this worker thread and clears the object, so Unity work has to be moved to the main thread by
 * the callback. Other threads read progress, complete and hasError while the download runs;
 * StopTask or DestroySelf clears ThreadFlag to end the transfer.
 */
using System;
using HNPlat;
using System.Collections.Generic;
using HNPlugin;
using System.Threading;
using System.Net;
using Tools;
using System.IO;
using System.Net.Cache;
using AssetsManager;

namespace AssetsManager
{
    public class DownloadThread
    {
        /// <summary>
        /// Holds the exception from the last failed attempt; a retry does not reset it.
        /// </summary>
        public System.Exception threadException = null;//异常对象    
        /// <summary>
        /// Counts retries after the first attempt. With one second between them, a failure that
        /// keeps repeating holds the thread for more than 500 seconds.
        /// </summary>
        private const int TryDownCount = 500;   //最大尝试次数、
        private string _filePath;		//下载文件的存储路径	
        private string _url;				//下载文件的下载地址
        private bool _complete;			//是否已经下载完毕
        private float _progress;			//下载进度
        private bool _hasStarted;		//正在启动下载
        private bool _hasError;			//是否产生了错误，如果此值不为0，则代表此下载线程有问题。
        private CallBackArg<DownloadThread> callback;	// 回调句柄
        public string AssetBundleName; //
        public DownloadErrorCode errorCode = DownloadErrorCode.NONE;//错误码
        public Thread downtthread = null;	// 线程句柄
        /// <summary>
        /// StopTask clears this, and so does DestroySelf before completion. DownTask checks it
        /// around the data request and between chunks, and Run stops retrying once it is false.
        /// </summary>
        private bool ThreadFlag;
        /// <summary>
        /// When true, a local file already as long as the server's is treated as mismatched, so it
        /// is deleted and downloaded again.
        /// </summary>
        private bool reload;

        /// <summary>
        /// 启动一个线程，下载一个文件并存储它。
        /// </summary>
        /// <param name="savePath">Save path.</param>
        /// <param name="resourceURL">Resource U.</param>
        /// <param name="call">Call.</param>
        public DownloadThread(string savePath, string resourceURL, bool needReload, CallBackArg<DownloadThread> call = null, string AssetBundleName = null)
        {
            this.AssetBundleName = AssetBundleName;
            _filePath = savePath;
            _url = resourceURL;
            reload = needReload;
            _complete = false;
            _hasStarted = false;
            _hasError = false;
            callback = call;
            string tips = string.Format("开始下载资源，下载路径：{0},写入地址:{1}", url, filePath);
            HNLogger.Log(tips, "DownloadThread");
            ThreadFlag = true;
            // The thread starts only after every field is set, so Run never sees an unset value.
            downtthread = new Thread(Run);
            downtthread.Start();
        }

        public string filePath
        {
            get
            {
                return _filePath;
            }
        }

        public string url
        {
            get
            {
                return _url;
            }
        }

        public bool complete
        {
            get
            {
                return _complete;
            }
        }

        public float progress
        {
            get
            {
                return _progress;
            }
        }

        public bool hasStarted
        {
            get
            {
                return _hasStarted;
            }
        }

        public bool hasError
        {
            get
            {
                return _hasError;
            }
        }

        /// <summary>
        /// 线程入口函数。该函数执行一个可能持续非常长的过程，因此，
        /// 长时间、无需等待的下载任务应该用该线程来下载。
        /// 此下载线程专用于下载和写文件，对于缓存，则交给缓存系统处理。
        /// </summary>
        private void Run()
        {		
            int tryCount = 0;//尝试次数
            DownTask();
            // Retries only while not stopped, the last attempt failed, its error code allows
            // another try and fewer than 500 retries have run. CheckComplete is evaluated before
            // the count test, so a damaged file is deleted even on the attempt that ends the loop.
            // For example, a dropped connection gives SizeLEqual, and after a one-second pause
            // DownTask resumes from the bytes already written.
            while (ThreadFlag && hasError && CheckComplete() && tryCount < TryDownCount)
            {
                Thread.Sleep(1000);
                // Resets the state so observers see a fresh attempt; progress reads 0 until
                // DownTask recomputes it from the file.
                _hasError = false;
                _complete = false;
                _progress = 0;
                _hasStarted = false;
                tryCount++;
                string tips = string.Format("第{0}次下载{1}", tryCount, url);
                HNLogger.Log(tips, "DownloadThread");
                DownTask();
            }
            OnComplete();
        }

        private void OnComplete()
        {
            //由于Unity无法在线程里调用Unity方法，需要交给主线程处理
            Loom.DispatchToMainThread(SetFlag);
            // The callback runs on the download thread and before DestroySelf, so it can still
            // read filePath and errorCode.
            if (callback != null)
            {
                // 调用回调
                callback(this);
            }
            else
            {
                HNLogger.Log("callback==null", "DownloadThread", "OnComplete");
            }
            HNLogger.Log(this.filePath + "：下载完毕");
            // Clears the paths and callback after reporting; hasError, errorCode and progress stay
            // readable.
            DestroySelf();
        }

        private void SetFlag()
        {
            
        }
        //检查是否已经下载完毕，如果有错误，则根据错误类型返回是否需要重新下载的标记
        private bool CheckComplete()
        {
            // Returns true for errors worth another attempt. NOTMATCH and IOException also delete
            // the local file, so the retry starts from scratch instead of resuming bad bytes.
            // CannotConnect, DiskFull, NotFind and Abort, and the codes not listed (OverTime,
            // Unknown, NONE), end the retries.
            switch (errorCode)
            {
                case DownloadErrorCode.NOTMATCH:
                case DownloadErrorCode.IOException:
                    {
                        string log1 = string.Format("检测如果发生异常ErrorCode:{0}，并且导致文件损坏，则删掉文件 path:{1}", errorCode, this.filePath);
                        HNLogger.Log(log1, "DownloadThread", "OnComplete");
                        File.Delete(this.filePath);
                    }
                    return true;

                case DownloadErrorCode.WebException:
                case DownloadErrorCode.SystemException:
                case DownloadErrorCode.SizeLEqual:
                    return true;

                case DownloadErrorCode.CannotConnect:
                case DownloadErrorCode.DiskFull:
                case DownloadErrorCode.NotFind:
                case DownloadErrorCode.Abort:
                    return false;
            }
            return false;
        }
        /// <summary>
        /// 销毁函数。线程外部调用该函数，清除内部缓存，准备释放。
        /// </summary>
        public void DestroySelf()
        {
            // Clearing ThreadFlag only while the download is unfinished stops an active transfer;
            // the thread is neither joined nor aborted.
            if (downtthread != null)
            {
                if (!complete)
                {
                    ThreadFlag = false;
                }
                downtthread = null;
            }

            _filePath = null;
            _url = null;
            callback = null;
            AssetBundleName = null;
        }

        /// <summary>
        /// Gets the error tip.
        /// </summary>
        /// <returns>The error tip.</returns>
        public string GetErrorTip()
        {
            // Turns the error code into a user-facing tip that ends in a newline; NONE, Unknown
            // and codes without a case, such as Abort, give an empty string.
            string resutl = string.Empty;
            switch (errorCode)
            {
                case DownloadErrorCode.NONE:
                    resutl = string.Empty;
                    break;
                case DownloadErrorCode.CannotConnect:
                    resutl = "无法连接到服务器\n";
                    break;
                case DownloadErrorCode.IOException:
                    resutl = "读写文件异常\n";
                    break;
                case DownloadErrorCode.OverTime:
                    resutl = "连接超时\n";
                    break;
                case DownloadErrorCode.NOTMATCH:
                    resutl = "下载的文件不匹配\n";
                    break;
                case DownloadErrorCode.Unknown:
                    resutl = string.Empty;
                    break;
                case DownloadErrorCode.DiskFull:
                    resutl = "存储空间不足\n";
                    break;
                case DownloadErrorCode.SystemException:
                    resutl = "系统发生异常\n";
                    break;
                case DownloadErrorCode.WebException:
                    resutl = "网络访问异常\n";
                    break;
                case DownloadErrorCode.NotFind:
                    resutl = "服务器文件不存在\n";
                    break;
                case DownloadErrorCode.SizeLEqual:
                    resutl = "与服务器断开连接\n";
                    break;
                default:
                    break;
            }
            return resutl;
        }
        /// <summary>
        /// 下载任务体。该函数执行可能非常耗时的过程，需要好好注意。
        /// </summary>
        private void DownTask()
        {
            long iCurrentLength = 0;
            long iWriteLength = 0;
            FileStream downloadStream = null;
            Stream responseStream = null;
            HttpWebResponse wr = null;
            long iSize = 0;
            try
            {
                // An existing file is resumed. OpenWrite starts at position 0, so seeking forward
                // by its length from the current position puts the stream at the end, and
                // iCurrentLength starts from that length.
                if (File.Exists(_filePath))
                {
                    //如果已经存在文件，则打开它
                    downloadStream = File.OpenWrite(_filePath);
                    iWriteLength = downloadStream.Length;
                    downloadStream.Seek(iWriteLength, SeekOrigin.Current);
                    iCurrentLength = downloadStream.Length;
                }
                else
                {
                    //如果不存在文件，则创建这个目录
                    int length = _filePath.LastIndexOf("/");
                    // The split uses the last '/', so _filePath must contain one.
                    string dirPath = _filePath.Substring(0, length);
                    string fileName = _filePath.Substring(length + 1);
                    if (!Directory.Exists(dirPath))
                    {
                        Directory.CreateDirectory(dirPath);
                    }
                    if (!string.IsNullOrEmpty(this.AssetBundleName))
                    {
                        // Only a newly created file triggers AssetManager.UpdateLocalVersion for
                        // the bundle; a resumed file does not.
                        AssetManager.Instance.UpdateLocalVersion(AssetBundleName);
                    }
                    downloadStream = new FileStream(_filePath, FileMode.Create);
                    iWriteLength = 0;
                }
                _hasStarted = true;
                HttpWebRequest downloadRequest = (HttpWebRequest)WebRequest.Create(url);
                // Both requests bypass HTTP caches, so the size and the bytes come from the server
                // itself.
                HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                // 设置连接超时
                downloadRequest.Timeout = 30000;

                downloadRequest.CachePolicy = noCachePolicy;
                // The first response supplies only ContentLength; its body is never read.
                wr = (HttpWebResponse)downloadRequest.GetResponse();
                iSize = wr.ContentLength;

                // Compares the local length with the server size. A longer file is NOTMATCH and is
                // deleted before the retry; an equal one counts as done unless reload is set; a
                // shorter one resumes. For example, 400 bytes on disk of a 1000-byte file give
                // progress 0.4 and a range request starting at byte 400.
                if (iWriteLength > iSize)
                {
                    //如果已经写入的大小大于文件大小，则认为是个坏文件
                    _progress = 1;
                    _complete = true;
                    errorCode = DownloadErrorCode.NOTMATCH;
                    _hasError = true;
                    HNLogger.ErrorInfo("发生错误：初始文件长度已大于服务器文件的长度！");
                    return;
                }
                else if (iWriteLength == iSize)
                {
                    // With reload set, an equal-length file is marked NOTMATCH, so CheckComplete
                    // deletes it and Run downloads it again.
                    if (reload)
                    {
                        _progress = 1;
                        _complete = true;
                        _hasError = true;
                        errorCode = DownloadErrorCode.NOTMATCH;
                       
                    }
                    else
                    {
                        //写入大小和文件大小相等，认为已经下载完毕
                        _progress = 1;
                        _complete = true;
                        _hasError = false;
                        errorCode = DownloadErrorCode.NONE;
                    }
                    HNLogger.ErrorInfo("初始文件长度已与服务器文件的长度相等！但这仍可能是个错误文件！！");
                    return; 
                }
                else
                {
                    _progress = (float)iWriteLength / (float)iSize;
                }
                // The size probe is closed, and a second request with a 60-second timeout fetches
                // the data.
                wr.Close();
                downloadRequest = (HttpWebRequest)WebRequest.Create(url);
                downloadRequest.Timeout = 60000;
                downloadRequest.CachePolicy = noCachePolicy;
                if (iWriteLength > 0)
                {
                    // The Range header asks only for the bytes from iWriteLength onwards; a new
                    // file, at length 0, sends no range and gets the whole body.
                    downloadRequest.AddRange((int)iWriteLength);
                }
                // Checking ThreadFlag before and after the data request lets StopTask end the
                // attempt without reading any body.
                if (!ThreadFlag)
                {
                    return;
                }
                wr = (HttpWebResponse)downloadRequest.GetResponse();
                responseStream = wr.GetResponseStream();
                if (!ThreadFlag)
                {
                    return;
                }
                byte[] bytes = new byte[1024];
                int iByteSize = 0;
                iByteSize = responseStream.Read(bytes, 0, 1024);
                // Copies 1 KB chunks until the stream ends or ThreadFlag is cleared. Progress is
                // the total file length over the server size, so resumed bytes count too.
                while (iByteSize > 0 && ThreadFlag)
                {
                    downloadStream.Write(bytes, 0, iByteSize);
                    iCurrentLength += iByteSize;
                    _progress = (float)iCurrentLength / (float)iSize;
                    iByteSize = responseStream.Read(bytes, 0, 1024);
                }
                bytes = null;

                // The final length is checked against the server size. A short file means the
                // stream ended early, which includes a stop request, and gives SizeLEqual, which
                // allows a retry. A long file gives NOTMATCH, which deletes the file before the
                // retry. A stop has already cleared ThreadFlag, so Run does not retry it.
                if (_progress < 1)
                {
                    errorCode = DownloadErrorCode.SizeLEqual;
                    _hasError = true;
                    HNLogger.ErrorInfo("下载错误：文件下载流已经读完数据，但是下载的文件长度小于服务器，这可能是由于本地网络突然中断导致！！");
                }
                else if (_progress > 1)
                {
                    errorCode = DownloadErrorCode.NOTMATCH;
                    _hasError = true;
                    HNLogger.ErrorInfo("下载错误：文件下载流已经读完数据，但是下载的文件长度大于服务器，这已经是个错误文件！！");
                }

                HNLogger.Log("下载线程正常执行完毕:" + this.filePath, "DownloadThread");
                return;
            }
            catch (WebException webEx)
            {
                threadException = webEx;
                errorCode = DownloadErrorCode.WebException;
                _hasError = true;
                HNLogger.ErrorInfo(webEx.ToString());
                HNLogger.ErrorInfo("webEx.Status = " + webEx.Status);
                // A protocol error carries the HTTP response. A 404 becomes NotFind, which is not
                // retried; any other status stays WebException and is retried.
                if (webEx.Status == WebExceptionStatus.ProtocolError)
                {
                    if (((HttpWebResponse)webEx.Response).StatusCode == HttpStatusCode.NotFound)
                    {
                        errorCode = DownloadErrorCode.NotFind;
                    }
                    HNLogger.ErrorInfo("response.StatusCode = " + ((HttpWebResponse)webEx.Response).StatusCode);
                    HNLogger.ErrorInfo("response.StatusDescription = " + ((HttpWebResponse)webEx.Response).StatusDescription);
                }
                return;
            }
            catch (IOException e)
            {
                threadException = e;
                errorCode = DownloadErrorCode.IOException;
                _hasError = true;
                HNLogger.ErrorInfo(e.ToString());
                return;
            }
            catch (ThreadAbortException e)
            {
                threadException = e;
                errorCode = DownloadErrorCode.Abort;
                _hasError = true;
                HNLogger.Log("捕获到强行停止线程请求异常,资源下载结束");
                HNLogger.ErrorInfo(e.ToString());
                return;
            }
            catch (System.Exception e)
            {
                threadException = e;
                errorCode = DownloadErrorCode.SystemException;
                _hasError = true;
                HNLogger.ErrorInfo(e.ToString());
                return;
            }
            finally
            {
                // The finally block runs on every return, so each attempt ends marked complete
                // with the file, response stream and response closed. A partly written file stays
                // on disk for the next attempt to resume.
                _complete = true;
                if (downloadStream != null)
                {
                    downloadStream.Flush();
                    downloadStream.Close();
                    downloadStream.Dispose();
                    downloadStream = null;
                }
                if (responseStream != null)
                {
                    responseStream.Flush();
                    responseStream.Close();
                    responseStream.Dispose();
                    responseStream = null;
                }
                if (wr != null)
                {
                    wr.Close();
                    wr = null;
                }
            }
        }
        /// <summary>
        /// Only clears the flag. The chunk being read, or a GetResponse call still waiting for its
        /// timeout, finishes before the thread notices.
        /// </summary>
        public void StopTask()
        {
            ThreadFlag = false;
        }
    }
}
