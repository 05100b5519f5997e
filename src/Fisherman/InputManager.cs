/*
 * Turns a held left mouse button and the F1 key into fish-game actions. The instance property
 * creates a GameObject with this component on first access. Init must be called so TryToGetMyInfo
 * can cache the player's logic seat and view seat; until then both stay 0. While the button is
 * held and not over UI, auto-attack mode raycasts the mouse into the scene to pick a fish to lock.
 * Otherwise FishGameManager is asked to shoot at most once per inputSpeed seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace Fisherman
{
    public class InputManager : MonoBehaviour
    {
        public static InputManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance =new GameObject("InputManager").AddComponent<InputManager>();
                }
                return _instance;
            }
        }

        private static InputManager _instance;


        /// <summary>
        /// Minimum number of seconds between shot requests while the button is held.
        /// </summary>
        public float inputSpeed = 0.3f;

        private int mySeat;
        private int viewSeat;

        /// <summary>
        /// 当存在试用位置的时候，MyInfo会存在网络断线后初始化时序带来的null问题
        /// 这里需要周期性的等待获取到自己的位置 
        /// </summary>
        private int tempt;

        public void Init()
        {
            InvokeRepeating("TryToGetMyInfo",0.01f,0.1f);
        }

        private void TryToGetMyInfo()
        {
            if(GameLogicTable.Instance.myInfo != null)
            {
                // Once seat info appears, the view seat is derived from it and polling stops; the
                // view seat indexes FishGameUI.platforms.
                mySeat = GameLogicTable.Instance.myInfo.LogicSeat;
                // 主要为捕鱼的显示位置和处理位置做区分
                viewSeat = mySeat;
                if (GameLogicTable.Instance.IsViewTran())
                {
                    viewSeat = GameLogicTable.Instance.LogicToViewSeatNoForFish(viewSeat);
                }
                tempt = 0;
                CancelInvoke("TryToGetMyInfo");
                return;
            }

            tempt++;
            // Polls start at 0.01 seconds and repeat every 0.1, so 50 misses take about five
            // seconds. The counter then resets while polling continues, so QuickGame can be
            // requested again after each further five seconds.
            if(tempt > 50)
            {
                tempt = 0;
                HNLogger.LogError("等待玩家自己的数据超时");
                FishGameManager.instance.QuickGame();
            }
        }
        private float t = 0;//开始时间

        // Update is called once per frame
        void Update()
        {
            if (Input.GetMouseButton(0))
            {
                if (IsPointerOverUIObject())
                {
                    return;
                }

                if(!FishManager.instance.HasFish())
                {
                    TextTip.Instance.ShowTip("鱼儿还没出来，别着急！" ,false,true,3F);
                    return;
                }

                if (GameConfig.Instance.IsAutoAttack)
                {
                    ShootPlatform platform = FishGameUI.instance.platforms[viewSeat];
                    Vector3 dir = Vector3.zero;
                    RaycastHit hit;
                    Ray ray = FishGameUI.instance.sceneCamera.ScreenPointToRay(Input.mousePosition);
                    // The hit test uses 3D physics colliders, and a click that hits nothing does
                    // nothing. The hit point is flattened to the cannon's z before it is passed to
                    // CheckLockFish.
                    Physics.Raycast(ray, out hit);
                    if (hit.transform == null)
                    {
                        return;
                    }

                    Vector3 v3 = hit.point;
                    v3.z = platform.connon.transform.position.z;
                    dir = v3 - platform.connon.transform.position;

                    dir = dir.normalized;
                    FishManager.instance.CheckLockFish(v3,platform);
                }
                else
                {
                    // With inputSpeed at 0.3 and a shot at 1.0 seconds, a held button fires again
                    // only after 1.3. Since t starts at 0, no shot happens in the first 0.3
                    // seconds after level load.
                    if (Time.timeSinceLevelLoad - t > inputSpeed)
                    {
                        FishGameManager.instance.ShootRequest(mySeat);
                        t = Time.timeSinceLevelLoad;
                    }
                }
            }
            if (Input.GetKeyUp(KeyCode.F1))
            {
                FishManager.instance.SetFastFish();
            }
        }

        /// <summary>
        /// True when any raycaster of the current EventSystem reports a hit at the mouse position.
        /// </summary>
        private bool IsPointerOverUIObject()
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);
            return results.Count > 0;
        }
    }
}
