// Stands in for Unity's asset bundles: AssetBundle.LoadFromMemory/LoadFromMemoryAsync/LoadFromFile
// give a blank bundle whatever the bytes (the art is not here); LoadAsset gives a blank placeholder
// of the asked type named after the asset, except a TextAsset named like a data file under the shipped
// Resources folder, which reads that file. AssetBundleManifest knows no dependencies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();
        bool unloaded;

        public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle(); }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest { assetBundle = new AssetBundle(), isDone = true, progress = 1f };
        }

        public static AssetBundle LoadFromFile(string path) { return System.IO.File.Exists(path) ? new AssetBundle() : null; }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(GameObject)); }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            if (unloaded) return null;
            if (assets.TryGetValue((name, type), out Object asset) && asset) return asset;
            string file = type == typeof(TextAsset) && System.IO.Directory.Exists(Resources.Root)
                ? Array.Find(System.IO.Directory.GetFiles(Resources.Root, name + ".*", System.IO.SearchOption.AllDirectories), f => System.IO.Path.GetFileNameWithoutExtension(f) == name) : null;
            asset = file is not null ? new TextAsset(System.IO.File.ReadAllBytes(file)) { name = name } : Placeholders.Make(type, name, null);
            assets[(name, type)] = asset;
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest { asset = LoadAsset(name, type), isDone = true, progress = 1f };
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }

        /// <summary>With true the assets loaded from the bundle are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object asset in assets.Values) if (asset) DestroyImmediate(asset, true);
            assets.Clear();
            unloaded = true;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
    }
}
