/*
 * Builds and classifies asset bundle names. The Get*Bundle methods format paths under games/{id}/,
 * and GetNameID reads the id back out of such a path. GetAssetType combines both: it rebuilds each
 * candidate name from the parsed id and compares it exactly.
 */
using System.Collections.Generic;
using UnityEngine;
using AssetsManager;

/// <summary>
/// 资源包名。Config 是平台 AssetBundleManifest 所在资源包（与平台目录同名）；
/// 每个游戏的资源包在 games/{NameId}/ 下
/// </summary>
public class AssetBundleStr
{
    public static string Config
    {
        get
        {
            // On platforms BaseLoader does not list this is null, and then no bundle name compares
            // equal to it in GetAssetType.
            return BaseLoader.GetPlatformFolderForAssetBundles(Application.platform);
        }
    }

    public static string GetGameIconBundle(int NameId)
    {
        return string.Format("games/{0}/gameicon", NameId);
    }

    public static string GetGameLoadingIconBundle(int NameId)
    {
        return string.Format("games/{0}/loadingicon", NameId);
    }

    public static string GetRoomBundle(int NameId)
    {
        return string.Format("games/{0}/room", NameId);
    }

    public static string GetDeskBundle(int NameId)
    {
        return string.Format("games/{0}/desk", NameId);
    }

    /// <summary>
    /// 游戏资源包，第0个与 ResourceCacheManager.GetGameResourceBundleName(uint) 相同
    /// </summary>
    public static string GetGameResourceBundle(int NameId, int GameResIndex = 0)
    {
        // Index 0 has no suffix: id 12 gives games/12/12, while index 2 gives games/12/12_2.
        if (GameResIndex == 0)
        {
            return string.Format("games/{0}/{0}", NameId);
        }
        return string.Format("games/{0}/{0}_{1}", NameId, GameResIndex);
    }

    public static List<string> GetGameResourceBundles(int NameId)
    {
        List<string> result = new List<string>();
        // Only the index 0 bundle is put in the list.
        result.Add(GetGameResourceBundle(NameId, 0));
        return result;
    }

    public static int GetNameID(string BundleName)
    {
        int NameId = 0;
        string[] names = BundleName.Split('/');
        if (names.Length > 1 && names[0] == "games")
        {
            // A non-numeric second segment leaves NameId at 0, and hall/room gives 0 because its
            // first segment is not games.
            int.TryParse(names[1], out NameId);
        }
        return NameId;
    }

    public static AssetType GetAssetType(string BundleName)
    {
        // The checks run in order: hall/others must be tested before the hall/ prefix, or it would
        // be classed as Hall.
        if (BundleName == Config)
        {
            return AssetType.Config;
        }
        if (BundleName == "hall/others")
        {
            return AssetType.Others;
        }
        if (BundleName.StartsWith("hall/"))
        {
            return AssetType.Hall;
        }
        // games/12/12_1 matches none of the rebuilt names and falls through to GameItem, as does
        // any name whose id parses to 0.
        int NameId = GetNameID(BundleName);
        if (BundleName == GetGameIconBundle(NameId))
        {
            return AssetType.GameIconItem;
        }
        if (BundleName == GetGameLoadingIconBundle(NameId))
        {
            return AssetType.GameLoadingIcon;
        }
        if (BundleName == GetRoomBundle(NameId))
        {
            return AssetType.Room;
        }
        if (BundleName == GetDeskBundle(NameId))
        {
            return AssetType.Desk;
        }
        return AssetType.GameItem;
    }
}
