/*
 * Drives one player's cannon: creation, aiming, firing, bullet kind and gun look. GetInstance
 * loads the cannon under a platform, marks it as the local player's when the seat matches, starts
 * lock aiming for that cannon and turns it by view seat. Shoot takes server fire events and local
 * clicks (null fireNode). Robot events go to RobotShoot; other events spawn the reported bullet
 * and update gun and multiplier. Afterwards the local cannon runs Fashishoot when its displayed
 * money covers the multiplier; Fashishoot spawns a bullet, sends CMD_C_UserFire and deducts the
 * money. bullectKind moves between plain and super forms through SetGunType, SetSuperPower and
 * CancleSuperPower, each passing through SetBulType.
 */
using System.Collections;
using UnityEngine;
using Tools;
using UnityEngine.UI;

namespace BelveNia
{
    public class Connon : MonoBehaviour {
        public static Connon GetInstance(int id, ShootPlatform plat)
        {
            GameObject connon = ResourcesLoader.instance.Load("connon_" + id, plat.connonList,true);
            connon.name = "connon_" + id;
            Connon script = connon.GetComponent<Connon>();
            script.platform = plat;
            // The bg child's Animator plays the gun clips in PlayGunAnim and SetGunImg, which
            // dereference it.
            script.anim = connon.transform.FindChild("bg").GetComponent<Animator>();
            script.selfPlayer = false;
            //如果是自己的位置
            if (plat.index == GameLogicTable.Instance.myInfo.LogicSeat)
            {
                FishGameManager.instance.myConnon = script;
                script.selfPlayer=  true;
            }
            if (script.selfPlayer)
            {
                script.LookAtFish();
            }
            int viewSeat = GameLogicTable.Instance.LogicToViewSeatNoForFish(plat.index);
            // Low view seats get 180 degrees when the view is transformed and 0 otherwise. High
            // seats get the reverse, matching the bullet orientation in Bullect.GetInstance.
            if (GameLogicTable.Instance.IsViewTran())
            {
                if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                {
                    script.transform.localEulerAngles = new Vector3(0, 0, 180);
                }
                else
                {
                    script.transform.localEulerAngles = new Vector3(0, 0, 0);
                }
            }
                
            else
            {
				if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase) {
					script.transform.localEulerAngles = new Vector3(0,0,0);
				}else{
					script.transform.localEulerAngles = new Vector3(0,0,180);
				}
			}
            return script;
        }
        private Animator anim;
        /// <summary>
        /// 子弹开始射击的位置
        /// </summary>
        public Transform shootPoint;
        /// <summary>
        /// 炮台上的位置
        /// </summary>
        public ShootPlatform platform;
        /// <summary>
        /// 锁定的鱼
        /// </summary>
        [HideInInspector]
        public Fish lockFish;
        /// <summary>
        /// 开炮的 音效
        /// </summary>
        public AudioClip shootSound;
        /// <summary>
        /// True only for the local player's cannon. It gates lock aiming, the money check and
        /// sending fire requests.
        /// </summary>
        public bool selfPlayer = false;
        [HideInInspector]
        public int gunType;

        /// <summary>
        /// Cleared at the end of Fashishoot and set again by Connonbg.ShootButtel.
        /// </summary>
        public bool isCanShoot = true;
        //子弹类型
        private int bullectKind = 1;//需要发给服务器
		//锁定鱼的图标
		public Image lockFishBuff;


		//射击的方向
		public Vector3 shootDir;
        /** 是否为炸弹炮*/
        bool isSuperPower = false;

        /// <summary>
        /// 机器人的射击方法
        /// </summary>
        /// <param name="dir">Dir.</param>
        /// <param name="fireNode">Fire node.</param>
        private void RobotShoot(Vector3 dir, CMD_S_UserFireEvent fireNode)
        {
            // The angle from GetAngle is overwritten by the server's value. The server value is
            // the inverse of Fashishoot's -angle / 57.3; for example, 0.5 becomes -28.65 degrees.
            shootDir = dir.normalized;

            float angle = Util.instance.GetAngle(dir, Vector3.up, Vector3.right);
            angle = 57.3f * -fireNode.data.angle;


            // The gun type follows the bullet multiplier, and SetGunType then resets bullectKind
            // to match that gun.
            int index = platform.GetGunTypeByBullet(fireNode.data.bullet_mulriple);
            SetGunImg(index);
            SetGunType(index);
            PlayGunAnim();
            HNBehaviourSingleton<HNAudioManager>.Instance.Play(shootSound, false, 0.3f);
            Bullect _bulletScript = null;
            Connon myConnon = gameObject.GetComponent<Connon>();
            int viewSeat = -1;
            // In the transformed view the high seat group gets the bullet angle plus 180;
            // otherwise the low group does. In the untransformed branch viewSeat is the raw
            // platform index.
            if (GameLogicTable.Instance.IsViewTran())
            {
                viewSeat = GameLogicTable.Instance.LogicToViewSeatNoForFish(myConnon.platform.index);
                if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                {
                    _bulletScript = Bullect.GetInstance(this, bullectKind, angle, fireNode.data.bullet_id,fireNode.data.bullet_kind);
                    transform.localEulerAngles = new Vector3(180, 0, -angle);
                }
                else
                {
                    _bulletScript = Bullect.GetInstance(this, bullectKind, 180 + angle, fireNode.data.bullet_id, fireNode.data.bullet_kind);
                    transform.localEulerAngles = new Vector3(180, 0, -angle);
                }
                
            }
            else
            {
                viewSeat = myConnon.platform.index;
                if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                {
                    _bulletScript = Bullect.GetInstance(this, bullectKind, 180 + angle, fireNode.data.bullet_id, fireNode.data.bullet_kind);
                    transform.localEulerAngles = new Vector3(0, 0, angle);
                }
                else
                {
                    _bulletScript = Bullect.GetInstance(this, bullectKind, angle, fireNode.data.bullet_id,fireNode.data.bullet_kind);
                    transform.localEulerAngles = new Vector3(0, 0, angle);
                }
            }
            // viewSeat picks the platform whose multiplier display is updated.
            ShootPlatform plat = FishGameUI.instance.platforms[viewSeat];
            plat.SetMulitple(fireNode.data.bullet_mulriple); 
        }
        //开炮
        public void Shoot(Vector3 dir,CMD_S_UserFireEvent fireNode)
        {
			//robot
            if (fireNode != null && fireNode.data.bIsRobot != 0)
            {
                RobotShoot(dir, fireNode);
                return;
            }
            shootDir = dir.normalized;

           float angle = Util.instance.GetAngle (dir, Vector3.up, Vector3.right);
            // For a server event the angle comes from the event. If the locked fish id resolves,
            // the angle is recomputed from this cannon toward that fish, with down and left
            // reference axes for low seats.
            if (fireNode != null)
            {
                angle = 57.3f * -fireNode.data.angle;
                lockFish = FishManager.instance.GetFishById(fireNode.data.lock_fishid);
                if(lockFish)
                {
                    platform.SetLockedFish(lockFish.kind, lockFish.ex_kind);
                    int viewSeat = -1;
                    if (GameLogicTable.Instance.IsViewTran())
                    {
                        viewSeat = GameLogicTable.Instance.LogicToViewSeatNoForFish(GetComponent<Connon>().platform.index);
                    }
                    else
                    {
                        viewSeat = GetComponent<Connon>().platform.index;
                    }
                    Vector3 vdir = new Vector3(lockFish.transform.position.x, lockFish.transform.position.y,transform.position.z)-transform.position;
                    vdir = vdir.normalized;
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                    {
                        angle = Util.instance.GetAngle(vdir, Vector3.down, Vector3.left);
                    }
                    else
                    {
                        angle = Util.instance.GetAngle(vdir, Vector3.up, Vector3.right);
                    }

                }
                // Normalises the event's bullet kind to one of four base kinds, which is used for
                // both the prefab and the kind.
                int bulKind = SetBulType(fireNode.data.bullet_kind);

                int index = platform.GetGunTypeByBullet(fireNode.data.bullet_mulriple);
                platform.SetMulitple(fireNode.data.bullet_mulriple);
                SetGunImg(index);
                SetGunType(index);
                PlayGunAnim();
                HNBehaviourSingleton<HNAudioManager>.Instance.Play(shootSound, false, 0.3f);
                // Spawns the bullet with the server's bullet id, which Bullect.GetInstance also
                // stores as the latest id.
                Bullect bulletScript = Bullect.GetInstance(this, bulKind, angle, fireNode.data.bullet_id, bulKind);
 
            }

           // The cannon turns to the angle for server events and for local clicks without a
           // FishManager lock. A local click with a lock aims at myConnon's locked fish instead,
           // and returns early if that cannon has no lock.
           if (!FishManager.instance.lockedFish||fireNode!=null)
            {
                
                Connon myConnon = GetComponent<Connon>();
                int viewSeat = GameLogicTable.Instance.LogicToViewSeatNoForFish(myConnon.platform.index);
                if (GameLogicTable.Instance.IsViewTran())
                {
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                    {
                        transform.localEulerAngles = new Vector3(180, 0, -angle);
                    }
                    else
                    {
                        transform.localEulerAngles = new Vector3(0, 0, angle);
                    }
                }
                else
                {
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                    {
                        transform.localEulerAngles = new Vector3(0, 0, angle);
                    }
                    else
                    {
                        transform.localEulerAngles = new Vector3(180, 0, -angle);
                    }
                }
			} else {
                if (FishGameManager.instance.myConnon.lockFish == null)
                {
                    return;
                }
                Fish fish = FishGameManager.instance.myConnon.lockFish;
				Vector3 vdir = new Vector3 (fish.transform.position.x, fish.transform.position.y,transform.position.z) - transform.position;
				vdir = vdir.normalized;
				shootDir = vdir;
				angle = Util.instance.GetAngle (vdir, Vector3.up, Vector3.right);
			}
            // Money is parsed from the local player's label text. If parsing fails, TryParse
            // leaves 0, so any positive multiplier shows the shortage tip.
            int viewSeat1 = -1;
            if (GameLogicTable.Instance.IsViewTran())
            {
                viewSeat1 = GameLogicTable.Instance.LogicToViewSeatNoForFish(GameLogicTable.Instance.myInfo.LogicSeat);
            }
            else
            {
                viewSeat1 = GameLogicTable.Instance.myInfo.LogicSeat;
            }
            ShootPlatform plat = FishGameUI.instance.platforms[viewSeat1];
            long selfMoney = -1;
            long.TryParse(plat.moneyLabel.text.ToString(),out selfMoney);
            // The coroutine is started by name, and the angle is passed as its single argument.
            if (selfPlayer&& selfMoney >= platform.bullet_mulriple)
            {//如果是自己 射击
                StartCoroutine("Fashishoot", angle);
            }

            if (selfPlayer && selfMoney < platform.bullet_mulriple)
            {
                FishGameUI.instance.ZiDan_Buzu_show();
            }
        }

        /// <summary>
        /// 射击的方法
        /// </summary>
        private IEnumerator Fashishoot(float angle)
        {
            // Money is read before the wait, so the deduction below uses the value from the start
            // of the coroutine.
            int viewSeat1 = -1;
            if (GameLogicTable.Instance.IsViewTran())
            {
                viewSeat1 = GameLogicTable.Instance.LogicToViewSeatNoForFish(GameLogicTable.Instance.myInfo.LogicSeat);
            }
            else
            {
                viewSeat1 = GameLogicTable.Instance.myInfo.LogicSeat;
            }
            ShootPlatform plat = FishGameUI.instance.platforms[viewSeat1];
            long selfMoney = -1;
            long.TryParse(plat.moneyLabel.text.ToString(), out selfMoney);

            // Yields once before firing, so the shot happens after the calling frame.
            yield return new WaitForSeconds(0);
			PlayGunAnim ();
			HNBehaviourSingleton<HNAudioManager>.Instance.Play(shootSound, false, 0.3f);
			// Increments the shared id first, so this bullet's id is one past the last id any
			// Bullect.GetInstance stored.
			HNSingleton<GameConfig>.Instance.bulletID++;//子弹的id
			Bullect bul = Bullect.GetInstance (this,bullectKind,angle,HNSingleton<GameConfig>.Instance.bulletID,bullectKind);
            HNSingleton<GameConfig>.Instance.isShootOver = false;
            if (selfPlayer) {
				CMD_C_UserFire shootNode = new CMD_C_UserFire();
				// Converts degrees back to the negated radians that Shoot and RobotShoot decode;
				// for example, -28.65 gives 0.5.
				shootNode.angle = -angle / 57.3f;
                shootNode.bIsRobot = 0;
				shootNode.bullet_id = bul.bid;
				shootNode.bullet_kind = bullectKind;
				shootNode.bullet_mulriple = platform.bullet_mulriple;
                HNSingleton<GameConfig>.Instance.buttelType = bullectKind;
				if (lockFish) {
					shootNode.lock_fishid = lockFish.fishId;
				}
                // The spend is added to iShopMoney, and the displayed money is lowered locally
                // right after the request is sent.
                HNSingleton<GameConfig>.Instance.iShopMoney += platform.bullet_mulriple;
                HNSingleton<GameConfig>.Instance.iBulletMulriple = platform.bullet_mulriple;
                //发送射击请求
                GameLogicTable.Instance.ShootRequest(shootNode);
                plat.SetMoney(selfMoney - platform.bullet_mulriple);
            }
            //射击冷却
            plat.connon.isCanShoot = false;
        }

        //播放开炮动画
        private void PlayGunAnim()
        {
            // Turning the bg object off and on restarts its Animator before the clip plays. Any
            // other gun type plays nothing.
            switch(gunType)
            {
                case (int)GameConfig.GunType.GT_LOW:
                    if (anim.transform.gameObject.activeSelf)
                    {
                        anim.transform.gameObject.SetActive(false);
                    }
                    anim.transform.gameObject.SetActive(true);
                    anim.Play("gun1");
                    break;
                case (int)GameConfig.GunType.GT_HIGH:
                    if (anim.transform.gameObject.activeSelf)
                    {
                        anim.transform.gameObject.SetActive(false);
                    }
                    anim.transform.gameObject.SetActive(true);
                    anim.Play("gun2");
                    break;
            }
        }

        //设置能力炮
        public void SetSuperPower()
        {
            Debug.LogError("能力炮");
            platform.SetSuperPower(true);
            isSuperPower = true;
            // Only plain low and high kinds switch to their super forms. Other kinds go unchanged
            // to SetBulType, which folds cross and split kinds into their base kinds.
            if (bullectKind == (int)GameConfig.BulletType.BT_LOW)
            {
                bullectKind = (int)GameConfig.BulletType.BT_LOW_SPARAE;
            }
            else if (bullectKind == (int)GameConfig.BulletType.BT_HIGH)
            {
                bullectKind = (int)GameConfig.BulletType.BT_HIGH_SPARAE;
            }
            bullectKind = SetBulType(bullectKind);
        }

        //取消能力炮
        public void CancleSuperPower()
        {
            if (!isSuperPower)
            {
                return;
            }
            platform.SetSuperPower(false);
            isSuperPower = false;
            if (bullectKind == (int)GameConfig.BulletType.BT_HIGH_SPARAE)
            {
                bullectKind = (int)GameConfig.BulletType.BT_HIGH;
            }
            else if (bullectKind == (int)GameConfig.BulletType.BT_LOW_SPARAE)
            {
                bullectKind = (int)GameConfig.BulletType.BT_LOW;
            }
            bullectKind = SetBulType(bullectKind);
        }
 
        //设置炮台的图片
        public void SetGunImg(int type)
        {
            // Plays the resting clip for the gun type, activating bg first if needed. GT_ALL and
            // unknown types change nothing.
            switch(type)
            {
                case (int)GameConfig.GunType.GT_LOW:
                    if (!anim.transform.gameObject.activeSelf)
                    {
                        anim.transform.gameObject.SetActive(true);
                    }
                    anim.Play("gun1_stop");
                    break;
                case (int)GameConfig.GunType.GT_HIGH:
                    if (!anim.transform.gameObject.activeSelf)
                    {
                        anim.transform.gameObject.SetActive(true);
                    }
                    anim.Play("gun2_stop");
                    break;
                case (int)GameConfig.GunType.GT_ALL:
                    break;
            }
        }

        //设置射击的炮类型
        public void SetGunType(int type)
        {
            gunType = type;
            // Keeps the super state across gun changes. For example, switching to low from
            // BT_HIGH_SPARAE gives BT_LOW_SPARAE, while a plain kind gives BT_LOW.
            switch (type)
            {
                case (int)GameConfig.GunType.GT_LOW:
                    int num1 = (int)GameConfig.BulletType.BT_LOW;
                    if (bullectKind == (int)GameConfig.BulletType.BT_HIGH_SPARAE || bullectKind == (int)GameConfig.BulletType.BT_LOW_SPARAE)
                    {
                        num1 = (int)GameConfig.BulletType.BT_LOW_SPARAE;
                    }
                    bullectKind = SetBulType(num1);
                    break;
                case (int)GameConfig.GunType.GT_HIGH:
                    int num = (int)GameConfig.BulletType.BT_HIGH;
                    if (bullectKind == (int)GameConfig.BulletType.BT_LOW_SPARAE || bullectKind == (int)GameConfig.BulletType.BT_HIGH_SPARAE)
                    {
                        num = (int)GameConfig.BulletType.BT_HIGH_SPARAE;
                    }
                    bullectKind = SetBulType(num);
                    break;
                case (int)GameConfig.GunType.GT_ALL:
                    break;
            }
        }

        /// <summary>
        /// 设置子弹属性
        /// </summary>
        /// <returns>The bul type.</returns>
        /// <param name="kind">Kind.</param>
        private int SetBulType(int kind)
        {
            // Folds cross kinds into low and split kinds into high, in both plain and super form.
            // Any other value returns 0.
            int realKind = 0;
            switch (kind)
            {
                case (int)GameConfig.BulletType.BT_CROSS:
                case (int)GameConfig.BulletType.BT_LOW:
                    realKind = (int)GameConfig.BulletType.BT_LOW;
                    break;
                case (int)GameConfig.BulletType.BT_SPLIT:
                case (int)GameConfig.BulletType.BT_HIGH:
                    realKind = (int)GameConfig.BulletType.BT_HIGH;
                    break;
                case (int)GameConfig.BulletType.BT_CROSS_SPARAE:
                case (int)GameConfig.BulletType.BT_LOW_SPARAE:
                    realKind = (int)GameConfig.BulletType.BT_LOW_SPARAE;
                    break;
                case (int)GameConfig.BulletType.BT_SPLIT_SPARAE:
                case (int)GameConfig.BulletType.BT_HIGH_SPARAE:
                    realKind = (int)GameConfig.BulletType.BT_HIGH_SPARAE;
                    break;
                default:
                    break;
            }
            return realKind;
        }

        /// <summary>
        /// 计算鱼位置
        /// </summary>
		private void LookAtFish()
        {
			// Aim polling starts 1 second after creation and then repeats every 0.1 seconds.
			InvokeRepeating ("DoLookAtFish", 1, 0.1f);
		}

		//计算鱼位置
		private void DoLookAtFish()
		{
			// Turns the cannon toward the locked fish on the cannon's own z, and fills the lock
			// icon by distance over 18. For example, 9 units gives 0.5, and fillAmount clamps at 1
			// beyond 18.
			if (selfPlayer && lockFish) {
				Vector3 vdir = new Vector3 (lockFish.transform.position.x, lockFish.transform.position.y,transform.position.z) - transform.position;
				vdir = vdir.normalized;
				float angle = Util.instance.GetAngle (vdir, Vector3.up, Vector3.right);
				transform.localEulerAngles = new Vector3 (0, 0, angle);
				lockFishBuff.gameObject.SetActive (true);
				lockFishBuff.fillAmount = Vector2.Distance (transform.position, lockFish.transform.position) / 18;
			} else {
				lockFishBuff.gameObject.SetActive (false);
			}
		}
    }
}
