// Stand-in only: the web API the hall's windows read under WebConfig.WebRootAddress, answered as the
// JSON they parse from the lists below and the hall's accounts: public/xmlhttpuser.aspx (system
// and family notices, the shop's goods, orders created and queried, the recharge card),
// public/prizedata.ashx (prizes, exchange, history), api/tuiguang/tuigung.ashx (promoter
// application), public/baseinfo.ashx (avatar upload) and the images under Image/. Billing answers
// unpaid: an order is paid only when a test sets PayOrder.Paid, and a recharge card is refused.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using ClientPlat;

namespace Server
{
    public partial class Account
    {
        /// <summary>Prize tickets (奖券), sent at login and spent on prizes.</summary>
        public int Tickets;
    }

    public class WebNotice
    {
        public long ID, SortID;
        public string Title, Content, AddTime;
    }

    public class FamilyNotice
    {
        public int ID;
        public string Title, Content, ImgAddress;
    }

    public class ShopGood
    {
        public long ID, PayChip;
        public double PayRMB;
        public string Remark;
        /// <summary>1 gold, otherwise jewels.</summary>
        public int stype;
    }

    public class PayOrder
    {
        public string OrderID, UserName, PayType;
        public ShopGood Good;
        /// <summary>Set only by a test's own call: billing answers unpaid.</summary>
        public bool Paid;
        public bool Credited;
    }

    public class Prize
    {
        public long ID, Num, Cost, Type;
        public string Name, Pic;
    }

    public class Spreader
    {
        public int UserID;
        public string RealName, IDCard, Phone, BankName, BankNo, Address;
        public Spreader_Staus Status;
    }

    public partial class WebServer
    {
        /// <summary>The hall's accounts (tickets, logo, money of a paid order); set by whoever starts both.</summary>
        public HallServer Hall;
        public readonly List<WebNotice> Notices = new List<WebNotice>
        {
            new WebNotice { ID = 1, SortID = 1, Title = "欢迎", Content = "欢迎来到游戏大厅，祝您游戏愉快！", AddTime = "2017-01-01" },
            new WebNotice { ID = 2, SortID = 2, Title = "维护", Content = "每周二早上六点例行维护。", AddTime = "2017-01-02" },
        };
        public readonly List<FamilyNotice> Family = new List<FamilyNotice>();
        public readonly List<ShopGood> Goods = new List<ShopGood>
        {
            new ShopGood { ID = 1, PayRMB = 6, PayChip = 60000, Remark = "gold6", stype = 1 },
            new ShopGood { ID = 2, PayRMB = 30, PayChip = 300000, Remark = "gold30", stype = 1 },
            new ShopGood { ID = 3, PayRMB = 6, PayChip = 6, Remark = "jewel6", stype = 2 },
        };
        public readonly List<PayOrder> Orders = new List<PayOrder>();
        /// <summary>The recharge cards posted, as "userName cardNo cardPwd".</summary>
        public readonly List<string> CardPays = new List<string>();
        public readonly List<Prize> Prizes = new List<Prize>
        {
            new Prize { ID = 1, Name = "话费10元", Pic = "", Num = 10, Cost = 100, Type = 1 },
            new Prize { ID = 2, Name = "充电宝", Pic = "", Num = 1, Cost = 500, Type = 2 },
        };
        public readonly List<(int UserID, string Prize, DateTime Time)> Exchanges = new List<(int, string, DateTime)>();
        public readonly Dictionary<int, Spreader> Spreaders = new Dictionary<int, Spreader>();
        /// <summary>The images served under Image/, by their lower-case path after it ("users/1_2.png").</summary>
        public readonly Dictionary<string, byte[]> Images = new Dictionary<string, byte[]>();

        string Root => "http://127.0.0.1:" + Port + "/";

        Account Find(string userId)
        {
            int id;
            return Hall != null && int.TryParse(userId, out id) ? Hall.Accounts.Find(a => a.UserID == id) : null;
        }

        string Service(string path, Dictionary<string, string> q)
        {
            string type = q.GetValueOrDefault("type") ?? "", action = q.GetValueOrDefault("action") ?? "";
            lock (Images)
            {
                if (path == "public/xmlhttpuser.aspx")
                {
                    switch (type)
                    {
                        case "GetSystemMsg":
                            return List(Notices.Select(n => new { n.ID, MTitle = n.Title, MContent = n.Content, n.AddTime, n.SortID }));
                        case "GetFamilyList":
                            if (Family.Count == 0) AddFamily("家族公告", "本周家族赛周六晚八点开始。");
                            return List(Family.Select(f => new { ID = f.ID.ToString(), f.Title, CONTENT = f.Content, f.ImgAddress }));
                        case "GetMobilePayConfig":
                            return List(Goods.Select(g => new { ID = g.ID.ToString(), PayRMB = g.PayRMB.ToString(), PayChip = g.PayChip.ToString(), g.Remark, GameType = q.GetValueOrDefault("GameType"), stype = g.stype.ToString() }));
                        case "AddOrder":
                            ShopGood good = Goods.Find(g => g.ID.ToString() == q.GetValueOrDefault("serialNumber") && g.PayRMB.ToString() == q.GetValueOrDefault("payMoney"));
                            if (good == null || Hall?.Accounts.Find(a => a.Name == q.GetValueOrDefault("userName")) == null)
                                return JsonSerializer.Serialize(new { rs = "0", msg = "商品或用户不存在", OrderID = "" });
                            PayOrder order = new PayOrder { OrderID = "HN" + (Orders.Count + 1).ToString("D8"), UserName = q["userName"], PayType = q.GetValueOrDefault("typeInfoLog"), Good = good };
                            Orders.Add(order);
                            return JsonSerializer.Serialize(new { rs = "1", msg = "订单创建成功", order.OrderID });
                        case "GetOrder":
                        case "PaySucceedByIOS":
                            return QueryOrder(Orders.Find(o => o.OrderID == q.GetValueOrDefault("OrderID")));
                        case "cardPay":
                            CardPays.Add(q.GetValueOrDefault("userName") + " " + q.GetValueOrDefault("cardNo") + " " + q.GetValueOrDefault("cardPwd"));
                            string msg = string.IsNullOrEmpty(q.GetValueOrDefault("cardPwd")) ? "充值卡密码错误" : "充值卡未支付，充值失败";
                            return JsonSerializer.Serialize(new { rs = 0, msg });
                    }
                }
                if (path == "public/prizedata.ashx")
                {
                    Account user = Find(q.GetValueOrDefault("userid"));
                    switch (action)
                    {
                        case "PrizeList":
                            return Content(Prizes.Select(p => new { Award_ID = p.ID, Award_Name = p.Name, Award_Pic = p.Pic, Award_Num = p.Num, Award_MoneyCost = p.Cost, Award_Type = p.Type }));
                        case "Exchange":
                            Prize prize = Prizes.Find(p => p.ID.ToString() == q.GetValueOrDefault("prizeid"));
                            string refused = user == null || prize == null ? "奖品不存在" : prize.Num <= 0 ? "奖品已兑完" : user.Tickets < prize.Cost ? "奖券不足" : null;
                            if (refused != null) return JsonSerializer.Serialize(new { rs = 0, msg = refused });
                            user.Tickets -= (int)prize.Cost;
                            prize.Num--;
                            Exchanges.Add((user.UserID, prize.Name, Hall.Now()));
                            return JsonSerializer.Serialize(new { rs = 1, msg = "兑换成功" });
                        case "ExchangeHistory":
                            return Content(Exchanges.Where(e => e.UserID == user?.UserID).Select(e => new { Award_Name = e.Prize, AddTime = e.Time.ToString("yyyy-MM-dd HH:mm") }));
                    }
                }
                if (path == "api/tuiguang/tuigung.ashx")
                {
                    int id;
                    int.TryParse(q.GetValueOrDefault("userid"), out id);
                    Spreader known;
                    Spreaders.TryGetValue(id, out known);
                    if (action == "GetSpreaderInfo")
                        return known == null ? JsonSerializer.Serialize(new { rs = 1, msg = "" }) : JsonSerializer.Serialize(new { rs = 1, msg = "", info = new
                        {
                            userId = known.UserID, reallName = known.RealName, personNum = known.IDCard, phoneNum = known.Phone, bankName = known.BankName, bankNum = known.BankNo,
                            address = known.Address, IDCardImgUrlMain = "Image/spread/" + id + "_front.png", IDCardImgUrlVice = "Image/spread/" + id + "_back.png", applyStatus = (int)known.Status,
                        } });
                    if (action == "BeSpreader")
                    {
                        if (known != null && known.Status != Spreader_Staus.Spreader_Status_Failed) return JsonSerializer.Serialize(new { rs = 0, msg = "您已提交过申请" });
                        Spreaders[id] = new Spreader
                        {
                            UserID = id, RealName = q.GetValueOrDefault("realname"), IDCard = q.GetValueOrDefault("idcard"), Phone = q.GetValueOrDefault("phone"), BankName = q.GetValueOrDefault("bankname"),
                            BankNo = q.GetValueOrDefault("bankno"), Address = q.GetValueOrDefault("address"), Status = Spreader_Staus.Spreader_Status_ING,
                        };
                        Images["spread/" + id + "_front.png"] = Convert.FromBase64String(q.GetValueOrDefault("frontimg") ?? "");
                        Images["spread/" + id + "_back.png"] = Convert.FromBase64String(q.GetValueOrDefault("backimg") ?? "");
                        return JsonSerializer.Serialize(new { rs = 1, msg = "申请已提交，请等待审核" });
                    }
                }
                if (path == "public/baseinfo.ashx" && action == "SavePic")
                {
                    Account user = Find(q.GetValueOrDefault("userid"));
                    if (user == null) return JsonSerializer.Serialize(new { IsSucceed = false });
                    // 0 and 1 are the default and third-party heads; an uploaded one takes the next number.
                    user.LogoID = Math.Max(user.LogoID + 1, 2);
                    string file = user.UserID + "_" + user.LogoID + ".png";
                    Images["users/" + file] = Convert.FromBase64String(q.GetValueOrDefault("img") ?? "");
                    return JsonSerializer.Serialize(new { url = "Image/users/" + file, logoid = user.LogoID });
                }
            }
            return null;
        }

        /// <summary>A family notice whose icon this server serves.</summary>
        public FamilyNotice AddFamily(string title, string content)
        {
            lock (Images)
            {
                FamilyNotice notice = new FamilyNotice { ID = Family.Count + 1, Title = title, Content = content };
                notice.ImgAddress = Root + "Image/family/" + notice.ID + ".png";
                Images["family/" + notice.ID + ".png"] = new UnityEngine.Texture2D(64, 64).EncodeToPNG();
                Family.Add(notice);
                return notice;
            }
        }

        /// <summary>A paid order's chips go to the account once; an unpaid one answers rs 0.</summary>
        string QueryOrder(PayOrder order)
        {
            if (order == null || !order.Paid) return JsonSerializer.Serialize(new { rs = 0, msg = "订单未支付" });
            Account user = Hall?.Accounts.Find(a => a.Name == order.UserName);
            if (user != null && !order.Credited)
            {
                if (order.Good.stype == 1) { user.Money += order.Good.PayChip; user.Paid += order.Good.PayChip; }
                else user.Jewels += (int)order.Good.PayChip;
                order.Credited = true;
            }
            return JsonSerializer.Serialize(new { rs = 1, msg = "充值成功" });
        }

        static string List(IEnumerable<object> list)
        {
            return JsonSerializer.Serialize(new { list = list.ToList() });
        }

        static string Content(IEnumerable<object> content)
        {
            return JsonSerializer.Serialize(new { content = content.ToList() });
        }
    }
}
