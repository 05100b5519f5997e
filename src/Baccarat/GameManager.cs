/*
 * Boots the scene on Start. It instantiates the GameUI and GameScene prefabs through
 * ResourcesLoader, assigns and initialises their static instances, then initialises GameLogicTable
 * and calls SendGameInfo.
 */
using UnityEngine;
using EventHandleModel;

namespace Baccarat
{
    public class GameManager : MonoBehaviour
    {
        void Start()
        {
            GameUI.Instance = ResourcesLoader.instance.Load("GameUI").GetComponent<GameUI>();
            GameUI.Instance.Init();

            GameScene.Instance = ResourcesLoader.instance.Load("GameScene").GetComponent<GameScene>();
            GameScene.Instance.Init();
            GameLogicTable.Instance.Init();
            GameLogicTable.Instance.SendGameInfo();
        }
    }
}
