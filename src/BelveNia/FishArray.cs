/*
 * Builds fish formations from server packets. FishArray listens for the formation start and end
 * events. On start it switches existing fish to fast mode, asks the scene to move to the packet's
 * scene style, and in that callback creates the formation for scene_kind and draws it from the
 * stored packet. On end it finishes the current formation. FishArray1 is one formation: a prefab
 * loaded under the fish list that tweens across the view. It fills 232 named slots with small fish
 * and six anchors with large fish, reading fish ids and kinds from the packet in order.
 */
using UnityEngine;
using EventHandleModel;
using Tools;
using Protocol;
using BelveNia;

namespace BelveNia
{
    /// <summary>
    /// 阵法管理器
    /// </summary>
    public class FishArray
    {
        private static FishArray _instance;
        /// <summary>
        /// 数据接收而已
        /// </summary>
        private CMD_S_SwitchScene sceneData;

        private FishArrayBase currentArray;

        public static FishArray instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FishArray();
                }
                return _instance;
            }
        }
        public void Init()
        {
            AddListener();
        }

        private void AddListener()
        {
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.FishArry, ShowArray, false);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.FishArryEnd, FinishArray, false);
        }

        /// <summary>
        /// 显示阵法
        /// </summary>
        /// <param name="i"></param>
        public void ShowArray(IEvent i)
        {
            CMD_S_SwitchSceneEvent se = i as CMD_S_SwitchSceneEvent;
            FishManager.instance.SetFastFish();
            if (se.data.scene_kind == 0)
            {
                UnityEngine.Debug.LogError("fuck-....ie.data.scene_kind == 0");
            }
            FishGameScene.instance.NextScene(se.data.Scene_Style_, SetArray);
            // SetArray reads this field, so it relies on NextScene calling the callback only after
            // this assignment has run.
            sceneData = se.data;
        }

        private void SetArray()
        {
            // Only kinds 0–4 assign a formation. Any other value leaves currentArray as it was, so
            // the previous formation is drawn again, or Draw is called on null if none was ever
            // set.
            switch (sceneData.scene_kind)
            {
                //FishArray1生成
                case 0: currentArray = FishArray1.GetInstance();
                    break;
                //FishArray2
                case 1: currentArray = FishArray2.GetInstance();
                    break;
                //FishArray3
                case 2: currentArray = FishArray3.GetInstance();
                    break;
                //FishArray4
                case 3: currentArray = FishArray4.GetInstance();
                    break;
                //FishArray5
                case 4: currentArray = FishArray5.GetInstance();
                    break;
            }
            currentArray.Draw(sceneData);
        }

        /// <summary>
        /// 接收到特定消息后，就会销毁鱼阵，终止野鱼生成的阵法
        /// </summary>
        private void FinishArray(IEvent i)
        {
            UnityEngine.Debug.LogError("FinishArray");
            // This is null until a start event has drawn a formation.
            if (currentArray != null)
            {
                currentArray.Finish();
            }
        }
    }

    /// <summary>
    /// 游动的金银会很多，分为大的和小的两种
    /// 铜钱鱼阵
    /// </summary>
    public class FishArray1 : FishArrayBase
    {
        public Transform smallFish;

        public Transform[] bigfish;

        /// <summary>
        /// 每一层增加一个计数，不然同时do循环时，会生成同一种鱼
        /// </summary>
        private int tempIndex;
        /// <summary>
        /// 每一layer都会增加一个计数 
        /// </summary>
        private int fishIndex;
        /// <summary>
        /// 当前鱼阵中的白色铜钱鱼代数
        /// </summary>
        private int fishType;
        private CMD_S_SwitchScene sceneData;

        public static FishArray1 GetInstance()
        {
            // When the view is transformed, the formation starts at x -11 and tweens to 15;
            // otherwise it goes from 11 to -15. In both cases it moves across the view. The tween
            // is disabled and enabled again after its endpoints are set.
            GameObject go = ResourcesLoader.instance.Load("FishArray1", FishGameScene.instance.fishList, true);
            if (GameLogicTable.Instance.IsViewTran())
            {
                go.transform.localPosition = new Vector3(-11, 0, 0);
                go.transform.GetComponent<TweenPosition>().Form = new Vector3(-11, 0, 0);
                go.transform.GetComponent<TweenPosition>().To = new Vector3(15, 0, 0);
            }
            else
            {
                go.transform.localPosition = new Vector3(11, 0, 0);
                go.transform.GetComponent<TweenPosition>().Form = new Vector3(11, 0, 0);
                go.transform.GetComponent<TweenPosition>().To = new Vector3(-15, 0, 0);
            }
            go.transform.GetComponent<TweenPosition>().enabled = false;
            go.transform.GetComponent<TweenPosition>().enabled = true;
            FishArray1 fa = go.GetComponent<FishArray1>();
            return fa;
        }

        void Start()
        {
            if (GameLogicTable.Instance.IsViewTran())
            {
                // This mirrors the formation to match the reversed tween direction chosen in
                // GetInstance.
                transform.Rotate(0, 0, 180);
            }
            else
            {
                transform.Rotate(0, 0, 0);
            }
        }

        #region 以下是,在设定好正方向-圆形——以一个点为中心分布——为圆上的鱼群，手动添加一个z轴的值，确定每条鱼的方向

        /// <summary>
        /// 单鱼(大鱼)除了上面的功能
        /// </summary>
        /// <param name="parent">组——-实际父类</param>
        /// <param name="angle">顺时针角度差</param>
        /// <param name="rid">半径，默认顺时针0度方向</param>
        private void AddCricle1(Transform parent, float angle, float rid)
        {
            // The parent is rotated so that its right axis points along angle, and the spawn point
            // is taken rid units along that axis. For example, 90 and 2 give a point 2 units along
            // the rotated axis. The parent's local rotation is then reset to zero, so angles do
            // not accumulate between calls.
            parent.Rotate(Vector3.forward, angle);
            Vector3 pos = parent.right * rid + parent.position;
            int id = sceneData.fish_id[tempIndex];
            int type = sceneData.fish_kind[tempIndex];
            // The cursor advances before the null check, so a failed fish still uses up its packet
            // entry.
            tempIndex++;
            parent.localEulerAngles = Vector3.zero;
            Fish f = Fish.GetInstance(1000, type, pos, fishType, null);
            if (f == null)
            {
                return;
            }
            f.transform.parent = parent;
            f.transform.localEulerAngles = new Vector3(180, 90, 0);
            f.fishId = id;
            FishManager.instance.AddFish(f);
            if (type == 30)
            {
                f.transform.FindChild("obj").GetComponent<SpriteRenderer>().color = Color.red;
            }
        }

        /// <summary>
        /// 增加随机出现的铜钱鱼
        /// </summary>
        /// <param name="parent"></param>
        private void AddYaoQianShu(Transform parent)
        {
            int id = sceneData.fish_id[tempIndex];
            // The kind read here only moves the cursor forward. The fish is always created with
            // kind 0, and only the id is taken from the packet.
            int type = sceneData.fish_kind[tempIndex];
            tempIndex++;
            Fish f = Fish.GetInstance(1000, 0, Vector3.zero, 0, parent);
            if (f == null)
            {
                return;
            }
            f.transform.parent = parent;
            f.transform.localPosition = new Vector3(0, -1.21f, 0);
            f.transform.localEulerAngles = new Vector3(0, 90, 0);
            f.fishId = id;
            FishManager.instance.AddFish(f);
        }

        /// <summary>
        /// 增加小鱼群
        /// </summary>
        /// <param name="fishCount">鱼的数量</param>
        /// <param name="grandfather"></param>
        private void Add(float fishCount, Transform grandfather)
        {
            for (int i = 0; i < fishCount; i++)
            {
                // Slots must be children named fish_0 to fish_{n-1} under the given parent.
                Transform father = grandfather.FindChild("fish_" + i);
                AddYaoQianShu(father);
            }
            // AddYaoQianShu has already advanced tempIndex once per fish. Resyncing both to the
            // running total keeps them equal. After Add(232) both are 232, so the large fish read
            // entries 232–237.
            fishIndex += (int)fishCount;
            tempIndex = fishIndex;
        }
        #endregion 

        public override void Draw(CMD_S_SwitchScene data)
        {
            sceneData = data;
            // The first kind becomes fishType unless it is 30, in which case the second kind is
            // used.
            fishType = data.fish_kind[0];
            if (fishType == 30)
            {
                fishType = data.fish_kind[1];
            }
            // The packet must hold at least 238 ids and kinds: 232 small fish plus 6 large ones.
            Add(232, smallFish);

            // bigfish needs at least six anchors. Each large fish is reparented to its anchor and
            // has its local position, rotation and scale reset, so the anchor's transform decides
            // its placement.
            for (int i = 0; i < 6; i++)
            {
                int id = sceneData.fish_id[tempIndex];
                int type = sceneData.fish_kind[tempIndex];
                // As with the small fish, a null result is skipped and the index still advances.
                Fish f = Fish.GetInstance(data.fish_id[tempIndex],
                    data.fish_kind[tempIndex],
                    bigfish[i].position, 0, null);
                if (f == null)
                {
                    tempIndex++;
                    continue;
                }
                f.transform.parent = bigfish[i];
                f.fishId = id;
                f.transform.localEulerAngles = new Vector3(0, 90, 0);
                f.transform.localPosition = Vector3.zero;
                f.transform.localScale = Vector3.one;
                FishManager.instance.AddFish(f);
                f.gameObject.SetActive(true);
                tempIndex++;
            }
        }

        /// <summary>
        /// 这里执行阵法外观的销毁，返回对象池
        /// </summary>
        public override void Finish()
        {
            // Registered fish are cleared through FishManager before the formation object is
            // removed. An inactive formation object is left in place.
            FishManager.instance.ClearFish();
            if (gameObject.activeSelf)
            {
                GameObject.Destroy(gameObject);
            }
        }
    }
}
