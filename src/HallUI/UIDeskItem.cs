/*
 * Shows one desk: its number, its table sprite and the seat views in UIDeskSeatArrays, routing sit
 * and leave calls to a seat by station index. UIDesk sets DeskNo, then calls Init and ShowInfo,
 * then replays seated players; the local user also gets a "me" marker sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using ShareData;
using Tools;

namespace HallUI
{
    /// <summary>
    /// 桌面组件
    /// </summary>
    public class UIDeskItem : MonoBehaviour
    {
        public Text UILbl_DeskNum;          //桌子编号
        public Image UITexture_Desk;        //桌子
        public Image UITexture_Me;          //我在这

        /// <summary>
        /// Set at runtime by UIDesk and not stored by Unity serialization.
        /// </summary>
        [System.NonSerialized]
        public int DeskNo;                  //桌子序号

        /// <summary>
        /// Seat views in station order; index i becomes station i in Init.
        /// </summary>
        public UIDeskSeat[] UIDeskSeatArrays;

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            //初始化副界面
            for (int i = 0; i < UIDeskSeatArrays.Length; i++)
            {
                // Each seat gets its index and a link back to this desk, and its player sprite is
                // hidden so a reused pooled item shows no earlier players.
                UIDeskSeatArrays[i].DeskStation = i;
                UIDeskSeatArrays[i].DeskItem = this;
                UIDeskSeatArrays[i].UISprite_Player.gameObject.SetActive(false);
                UIDeskSeatArrays[i].ShowInfo();
            }
        }


        /// <summary>
        /// 获取当前NameID
        /// </summary>
        /// <returns></returns>
        public uint GetCurrentNameID()
        {
            uint NameID = HallUIControl.Instance.CurrunRoom.NameID;
            return NameID;
        }

        /// <summary>
        /// 获取当前游戏所需桌子人数
        /// </summary>
        /// <returns></returns>
        int GetDeskUserCount()
        {
            int DeskUserCount = (int)HallUIControl.Instance.CurrunRoom.DeskUserCount;
            return DeskUserCount;
        }

        /// <summary>
        /// 显示桌子布局等信息
        /// </summary>
        public void ShowInfo()
        {
            if (UILbl_DeskNum != null)
            {
                // Desk numbers are shown 1-based: DeskNo 0 displays "1号".
                UILbl_DeskNum.text = DeskNo + 1 + "号";
            }
            if (UITexture_Desk != null)
            {
                int NameId = (int)GetCurrentNameID();
                string assetName = string.Format("Table_{0}", NameId);
                // Table sprite named by the room's NameID, e.g. "Table_12", from the same desk
                // bundle as the prefab.
                Sprite spprite = HNSingleton<ResourceCacheManager>.Instance.GetSprite(assetName, AssetBundleStr.GetDeskBundle(NameId));
                UITexture_Desk.sprite = spprite;
                UITexture_Desk.SetNativeSize();
            }
        }
        #region 
        public void Action_UserSit(int UserID, int deskNo, int LogicSeat, bool isBoy)
        {
            int deskStation = LogicSeat;
            // When the desk user count is 180, every player goes to station 0.
            if (GetDeskUserCount() == 180)
            {
                deskStation = 0;
            }
            // The marker is set before the station check, so it still appears when the station is
            // rejected.
            if (UserID == HNSingleton<PersonalData>.Instance.UserInfo.UserID)
            {
                if (UITexture_Me != null)
                {
                    int NameId = (int)GetCurrentNameID();
                    string assetName = string.Format("Table_{0}_Me", NameId);
                    Sprite spprite = HNSingleton<ResourceCacheManager>.Instance.GetSprite(assetName, AssetBundleStr.GetDeskBundle(NameId));
                    UITexture_Me.sprite = spprite;
                    UITexture_Me.enabled = true;
                    UITexture_Me.SetNativeSize();
                }
            }
            // Stations outside the seat array are logged and ignored.
            if (deskStation >= UIDeskSeatArrays.Length || deskStation < 0)
            {
                Debug.LogError("坐下错误！ iDeskStation:" + deskStation);
                return;
            }
            //模拟玩家坐下         
            UIDeskSeatArrays[deskStation].Action_UserSit(UserID, isBoy);
        }

        /// <summary>
        /// 玩家离开
        /// </summary> 
        public void Action_UserLeave(int userID, int deskStation)
        {
            //如果是自己隐藏标示器
            if (userID == HNSingleton<PersonalData>.Instance.UserInfo.UserID)
            {
                // The local user's marker is cleared before the station check, so it goes even
                // when the station is rejected.
                if (UITexture_Me != null)
                {
                    UITexture_Me.sprite = null;
                    UITexture_Me.enabled = false;
                }
            }
            if (deskStation >= UIDeskSeatArrays.Length || deskStation < 0)
            {
                Debug.LogError("离开错误！ deskStation:" + deskStation);
                return;
            }
            UIDeskSeatArrays[deskStation].Action_UserLeave();
        }
        #endregion
    }
}
