/*
 * Runs a player's gun station: it shows money and name, steps the bullet multiple between minMul
 * and maxMul with wrap-around, and uses gun type 1 at the top multiple. Firing is allowed only
 * when money covers the multiple. Money changes are applied locally, but are resynced from
 * GameConfig.fish_score whenever this seat's killFishMessage counter is at or below zero. It also
 * shows a preview of the locked fish and polls every 0.1 seconds to hide it once the cannon has no
 * lock.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fisherman
{
    public class ShootPlatform : MonoBehaviour
    {
        public Connon connon;
        public Transform connonList;
        public Text moneyLabel;
        public Text UserNameLabel;
        /// <summary>
        /// Multiples move in steps of minMul and wrap: 10, 20 … 1000, then back to 10.
        /// </summary>
        public static int maxMul = 1000;
        public static int minMul = 10;
        /// <summary>
        /// Seat index into GameConfig's killFishMessage and fish_score arrays.
        /// </summary>
        public int index;
        public int bullet_mulriple = 10;
        public Text multipleText;

        Transform lockedFishUI;
        public Transform superPower;
        public static  ShootPlatform instance;
        void Start()
        {
            lockedFishUI = transform.FindChild("lockFish");
            SetMulitple(minMul);
            // The static instance is the last platform to run Start.
            instance = this;
        }
        /// <summary>
        /// 初始化玩家操作台信息
        /// </summary>
        public void InitData()
        {
            SetMulitple(minMul);
        }

        void SetPos(int index)
        {
           // Screen origin (bottom-left) in world space, then shifted 2 right and 0.2 up in local
           // space, at z = 0.
           Vector3 pos= FishGameUI.instance.sceneCamera.ScreenToWorldPoint(new Vector2(0,0));
            transform.position = pos;
            transform.localPosition = new Vector3(transform.localPosition.x+2, transform.localPosition.y + 0.2f, 0f);
        }
        /// <summary>
        /// 设置玩家金钱
        /// </summary>
        public long currentMonoey;
        public void SetMoney(long money)
        {
            currentMonoey = money;
            moneyLabel.text = currentMonoey + "";
        }

        public void SetUserName(int seatID)
        {
            UserNameLabel.text = GameLogicTable.Instance.GetUserNickNameBySeatID(seatID);
        }

        public void SetSuperPower(bool isShow)
        {
            if (superPower != null)
            {
                superPower.gameObject.SetActive(isShow);
            }
        }

        public void ReduceMoney(int money)
        {
            currentMonoey -= money;
            // When no kill messages are pending for this seat, the counter is clamped to 0 and the
            // shown money is replaced by the stored fish_score, which drops the local subtraction.
            if (Tools.HNSingleton<GameConfig>.Instance.killFishMessage[index] <= 0)
            {
                Tools.HNSingleton<GameConfig>.Instance.killFishMessage[index] = 0;
                if (Tools.HNSingleton<GameConfig>.Instance.fish_score[index] != currentMonoey)
                {
                    currentMonoey = Tools.HNSingleton<GameConfig>.Instance.fish_score[index];
                }
            }
            moneyLabel.text = currentMonoey + "";
        }
        /// <summary>
        /// 增加玩家金钱
        /// </summary>
        public void AddMoney(long money)
        {
            currentMonoey += money;
            // Each added win uses up one pending kill message. With the counter at 1, AddMoney(50)
            // brings it to 0 and the money snaps to fish_score.
            Tools.HNSingleton<GameConfig>.Instance.killFishMessage[index]--;
            if (Tools.HNSingleton<GameConfig>.Instance.killFishMessage[index] <= 0)
            {
                Tools.HNSingleton<GameConfig>.Instance.killFishMessage[index] = 0;
                if (Tools.HNSingleton<GameConfig>.Instance.fish_score[index] != currentMonoey)
                {
                    currentMonoey = Tools.HNSingleton<GameConfig>.Instance.fish_score[index];
                }
            }
            moneyLabel.text = currentMonoey + "";
        }
        /// <summary>
        /// 设置子弹倍数
        /// </summary>
        public void SetMulitple(int multiple)
        {
            // Only updates the number; the gun look changes only through SetGun.
            bullet_mulriple = multiple;
            multipleText.text = bullet_mulriple + "";
        }
        /// <summary>
        /// 根据子弹倍数计算炮台图类型
        /// </summary>
        public int GetGunTypeByBullet(int mulriple)
        {
            // Gun type is 1 only at exactly maxMul and 0 otherwise.
            if (mulriple == maxMul)
            {

                return 1;
            }
            else
                return 0;


        }
        /// <summary>
        /// 设置炮台外观
        /// </summary>

        public void SetGun(int bullet_mulriple)
        {
            connon.SetGunImg(GetGunTypeByBullet(bullet_mulriple));
            connon.SetGunType(GetGunTypeByBullet(bullet_mulriple));
        }

        /// <summary>
        /// 增加子弹倍数
        /// </summary>
        public void PlusBullet()
        {
            // 1000 + 10 exceeds maxMul, so the multiple wraps to 10.
            bullet_mulriple += minMul;
            if (bullet_mulriple > maxMul)
            {
                bullet_mulriple = minMul;
            }
            multipleText.text = bullet_mulriple + "";
            SetGun(bullet_mulriple);
        }
        /// <summary>
        /// 减小子弹倍数
        /// </summary>
        public void MinusBullet()
        {
            // 10 - 10 = 0 falls below minMul, so the multiple wraps to 1000.
            bullet_mulriple -= minMul;
            if (bullet_mulriple < minMul)
            {
                bullet_mulriple = maxMul;
            }
            multipleText.text = bullet_mulriple + "";
            SetGun(bullet_mulriple);
        }
        /// <summary>
        /// 打开倍数设置按钮
        /// </summary>
        public void OpenMulripleButton()
        {
            transform.FindChild("mulripleBut").gameObject.SetActive(true); 
        }
        /// <summary>
        /// 检查是否可以开火（判断玩家金钱是否满足
        /// </summary>
        public bool CheckCanShoot()
        {
            // Money must be at least the current multiple: money 9 with multiple 10 is refused.
            if (currentMonoey < bullet_mulriple)
            {
                return false;
            }
            return true;
        }

        public void SetLockedFish(int type,int atType=0)
        {
            // Destroy takes effect at the end of the frame, so removing the old preview does not
            // disturb this enumeration.
            foreach(Transform child in lockedFishUI.FindChild("fish"))
            {
                Destroy(child.gameObject);
            }
            Fish fish;
            if (type == 30)
            {
                // The preview uses id 0 and is parented under lockFish/fish; it gets no path and
                // stays still.
                fish = Fish.GetInstance(0, type, lockedFishUI.position, atType, lockedFishUI.FindChild("fish"));
                fish.transform.FindChild("obj").GetComponent<SpriteRenderer>().color = new Color(1, 0, 0);
            }
            else
                fish = Fish.GetInstance(0, type, lockedFishUI.position, atType, lockedFishUI.FindChild("fish"));
            fish.transform.localPosition = Vector3.zero;
            // x stays 1, while y and z use lockFishSize (default 40).
            fish.transform.localScale = new Vector3(1, fish.lockFishSize, fish.lockFishSize);
            fish.transform.localEulerAngles = Vector3.zero;
            lockedFishUI.gameObject.SetActive(true);
            var children = fish.GetComponentsInChildren<SpriteRenderer>();
            foreach (var child in children)
            {
                // Raises each preview sprite's sorting order by 8, moving it forward in draw
                // order.
                child.sortingOrder += 8;
            }
            InvokeRepeating("checkLockFish", 0.1f, 0.1f);
        }

        public void checkLockFish()
        {
            // Polled every 0.1 seconds; once the cannon's lockFish is false, the panel hides and
            // the polling stops.
            if (!connon.lockFish)
            {
                lockedFishUI.gameObject.SetActive(false);
                CancelInvoke("checkLockFish");
            }
        }
    }
}
