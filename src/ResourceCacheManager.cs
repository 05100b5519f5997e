/*
 * Keeps four name-keyed caches (sprites, prefabs, audio clips, materials) in front of the bundles
 * AssetManager holds. The synchronous Get methods look in the cache first and then pull the asset
 * out of a bundle that is already cached; they never start a download. RelaodObjectInGame instead
 * returns a cached asset at once, or issues an AssetRequest whose private callback fills the
 * cache, with the caller's callback attached alongside it. The int-index overloads build the
 * bundle name from NameId, so SetGameResourceBundleName must run before them. The unload methods
 * drop cache entries and bundles, then free unused assets and force a collection.
 */
using System.Collections.Generic;
using UnityEngine;
using Tools;
using HallEvent;
using EventHandleModel;
using AssetsManager;

/// <summary>
/// 资源快速缓存管理器
/// </summary>
public class ResourceCacheManager : HNSingleton<ResourceCacheManager>
{
    /// <summary>
    /// Game id set by SetGameResourceBundleName and combined with a resource index by
    /// AssetBundleStr.GetGameResourceBundle; it stays 0 until set.
    /// </summary>
    int NameId;
    /// <summary>
    /// Each cache is keyed by asset name only, not by bundle, so same-named assets from different
    /// bundles share one entry. Entries are only added after a ContainsKey check, because
    /// Dictionary.Add throws on a duplicate key.
    /// </summary>
    private Dictionary<string, Sprite> SpriteCache = new Dictionary<string, Sprite>();
    private Dictionary<string, GameObject> GameObjectCache = new Dictionary<string, GameObject>();
    private Dictionary<string, AudioClip> AudioCache = new Dictionary<string, AudioClip>();
    private Dictionary<string, Material> MaterialCache = new Dictionary<string, Material>();

    public ResourceCacheManager()
    {
    }

    /// <summary>
    /// 触发每个游戏使用的配置文件已经被加载的消息
    /// 大厅加载完成配置文件后， 会触发每个bundle的config文件加载完成事件
    /// 游戏接受到消息后， 再处理 ， 这样不用同步加载, 避免导致卡住
    /// </summary>
    public void TrigerLoadedConfig()
    {
        // Reports the Config bundle as loaded and successful without checking it; listeners pick
        // this up through EventCenter.
        HNHallLocalAssetLoadedEvent loadEvent = new HNHallLocalAssetLoadedEvent();
        loadEvent.LoadedBundel = AssetBundleStr.Config;
        loadEvent.isSuccess = true;
        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(loadEvent);
    }

    /// <summary>
    /// 加载大厅音效相关素材
    /// </summary>
    public void LoadHallMusic()
    {
        string backmusic = HNDataSave.Instance.GetString("HallBackgroundMusic");
        if (string.IsNullOrEmpty(backmusic))
        {
            // default bg
            backmusic = "BGM3";
        }

        // but we need download bgm AudioClip , for prevent game  audio music play have delay 
        string audioBundle = "hall/audioclip";
        // Requests the whole hall/audioclip bundle with no asset name and no callback, so the
        // bundle is in AssetManager before playback; nothing is put into AudioCache here.
        AssetManager.Instance.Request(audioBundle, null, string.Empty, null, null);
    }

    /// <summary>
    /// 大厅播放背景music
    /// </summary>
    public void PlayHallMusic()
    {
        string audioName = "bgm";
        // Only the first call loads the clip, from Resources at AudioClip/bgm rather than from a
        // bundle, and caches it under the key bgm; later calls reuse that entry.
        if (!CheckAudioExits(audioName))
        {
            string sourcepath = string.Format("AudioClip/{0}", audioName);
            AudioClip resource = Resources.Load<AudioClip>(sourcepath);
            AudioCache.Add(audioName, resource);
        }

        // so just already load it , so just play it
        HNSingleton<HNAudioResource>.Instance.PlayBackground(audioName);
    }

    public void LoadAsset(string BundleName, CallBack onFinish = null)
    {
        // Requests a whole bundle with no specific asset; onFinish, if given, is passed to the
        // request as its completion callback.
        AssetManager.Instance.Request(BundleName, null, string.Empty, null, onFinish);
    }

    /// <summary>
    /// 设置打开游戏的GameResourceBundleName
    /// </summary>
    public void SetGameResourceBundleName(int nameID)
    {
        NameId = nameID;
    }

    /// <summary>
    /// 获取某个NameId 的资源bundle名字, 
    /// </summary>
    /// <returns>The resource bundle name.</returns>
    public string GetGameResourceBundleName(uint NameID)
    {
        // Example: NameID 2003 gives games/2003/2003. This overload ignores the NameId field.
        string BundleName = string.Format("games/{0}/{0}", NameID);
        return BundleName;
    }

    /// <summary>
    /// 获取某个NameId 的资源bundle名字, 
    /// </summary>
    public string GetGameResourceBundleName(int GameResIndex = 0)
    {
        // Unlike the uint overload, this one uses the stored NameId.
        return AssetBundleStr.GetGameResourceBundle(NameId, GameResIndex);
    }

    /// <summary>
    /// 图片，物体，音效，必须要指定资源包名
    /// </summary>
    public void RelaodObjectInGame<T>(string name, CallBackArg<Object> callback = null, int GameResIndex = 0)
    {
        // Dispatches on T; a type other than Sprite, GameObject, AudioClip or Material does
        // nothing, and the callback is never invoked.
        System.Type tp = typeof(T);

        // Computed up front but used only on a cache miss.
        string AssetBundleName = AssetBundleStr.GetGameResourceBundle(NameId, GameResIndex);
        
        // 判断数据源类型 
        if (tp.Equals(typeof(Sprite)))
        {
            // 先从已加载的取
            if (CheckSpriteExits(name))
            {
                // The index has no effect on a hit: the name is already cached, so GetSprite
                // returns the cached entry without resolving a bundle. On a hit the callback runs
                // before this method returns; on a miss it is handed to the request instead.
                Sprite pObject = GetSprite(name, GameResIndex);
                if (callback != null)
                {
                    callback(pObject);
                }
                return;
            }

            LoadSpriteRequest(AssetBundleName, name, callback);
            return;
        }
        else if (tp == typeof(GameObject))
        {
            // 先从已加载的取
            if (CheckObjectExits(name))
            {
                GameObject pObject = GetGameObject(name, GameResIndex);
                if (callback != null)
                {
                    callback(pObject);
                }
                return;
            }

            LoadObjectRequest(AssetBundleName, name, callback);

        }
        else if (tp == typeof(AudioClip))
        {
            // 先从已加载的取
            if (CheckAudioExits(name))
            {
                AudioClip pObject = GetAudio(name, GameResIndex);
                if (callback != null)
                {
                    callback(pObject);
                }
                return;
            }

            LoadAudioRequest(AssetBundleName, name, callback);
        }
        else if (tp == typeof(Material))
        {
            // 先从已加载的取
            if (CheckMaterialExits(name))
            {
                // Passing 0 changes nothing here, since a cached name is returned before any
                // bundle name is built.
                Material pObject = GetMaterial(name, 0);
                if (callback != null)
                {
                    callback(pObject);
                }
                return;
            }

            LoadMaterialRequest(AssetBundleName, name, callback); 
        }
    }

    /// <summary>
    /// Cache, then the bundle as held in AssetManager's cache, then the asset inside it. Each
    /// failure (bundle not cached, bundle null, sprite missing) is logged and gives null; only a
    /// sprite that is found gets cached, so a later call after the bundle arrives can still
    /// succeed.
    /// </summary>
    public Sprite GetSprite(string spriteName, string BundleName)
    {
        if (CheckSpriteExits(spriteName))
        {
            return SpriteCache[spriteName];
        }

        AssetInfo pAsset = AssetManager.Instance.GetAssetFromCache(BundleName);
        if (pAsset == null)
        {
            HNLogger.Log( "缓存中不存在资源包:" + BundleName,  "ResourceCacheManager" ,"GetSprite" );
            return null;
        }

        // 如果加载资源包失败， bundle 是空
        AssetBundle bundle = pAsset.Bundle;
        if (bundle == null)
        {
            HNLogger.Log("资源包可能已经释放:" + BundleName, "ResourceCacheManager", "GetSprite");
            return null;
        }

        // LoadAsset<Sprite> matches by name and type; an asset with this name but another type
        // gives null.
        Sprite resource = bundle.LoadAsset<Sprite>(spriteName);
        if (resource == null)
        {
            string strTip = string.Format("资源包:{0} 不包含图片资源:{1}", BundleName, spriteName);
            HNLogger.Log(strTip, "ResourceCacheManager", "GetSprite");
            return null;
        }

        SpriteCache.Add(spriteName, resource);
        return resource;
    }

    /// <summary>
    /// Checks the cache before resolving a bundle name, so a hit never touches NameId.
    /// </summary>
    public Sprite GetSprite(string spriteName, int GameResIndex = 0)
    {
        if (CheckSpriteExits(spriteName))
        {
            return SpriteCache[spriteName];
        }

        string BundleName = AssetBundleStr.GetGameResourceBundle(NameId, GameResIndex);
        return GetSprite(spriteName, BundleName);
    }

    // 根据资源包的名字 来从缓存加载 ， 同步加载
    public GameObject GetGameObject(string ObjName, string BundleName)
    {
        if (CheckObjectExits(ObjName))
        {
            return GameObjectCache[ObjName];
        }

        AssetInfo pAsset = AssetManager.Instance.GetAssetFromCache(BundleName);
        if (pAsset == null)
        {
            HNLogger.Log( "缓存中不存在资源包:" + BundleName, "ResourceCacheManager", "GetGameObject");
            return null;
        }

        // 如果加载资源包失败， bundle 是空
        AssetBundle bundle = pAsset.Bundle;
        if (bundle == null)
        {
            HNLogger.Log( "资源包可能已经释放:" + BundleName, "ResourceCacheManager", "GetGameObject");
            return null;
        }

        GameObject resource = bundle.LoadAsset<GameObject>(ObjName);
        if (resource == null)
        {
            string strTip = string.Format("资源包:{0} 不包含预设体:{1}", BundleName, ObjName);
            HNLogger.Log(strTip, "ResourceCacheManager", "GetGameObject");
            return null;
        }

        GameObjectCache.Add(ObjName, resource);
        return resource;
    }

    // 根据game nameId 来从缓存加载 ， 同步加载
    public GameObject GetGameObject(string ObjName, int GameResIndex = 0)
    {
        if (CheckObjectExits(ObjName))
        {
            return GameObjectCache[ObjName];
        }

        string BundleName = AssetBundleStr.GetGameResourceBundle(NameId, GameResIndex);
        return GetGameObject(ObjName, BundleName);
    }

    /// <summary>
    /// Unlike the sprite and prefab getters, a clip loaded from the bundle is returned without
    /// being added to AudioCache, and failures return null without logging; each call for an
    /// uncached name loads from the bundle again.
    /// </summary>
    public AudioClip GetAudio(string AudioName, string BundleName)
    {
        if (AudioCache.ContainsKey(AudioName))
        {
            return AudioCache[AudioName];
        }

        AssetInfo pAsset = AssetManager.Instance.GetAssetFromCache(BundleName);
        if (pAsset == null)
        {
            return null;
        }

        AssetBundle bundle = pAsset.Bundle;
        if (bundle == null)
        {
            return null;
        }

        AudioClip resource = bundle.LoadAsset<AudioClip>(AudioName);
        return resource;
    }

    /// <summary>
    /// Cache hit returns before the bundle name is resolved from NameId.
    /// </summary>
    public AudioClip GetAudio(string AudioName, int GameResIndex = 0)
    {
        if (AudioCache.ContainsKey(AudioName))
        {
            return AudioCache[AudioName];
        }

        string BundleName = AssetBundleStr.GetGameResourceBundle(NameId, GameResIndex);
        return GetAudio(AudioName, BundleName);
    }

    /// <summary>
    /// Behaves like GetAudio(string, string): bundle results are not cached and failures return
    /// null silently.
    /// </summary>
    public Material GetMaterial(string MaterialName, string BundleName)
    {
        if (MaterialCache.ContainsKey(MaterialName))
        {
            return MaterialCache[MaterialName];
        }

        AssetInfo pAsset = AssetManager.Instance.GetAssetFromCache(BundleName);
        if (pAsset == null)
        {
            return null;
        }

        AssetBundle bundle = pAsset.Bundle;
        if (bundle == null)
        {
            return null;
        }

        Material resource = bundle.LoadAsset<Material>(MaterialName);
        return resource;
    }

    public Material GetMaterial(string MaterialName, int GameResIndex = 0)
    {
        if (MaterialCache.ContainsKey(MaterialName))
        {
            return MaterialCache[MaterialName];
        }

        string BundleName = AssetBundleStr.GetGameResourceBundle(NameId, GameResIndex);
        return GetMaterial(MaterialName, BundleName);
    }

    /// <summary>
    /// 缓存已存在 ， 则直接使用资源包的名字打开 
    /// 缓存中不存在， 去下载， 下载回来的是bundlename和assetname1和图片名组建的request
    /// </summary>
    private void LoadSpriteRequest(string AssetBundleName, string SpriteName, CallBackArg<Object> callback = null)
    {
        // If the name is already cached no request is made and callback is not invoked. The
        // request carries bundle, asset name and type; LoadSpriteCallback is its main callback and
        // caches the result, while the caller's callback is attached separately through
        // AddOtherCallback.
        if (!CheckSpriteExits(SpriteName))
        {
            AssetInfo info = new AssetInfo(AssetBundleName);
            AssetRequest aq = new AssetRequest(info, LoadSpriteCallback);
            aq.assetName = SpriteName;
            aq.type = typeof(Sprite);           // 加载防止类型错了

            if (callback != null)
            {
                aq.AddOtherCallback(callback);
            }
            AssetManager.Instance.Request(aq);
        }
    }

    /// <summary>
    /// 缓存已存在 ， 则直接使用资源包的名字打开 
    /// 缓存中不存在， 去下载， 下载回来的是bundlename和assetname1和图片名组建的request
    /// </summary>
    private void LoadObjectRequest(string AssetBundleName, string ObjectName, CallBackArg<Object> callback = null)
    {
        // Same shape as LoadSpriteRequest, with LoadObjectCallback caching the GameObject.
        if (!CheckObjectExits(ObjectName))
        {
            AssetInfo info = new AssetInfo(AssetBundleName);
            AssetRequest aq = new AssetRequest(info, LoadObjectCallback);
            aq.assetName = ObjectName;
            aq.type = typeof(GameObject);           // 加载防止类型错了

            if (callback != null)
            {
                aq.AddOtherCallback(callback);
            }
            AssetManager.Instance.Request(aq);
        }
    }

    /// <summary>
    /// 缓存已存在 ， 则直接使用资源包的名字打开 
    /// 缓存中不存在， 去下载， 下载回来的是bundlename和assetname1和图片名组建的request
    /// </summary>
    private void LoadAudioRequest(string AssetBundleName, string AudioName, CallBackArg<Object> callback = null)
    {
        // Same shape as LoadSpriteRequest, with LoadAudioCallBack caching the clip.
        if (!CheckAudioExits(AudioName))
        {
            AssetInfo info = new AssetInfo(AssetBundleName);
            AssetRequest aq = new AssetRequest(info, LoadAudioCallBack);
            aq.assetName = AudioName;
            aq.type = typeof(AudioClip);           // 加载防止类型错了

            if (callback != null)
            {
                aq.AddOtherCallback(callback);
            }
            AssetManager.Instance.Request(aq);
        }
    }

    /// <summary>
    /// 缓存已存在 ， 则直接使用资源包的名字打开 
    /// 缓存中不存在， 去下载， 下载回来的是bundlename和assetname1和图片名组建的request
    /// </summary>
    private void LoadMaterialRequest(string AssetBundleName, string MaterialName, CallBackArg<Object> callback = null)
    {
        // Same shape as LoadSpriteRequest, with LoadMaterialCallback caching the material.
        if (!CheckMaterialExits(MaterialName))
        {
            AssetInfo info = new AssetInfo(AssetBundleName);
            AssetRequest aq = new AssetRequest(info, LoadMaterialCallback);
            aq.assetName = MaterialName;
            aq.type = typeof(Material);           // 加载防止类型错了

            if (callback != null)
            {
                aq.AddOtherCallback(callback);
            }
            AssetManager.Instance.Request(aq);
        }
    }
    /// <summary>
    /// 检查这个图片是否在哈希表中存在
    /// </summary>
    public bool CheckSpriteExits(string spriteName)
    {
        // Lookup is by name only; the bundle the sprite came from is not part of the key.
        return SpriteCache.ContainsKey(spriteName);
    }

    /// <summary>
    /// 检查这个预设体
    /// </summary>
    public bool CheckObjectExits(string ObjectName)
    {
        return GameObjectCache.ContainsKey(ObjectName);
    }

    /// <summary>
    /// 检查音频文件是否存在
    /// </summary>
    public bool CheckAudioExits(string AudioName)
    {
        return AudioCache.ContainsKey(AudioName);
    }

    /// <summary>
    /// 检查材料是否存在
    /// </summary>
    bool CheckMaterialExits(string MaterialName)
    {
        // Private, unlike the other three checks; used only inside this class.
        return MaterialCache.ContainsKey(MaterialName);
    }

    /// <summary>
    /// 这个回调只缓存， 不会耦合业务逻辑
    /// </summary>
    private void LoadSpriteCallback(AssetRequest request)
    {
        string ObjName = request.assetName;
        // Returning early keeps the first cached sprite and stops Add from throwing when two
        // requests for the same name both complete.
        if (CheckSpriteExits(ObjName))
        {
            return;
        }

        // The as-cast gives null both for a failed load and for a target of another type; either
        // way it is logged with the request's ErrorTip and nothing is cached.
        Sprite pSprite = request.target as Sprite;
        if (pSprite == null)
        {
            string strTip = string.Format("加载:{0} 失败，提示信息：{1}", ObjName, request.ErrorTip);
            HNLogger.ErrorInfo(strTip, "HallResourceManager", "LoadSpriteCallback");
            return;
        }

        SpriteCache.Add(ObjName, pSprite);
    }

    /// <summary>
    /// 这个回调只缓存， 不会耦合业务逻辑
    /// </summary>
    private void LoadObjectCallback(AssetRequest request)
    {
        string ObjName = request.assetName;
        // Same early return and type check as LoadSpriteCallback, for GameObject.
        if (CheckObjectExits(ObjName))
        {
            return;
        }

        GameObject pGameObject = request.target as GameObject;
        if (pGameObject == null)
        {
            string strTip = string.Format("加载:{0} 失败，提示信息：{1}", ObjName, request.ErrorTip);
            HNLogger.ErrorInfo(strTip, "HallResourceManager", "LoadSpriteCallback");
            return;
        }

        GameObjectCache.Add(ObjName, pGameObject);
    }

    /// <summary>
    /// 这个回调只缓存， 不会耦合业务逻辑
    /// </summary>
    private void LoadAudioCallBack(AssetRequest request)
    {
        string ObjName = request.assetName;

        // Same early return and type check as LoadSpriteCallback, for AudioClip.
        if (CheckAudioExits(ObjName))
        {
            return;
        }

        AudioClip pClip = request.target as AudioClip;
        if (pClip == null)
        {
            string strTip = string.Format("加载:{0} 失败，提示信息：{1}", ObjName, request.ErrorTip);
            HNLogger.ErrorInfo(strTip, "HallResourceManager", "LoadAudioCallBack");
            return;
        }

        AudioCache.Add(ObjName, pClip);
    }

    /// <summary>
    /// 这个回调只缓存， 不会耦合业务逻辑
    /// </summary>
    private void LoadMaterialCallback(AssetRequest request)
    {
        string ObjName = request.assetName;
        // Same early return and type check as LoadSpriteCallback, for Material.
        if (CheckMaterialExits(ObjName))
        {
            return;
        }

        Material pObject = request.target as Material;
        if (pObject == null)
        {
            string strTip = string.Format("加载:{0} 失败，提示信息：{1}", ObjName, request.ErrorTip);
            HNLogger.ErrorInfo(strTip, "HallResourceManager", "LoadMaterialCallback");
            return;
        }

        MaterialCache.Add(ObjName, pObject);
    }

    /// <summary>
    /// 卸载音频
    /// </summary>
    public void DestroyHallAudio()
    {
        // Clearing only drops these references; the clips stay in memory until their bundles are
        // unloaded or Resources.UnloadUnusedAssets finds them unreferenced.
        AudioCache.Clear();
    }

    /// <summary>
    /// 卸载图片
    /// </summary>
    public void DestroyHallSprite()
    {
        SpriteCache.Clear();
    }

    /// <summary>
    /// 销毁物体
    /// </summary>
    public void DestroyHallObject()
    {
        GameObjectCache.Clear();
    }

    /// <summary>
    /// 清理大厅的内存
    /// </summary>
    public void UnLoadAllResource(List<string> reserved = null)
    {
        // Caches are cleared first so that they no longer hold references when bundles are
        // unloaded and UnloadUnusedAssets runs; reserved is passed straight to AssetManager, which
        // decides what it keeps.
        DestroyHallAudio();
        DestroyHallObject();
        DestroyHallSprite();
        MaterialCache.Clear();
        AssetsManager.AssetManager.Instance.UnLoadAllAssetBundle(reserved);
        // UnloadUnusedAssets returns an AsyncOperation that is not awaited here; GC.Collect then
        // forces a managed collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    /// <summary>
    /// 清理游戏的内存
    /// </summary>
    public void UnLoadGameResource(int nameId)
    {
        // 卸载游戏资源包
        List<string> AssetBundles = AssetBundleStr.GetGameResourceBundles(nameId);
        // Unloads each bundle listed for nameId, but the four caches are not cleared here, so
        // entries taken from these bundles stay in them by name.
        for (int i = 0; i < AssetBundles.Count; i++)
        {
            string AssetBundleName = AssetBundles[i];
            AssetsManager.AssetManager.Instance.UnloadAssetBundle(AssetBundleName);
        }

        // 卸载游戏资源
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Same as UnLoadAllResource(null): clears all four caches and unloads every bundle, unlike the
    /// nameId overload, which unloads only that game's bundles.
    /// </summary>
    public void UnLoadGameResource()
    {
        DestroyHallAudio();
        DestroyHallObject();
        DestroyHallSprite();
        MaterialCache.Clear();
        AssetsManager.AssetManager.Instance.UnLoadAllAssetBundle(null);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

}
