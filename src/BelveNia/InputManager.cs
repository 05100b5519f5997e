/*
 * Turns mouse input into shots or lock requests for the local player. Init polls every 0.1 seconds
 * until the local player's info exists, then caches the logic seat and the view seat used to index
 * platforms. After more than 50 misses it logs an error and calls QuickGame. While the left button
 * is held, not over UI, and fish exist, Update either raycasts to lock a fish in auto-attack mode
 * or sends a rate-limited shoot request. Releasing F1 calls SetFastFish.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Tools;
namespace BelveNia
{
    //玩家输入
    public class InputManager :  MonoBehaviour {
        private static InputManager _instance;

        /// <summary>
        /// On first access, creates a GameObject named InputManager holding this component.
        /// </summary>
        public static InputManager instance  
        {  
            get  
            {  
                if(_instance==null)  
                    _instance =new GameObject("InputManager").AddComponent<InputManager>();  
                return _instance;  
            }  
        }  
        //玩家自己位置
        private int mySeat;
        /// <summary>
        /// Index into FishGameUI.platforms. It equals mySeat unless the view is transformed, and
        /// stays 0 until TryToGetMyInfo succeeds.
        /// </summary>
        private int viewSeat;
        //延时
        private int tempt=0;

        public void Init()
        {
            // Init must be called before the seats are filled; the first poll runs after 0.01
            // seconds.
            InvokeRepeating("TryToGetMyInfo",0.01f,0.1f);
        }

        /// <summary>
        /// 尝试获得玩家信息
        /// </summary>
        private void TryToGetMyInfo()
        {
            if (GameLogicTable.Instance.myInfo != null)
            {
                mySeat = GameLogicTable.Instance.myInfo.LogicSeat;
                viewSeat =mySeat;
                if (GameLogicTable.Instance.IsViewTran())
                {
                    viewSeat = GameLogicTable.Instance.LogicToViewSeatNoForFish(viewSeat);
                }
                tempt = 0;
                CancelInvoke("TryToGetMyInfo");
            }
            else
            {
                tempt++;
                // At 0.1 second intervals, 51 misses is about 5 seconds. The counter resets, and
                // polling continues after QuickGame.
                if (tempt > 50)
                {
                    tempt = 0;
                    HNLogger.LogError("等待玩家自己的数据超时");
                    FishGameManager.instance.QuickGame();
                }
            }
        }
        /// <summary>
        /// Time of the last shoot request, in seconds since the level loaded.
        /// </summary>
        private float t = 0;

        /// <summary>
        /// 子弹的速度
        /// </summary>
        public float shootSpeed = 0.3f;
        /// <summary>
        /// 检测鼠标是否点击到了层级里面的ui
        /// </summary>
        /// <returns>The pointer over user interface object.</returns>
        private bool IsPointerOverUIObject()
        {
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            // Any hit from the event system raycast counts as over UI, not only buttons.
            return results.Count > 0;
        }

        void Update () {
			//---------------------------------------处理开炮---------------------
            if (Input.GetMouseButton(0))
            {
                //如果点击到了ui 按钮 就不去开炮 发送数据包
                if (IsPointerOverUIObject())
                {
                    return;
                }
                if (!FishManager.instance.HasFish())
                {
                    TextTip.Instance.ShowTip("鱼儿还没出来，别着急！", false, true, 3, true);
                    return;
                }
                if (HNSingleton<GameConfig>.Instance.IsAutoAttack)
                {
                    ShootPlatform plat = FishGameUI.instance.platforms[viewSeat];
                    Vector3 dir = Vector3.zero;
                    RaycastHit hit;
                    Ray ray = FishGameUI.instance.sceneCamera.ScreenPointToRay(Input.mousePosition);
                    // Needs a physics collider under the cursor; with no hit, the frame does
                    // nothing. The target is moved to the cannon's z before the lock check.
                    Physics.Raycast(ray, out hit);
                    if (hit.transform == null)
                    {
                        return;
                    }

                    Vector3 target = hit.point;
                    target.z = plat.connon.transform.position.z;
                    dir = target - plat.connon.transform.position;
                    dir = dir.normalized;
                    FishManager.instance.CheckLockFish(target, plat);
                }
                else
                {
                    // With shootSpeed 0.3, holding the button sends at most one request every 0.3
                    // seconds, each with a null fire node.
                    if (Time.timeSinceLevelLoad - t > shootSpeed)
                    {
                        FishGameManager.instance.ShootRequest(mySeat,null);
                        t = Time.timeSinceLevelLoad;
                    }
                }
            }
            //---------------------------------------切换子弹-------------------
            if (Input.GetKeyUp(KeyCode.F1))
            {
                FishManager.instance.SetFastFish();
            }
        }
    }
}
