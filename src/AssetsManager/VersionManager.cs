/*
 * Holds the version data that XmlSerializer maps to and from XML: the app and bundle versions, the
 * update URL and one entry per bundle. Bundles is the serialised list, and BundleMap is a private
 * name index over the same objects, which XmlSerializer skips. After deserialising or ParseXml,
 * Init must run before lookups can see the entries. The bundle methods and Write all lock the
 * instance, so an asynchronous write does not serialise while SetBundleVersion edits the list.
 */
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;

namespace AssetsManager
{
    /// <summary>
    /// 版本控制文件 AppVersion.xml（XmlSerializer）：程序版本、资源总版本、更新地址和每个资源包的版本
    /// </summary>
    [XmlRoot("VersionManager")]
    public class VersionManager
    {
        public VersionCode AppVersion = new VersionCode();
        public VersionCode BundleVersion = new VersionCode();
        public UpdateUrlInfo UpdateUrl = new UpdateUrlInfo();
        [XmlArray("Bundles"), XmlArrayItem("Bundle")]
        public List<BundleVersionInfo> Bundles = new List<BundleVersionInfo>();

        private Dictionary<string, BundleVersionInfo> BundleMap = new Dictionary<string, BundleVersionInfo>();

        public void Init()
        {
            lock (this)
            {
                BundleMap.Clear();
                for (int i = 0; i < Bundles.Count; i++)
                {
                    // If a name repeats, the later entry wins in the index.
                    BundleMap[Bundles[i].Name] = Bundles[i];
                }
            }
        }

        public void ParseXml(string xmlStr)
        {
            // Only the public fields are copied over; BundleMap still indexes the old list until
            // Init runs.
            VersionManager version = HNXmlHelper.ParseXML<VersionManager>(xmlStr);
            AppVersion = version.AppVersion;
            BundleVersion = version.BundleVersion;
            UpdateUrl = version.UpdateUrl;
            Bundles = version.Bundles;
        }

        /// <summary>
        /// 列表中没有的资源包版本为 0
        /// </summary>
        public double GetBundleVersion(string AssetBundleName)
        {
            lock (this)
            {
                BundleVersionInfo info;
                return BundleMap.TryGetValue(AssetBundleName, out info) ? info.Version : 0;
            }
        }

        public bool isWritingFinished(string AssetBundleName)
        {
            lock (this)
            {
                BundleVersionInfo info;
                // A missing bundle reports false.
                return BundleMap.TryGetValue(AssetBundleName, out info) && info.IsWritingFinished;
            }
        }

        public void SetWritingFinished(string AssetBundleName, bool isFinished)
        {
            lock (this)
            {
                BundleVersionInfo info;
                // Unknown names are ignored here, unlike SetBundleVersion, which adds them.
                if (BundleMap.TryGetValue(AssetBundleName, out info))
                {
                    info.IsWritingFinished = isFinished;
                }
            }
        }

        public void SetBundleVersion(string AssetBundleName, double versionCode, bool isWritingFinished)
        {
            lock (this)
            {
                BundleVersionInfo info;
                if (!BundleMap.TryGetValue(AssetBundleName, out info))
                {
                    // A new entry goes into both the list and the map, so it is serialised and
                    // also found by later lookups.
                    info = new BundleVersionInfo();
                    info.Name = AssetBundleName;
                    Bundles.Add(info);
                    BundleMap.Add(AssetBundleName, info);
                }
                info.Version = versionCode;
                info.IsWritingFinished = isWritingFinished;
            }
        }

        /// <summary>
        /// 写入本地版本文件 persistentDataPath/NorlaRioArcadeRes3/AppVersion.xml
        /// </summary>
        public void WriteVersionToLocal(bool isAsync)
        {
            string localPath = AssetManager.Instance.GetConfigPath(AssetManager.AppVersion, true);
            // With isAsync the write is queued, and this method returns before the file is
            // written.
            if (isAsync)
            {
                ThreadPool.QueueUserWorkItem(state => Write(localPath));
            }
            else
            {
                Write(localPath);
            }
        }

        private void Write(string localPath)
        {
            lock (this)
            {
                // Holding the lock keeps the list unchanged while the serializer walks it.
                HNXmlHelper.WriteXML(localPath, this);
            }
        }
    }

    public class VersionCode
    {
        /// <summary>
        /// XmlAttribute stores the value as an attribute of the field's element, for example an
        /// AppVersion element with a CurrentVersion attribute.
        /// </summary>
        [XmlAttribute]
        public double CurrentVersion;
    }

    public class UpdateUrlInfo
    {
        [XmlAttribute]
        public string CurrentUrl = string.Empty;
    }

    public class BundleVersionInfo
    {
        [XmlAttribute]
        public string Name;
        [XmlAttribute]
        public double Version;
        [XmlAttribute]
        public bool IsWritingFinished;
    }
}
