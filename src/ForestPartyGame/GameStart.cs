/*
 * Sends the game-info request once, when this loading-scene object first wakes.
 */
using UnityEngine;

namespace ForestPartyGame
{
    /// <summary>
    /// 加载场景：请求游戏信息，LoadingManager 等场景数据处理完再进入游戏场景
    /// </summary>
    public class GameStart : MonoBehaviour
    {
        void Awake()
        {
            GameLogicTable.Instance.SendGameInfo();
        }
    }
}
