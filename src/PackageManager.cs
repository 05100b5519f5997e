/*
 * Downloads an installer package into a local package folder with DownloadThread, then starts the
 * installation: on Android through a native InstallAPK call, elsewhere by opening the file and
 * quitting. While a download runs, Update passes its progress to TransitionalSence every frame.
 * Instance creates its GameObject on first access.
 */
using UnityEngine;
using AssetsManager;
using Tools;
using System.IO;
using System;
using HallUI;
using HNPlugin;

public class PackageManager : MonoBehaviour
{
    public DownloadThread thread;
    private string savePath;

    private static PackageManager _instance;
    private bool isDowning = false;
    private bool needExcute = false;

    public static PackageManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject("PackageManager");
                _instance = obj.AddComponent<PackageManager>();
            }
            return _instance;
        }
    }

    void Start()
    {
    }
    void Update()
    {
        if (isDowning)
        {
            TransitionalSence.Instance.ShowDownPackageProgress(this.GetDownloadProgress());
        }
    }

    /// <summary>
    /// Reads the worker's progress; returns 0 before any download has started.
    /// </summary>
    public float GetDownloadProgress()
    {
        if (thread != null)
        {
            return thread.progress;
        }
        return 0;
    }

    private void StartInstall()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidPlatformUtil.instance.Call("InstallAPK", savePath);
        }
        else
        {
            Application.OpenURL(savePath);
            UIQuitGameControl.IsQuitGame = true;
            Application.Quit();
        }
    }

    /// <summary>
    /// Runs on the download thread as DownloadThread's callback, so the progress display and the
    /// install are sent to the main thread. isDowning is cleared first so that Update stops
    /// reporting progress.
    /// </summary>
    public void FinishDownload(DownloadThread t)
    {
        isDowning = false;
        t.DestroySelf();
        needExcute = true;
        Loom.DispatchToMainThread(delegate
        {
            TransitionalSence.Instance.ShowDownPackageProgress(1.0f);
            StartInstall();
        });
    }

    /// <summary>
    /// Android keeps the folder under persistent data; other platforms put it in the folder above
    /// Application.dataPath.
    /// </summary>
    public string GetSaveDir()
    {
        string resutl = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            resutl = Application.persistentDataPath + "/package";
        }
        else
        {
            DirectoryInfo info = new DirectoryInfo(Application.dataPath);
            DirectoryInfo p = info.Parent;
            resutl = p.FullName + "/package";
        }
        Debug.LogError(resutl);
        return resutl;
    }

    /// <summary>
    /// Deletes only the files directly inside the package folder; subfolders are left in place.
    /// </summary>
    public void DeletePackage()
    {
        string dir = GetSaveDir();
        if (Directory.Exists(dir))
        {
            DirectoryInfo f = new DirectoryInfo(dir);
            FileInfo[] files = f.GetFiles();
            for (int i = 0; i < files.Length; i++)
            {
                files[i].Delete();
            }
        }
    }

    public void StartDownload(string apkURL)
    {
        // The file name is the part after the last '/'; a URL without one uses the whole string.
        int length = apkURL.LastIndexOf("/");

        string fileName = apkURL.Substring(length + 1);

        string path = GetSaveDir();
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        savePath = path + "/" + fileName;
        // needReload is false, so a file of matching length that is already present counts as
        // finished and is installed without being downloaded again.
        thread = new DownloadThread(savePath, apkURL, false, FinishDownload);
        isDowning = true;
    }
}
