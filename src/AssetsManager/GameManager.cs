/*
 * Keeps the hall's selected game ids and persists them through HNDataSave under one key. The
 * private constructor loads the saved array; when there is none, it parses the Resources text
 * asset of the same name. ResetSelect replaces the list and saves it, and Avaiable checks
 * membership. GetAllGames and IsFinishedGame work from the GameList enum rather than from the
 * selection.
 */
using System;
using System.Collections.Generic;
using ClientPlat;
using UnityEngine;
using Tools;

namespace AssetsManager
{
    /// <summary>
    /// 大厅选中的游戏（游戏管理界面选择，保存在本地；首次使用 Resources/SelectedGames 中的默认游戏）
    /// </summary>
    public class GameManager : HNSingleton<GameManager>
    {
        private const string SaveKey = "SelectedGames";

        public List<int> SelectedGames = new List<int>();

        private GameManager()
        {
            int[] saved = HNDataSave.Instance.GetIntArray(SaveKey);
            // An empty saved array counts as no save, so clearing the selection brings back the
            // defaults on the next start.
            if (saved != null && saved.Length > 0)
            {
                SelectedGames.AddRange(saved);
                return;
            }
            TextAsset config = Resources.Load<TextAsset>(SaveKey);
            foreach (string id in config.text.Split(','))
            {
                int nameId;
                // Entries are trimmed and unparsable ones dropped: 3, 5,x yields 3 and 5.
                if (int.TryParse(id.Trim(), out nameId))
                {
                    SelectedGames.Add(nameId);
                }
            }
        }

        /// <summary>
        /// 重新设置选中的游戏并保存
        /// </summary>
        public void ResetSelect(List<int> nameIds)
        {
            SelectedGames.Clear();
            SelectedGames.AddRange(nameIds);
            HNDataSave.Instance.SetIntArray(SaveKey, SelectedGames.ToArray());
        }

        /// <summary>
        /// 游戏是否被选中（显示在大厅游戏列表）
        /// </summary>
        public bool Avaiable(int nameId)
        {
            return SelectedGames.Contains(nameId);
        }

        /// <summary>
        /// 客户端的所有游戏（GameList）
        /// </summary>
        public List<int> GetAllGames()
        {
            List<int> nameIds = new List<int>();
            foreach (GameList game in Enum.GetValues(typeof(GameList)))
            {
                nameIds.Add((int)game);
            }
            return nameIds;
        }

        /// <summary>
        /// True for a game of the client's GameList.
        /// </summary>
        public bool IsFinishedGame(int nameID)
        {
            return Enum.IsDefined(typeof(GameList), (uint)nameID);
        }
    }
}
