/*
 * Fetches the shop's goods list over HTTP, parses it into Goods records and fills a scroll view
 * with one item prefab per record. StartRequestGoodsList clears the list and sends a GET request.
 * The callback parses the JSON and then dispatches CreatGoodItems to the main thread, where each
 * record picks a gold or diamond prefab by stype and is handed to a GoodItem. A GoodItem shows its
 * amount and price and forwards a buy click to PayControl. Disabling the manager destroys the
 * created items and empties both lists.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using Tools;
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    /// <summary>
    /// View for one Goods record; Init must be called before Show, because Show reads good.
    /// </summary>
    public class GoodItem : MonoBehaviour
    {

        private Text GoldText;
        private Text RmbText;
        private Button buyButton;

        private Goods good;
        private RectTransform self;

        bool _Inited;
        void FindChild()
        {
            // The guard makes the child lookup and listener registration happen once, so repeated
            // Init calls don't stack Buy listeners.
            if (_Inited)
                return;
            self = (RectTransform) transform;
            GoldText = transform.FindChild("GoldNum").GetComponent<Text>();
            RmbText = transform.FindChild("RMBNum").GetComponent<Text>();
            buyButton = transform.FindChild("BuyButton").GetComponent<Button>();
            buyButton.onClick.AddListener(Buy);
            _Inited = true;

        }

        public void Init(Goods g)
        {
            FindChild();
            good = g;
        }

        public void Show()
        {
            // stype 1 labels the amount as gold and every other value as diamonds; the price text
            // is the same in both cases.
            if (good.stype == 1)
            {
                GoldText.text = string.Format("{0} 金币", good.PayChip);
                RmbText.text = string.Format("价格:{0}", good.PayRMB);
            }
            else
            {
                GoldText.text = string.Format("{0} 钻石", good.PayChip);
                RmbText.text = string.Format("价格:{0}", good.PayRMB);
            }
        }

        public void Buy()
        {
            PayControl.Instance.Pay(good);
        }
    }

    /// <summary>
    /// Record filled by ParseGoodsList; each field arrives in the JSON as a string and is parsed
    /// into its type.
    /// </summary>
    public class Goods
    {
        public long ID;
        public double PayRMB;
        public long PayChip;
        public string Remark;
        public string GameType;
        public int stype;
    }

    public class GoodsManager : MonoBehaviour
    {

        private Transform Content;
        public List<GoodItem> GoodItems = new List<GoodItem>();
        public List<Goods> GoodList = new List<Goods>();

        // Use this for initialization
        void Awake()
        {
            // Parent transform for every created item.
            Content = transform.FindChild("ScrollView/Viewport/Content");
        }

        public void StartRequestGoodsList()
        {
            HNLogger.Log("请求获取商品列表....", "GoodsManager", "StartRequestGoodsList");
            // Clearing first means GoodList holds only the goods from the latest response.
            GoodList.Clear();
            RequestGoodsList();
        }

        private void RequestGoodsList()
        {
            string url = Tools.HNSingleton<ClientPlat.WebConfig>.Instance.getGoodsListUrl();

            TextTip.Instance.ShowTip("正在加载商品列表...", true, false, 3f, false);

            HNHttpDwon httpDwon = HNHttpDwon.DoGet(url, RequestGoodsListCallback);
            httpDwon.StartDown();
        }

        private void RequestGoodsListCallback(HNHttpDwon down)
        {
            // On error this returns early: no parsing, no item creation, and the loading tip is
            // not hidden here.
            if (down.HaveError)
                return;

            Loom.DispatchToMainThread(TextTip.Instance.StartHide, false);
            string rt = down.GetResponseText();
            ParseGoodsList(rt);
        }

        void ParseGoodsList(string jsonStr)
        {
            HNLogger.Log(jsonStr, "GoodsManager", "ParseGoodsList");
            if (!string.IsNullOrEmpty(jsonStr))
            {
                try
                {
                    // Expects a top-level object with a "list" array whose entries carry all six
                    // keys as strings; a missing key or a failed parse throws and stops the loop,
                    // leaving the goods parsed so far in GoodList.
                    Dictionary<string, object> jsonDic = MiniJSON.HNJson.Deserialize(jsonStr) as Dictionary<string, object>;
                    List<object> list = jsonDic["list"] as List<object>;
                    for (int i = 0; i < list.Count; i++)
                    {
                        Dictionary<string, object> itemDic = list[i] as Dictionary<string, object>;
                        Goods good = new Goods();
                        good.ID = long.Parse((string)itemDic["ID"]);
                        good.PayRMB = double.Parse((string)itemDic["PayRMB"]);
                        good.PayChip = long.Parse((string)itemDic["PayChip"]);
                        good.Remark = (string)itemDic["Remark"];
                        good.GameType = (string)itemDic["GameType"];
                        good.stype = int.Parse((string)itemDic["stype"]);
                        GoodList.Add(good);
                    }

                }
                catch (Exception e)
                {
                    HNLogger.Log(e.Message + "/n/n" + e.StackTrace);
                }
            }
            HNLogger.Log("1111111111");
            // Runs whether or not parsing succeeded; an empty list leads to the no-goods tip.
            Loom.DispatchToMainThread(CreatGoodItems, false);

        }

        private void CreatGoodItems()
        {
            string log = string.Format("创建商品列表：" + GoodList.Count);
            HNLogger.Log(log, "GoodsManager", "CreatGoodItems");
            if (GoodList.Count > 0)
            {
                for (int i = 0; i < GoodList.Count; i++)
                {
                    Goods g = GoodList[i];
                    GameObject prefab;
                    // Same split as GoodItem.Show: stype 1 uses the gold prefab, anything else the
                    // diamond prefab.
                    if (g.stype == 1)
                    {
                        GameObject preGold = Resources.Load<GameObject>("UI/GoldShopItem");
                        prefab = Instantiate(preGold);
                    }
                    else
                    {
                        GameObject preZuan = Resources.Load<GameObject>("UI/ZuanShopItem");
                        prefab = Instantiate(preZuan);
                    }

                    prefab.transform.SetParent(Content);
                    // SetParent keeps world transform by default, so the scale is reset to one to
                    // match the content's layout.
                    prefab.transform.localScale = Vector3.one;
                    GoodItem item = prefab.GetComponent<GoodItem>();
                    item.Init(g);
                    item.Show();
                    item.gameObject.SetActive(true);
                    GoodItems.Add(item);
                }
            }
            else
                TextTip.Instance.ShowTip("暂时没有商品出售，敬请期待!", 5f);
        }

        public string GetGoodPriceByRemark(string remark)
        {
            foreach (Goods item in GoodList)
            {
                if (remark == item.Remark)
                {
                    // The first match wins; for example PayRMB 6.5 gives "6.5", and no match gives
                    // an empty string.
                    return item.PayRMB + string.Empty;
                }
            }
            return string.Empty;
        }

        void OnDisable()
        {
            //隐藏商品面板就把去除创建的商品
            for (int i = 0; i < GoodItems.Count; i++)
            {
                // The objects are destroyed and both lists cleared, so the next opening rebuilds
                // from a fresh request.
                Destroy(GoodItems[i].gameObject);
            }

            GoodItems.Clear();
            GoodList.Clear();
        }
    }
}
