/*
 * Drives one player's cannon: spawning it, aiming it, choosing its bullet kind and firing.
 * GetInstance links the cannon to its platform and marks it as the player's own when the platform
 * index equals the player's logic seat; only that cannon starts a repeating aim loop toward the
 * locked fish. Shoot hands robot fire events to RobotShoot. Otherwise it may build a bullet from a
 * server fire event, aims at the locked fish for local locked shots and turns the cannon. For the
 * own cannon with enough score, it then spawns a bullet and sends a CMD_C_UserFire request.
 * SetGunType, SetSuperPower and CancleSuperPower keep bullectKind at 1 or 3 for the normal kinds
 * and 5 or 7 for the powered ones.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fisherman
{
    public class Connon : MonoBehaviour
    {
        /// <summary>
        /// Animator on the child named bg, found in GetInstance; PlayGunAnim and SetGunImg need it.
        /// </summary>
        private Animator anim;
        public Transform shootPoint;
        /// <summary>
        /// 所属游戏平台
        /// </summary>
        public ShootPlatform platform;
        public AudioClip shootSound;
        /// <summary>
        /// 是否为自己
        /// </summary>
        public bool selfPlayer;
        /// <summary>
        /// Always one of 1, 3, 5 or 7: 1 and 3 go with gun types 0 and 1, and 5 and 7 are their
        /// powered forms.
        /// </summary>
        private int bullectKind = 1;
        [HideInInspector]
        public Fish lockFish;
        [HideInInspector]
        /// <summary>
        /// 0 普通炮 1 炸弹
        /// </summary>
        public int gunType;
        public Image lockFishImg;
        private bool islockFish;
        /// <summary>
        /// Last normalized fire direction. Shoot stores it on every non-robot call and overwrites
        /// it with the aim direction for locked local shots.
        /// </summary>
        public Vector3 shootDir;
        /// <summary>
        /// Loads connon_&lt;id&gt; under the platform's cannon list. The own-seat check registers
        /// the cannon as FishGameManager.myConnon, and only that cannon starts the aim loop. The
        /// rotation rule is inverted between view modes: with the view transformed, view seats
        /// below iViewSeatBase get 180 degrees; without it they get 0 and the others get 180.
        /// </summary>
        public static Connon GetInstance(int id, ShootPlatform plat)
        {
            GameObject obj = ResourcesLoader.instance.Load("connon_" + id, plat.connonList, true);
            obj.name = "connon_" + id;
            Connon c = obj.GetComponent<Connon>();
            c.platform = plat;
            c.anim = obj.transform.FindChild("bg").GetComponent<Animator>();
            c.selfPlayer = false;
            if (plat.index == GameLogicTable.Instance.myInfo.LogicSeat)
            {
                FishGameManager.instance.myConnon = c;
                c.selfPlayer = true;
            }

            if (c.selfPlayer)
            {
                c.LookAtFish();
            }

            int rotType = GameLogicTable.Instance.LogicToViewSeatNoForFish(plat.index);
            if (GameLogicTable.Instance.IsViewTran())
            {
                if (rotType < GameConfig.Instance.iViewSeatBase)
                {
                    c.transform.localEulerAngles = (new Vector3(0, 0, 180f));
                }
                else
                {
                    c.transform.localEulerAngles = (new Vector3(0, 0, 0));
                }
            }
            else
            {
                if (rotType < GameConfig.Instance.iViewSeatBase)
                {
                    c.transform.localEulerAngles = (new Vector3(0, 0, 0f));
                }
                else
                {
                    c.transform.localEulerAngles = (new Vector3(0, 0, 180f));
                }
            }



            return c;
        }

        /// <summary>
        /// 发射指定方向子弹
        /// 机器人交互模式
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="fireNode"></param>
        private void RobotShoot(Vector3 dir,CMD_S_UserFireEvent fireNode)
        {
            // Robot shots take their aim from the server. The direction is only stored, and the
            // angle is the server value negated and scaled by 57.3, the inverse of the conversion
            // Shoot uses for req.angle.
            shootDir = dir.normalized;
            Bullect b = null;
            float angle = Util.instance.GetAngle(dir, Vector3.up, Vector3.right);
            angle = 57.3f * -fireNode.data.angle;
            // The bullet multiple decides the gun type, which updates the idle image and the
            // bullet kind before the fire animation and sound play.
            int gunType = platform.GetGunTypeByBullet(fireNode.data.bullet_mulriple);
            SetGunImg(gunType);
            SetGunType(gunType);
            PlayGunAnim();
            HNAudioManager.Instance.Play(shootSound);

            Connon connon = this.GetComponent<Connon>();
            int rotType = -1;
            // With the view transformed, rotType is the view seat; without it, rotType is the
            // logic platform index. One side of seats gets its bullet angle shifted by 180
            // degrees.
            if(GameLogicTable.Instance.IsViewTran())
            {
                rotType = GameLogicTable.Instance.LogicToViewSeatNoForFish(connon.platform.index);
                if (rotType < GameConfig.Instance.iViewSeatBase)
                {
                    b = Bullect.GetInstance(this, bullectKind, angle, fireNode.data.bullet_id, fireNode.data.bullet_kind);
                    this.transform.localEulerAngles = new Vector3(180f, 0, -angle);
                }
                else
                {
                    b = Bullect.GetInstance(this, bullectKind, 180f + angle, fireNode.data.bullet_id, fireNode.data.bullet_kind);
                    this.transform.localEulerAngles = new Vector3(180f, 0, -angle);
                }
            }
            else
            {
                rotType = connon.platform.index;
                if (rotType < GameConfig.Instance.iViewSeatBase)
                {
                    b = Bullect.GetInstance(this, bullectKind, 180f + angle, fireNode.data.bullet_id, fireNode.data.bullet_kind);
                    this.transform.localEulerAngles = new Vector3(0f, 0, angle);
                }
                else
                {
                    b = Bullect.GetInstance(this, bullectKind, angle, fireNode.data.bullet_id, fireNode.data.bullet_kind);
                    this.transform.localEulerAngles = new Vector3(0f, 0, angle);
                }
            }
            // The platform to update is looked up by that same rotType, so what the index means
            // depends on the view mode.
            ShootPlatform plat = FishGameUI.instance.platforms[rotType];
            plat.SetMulitple(fireNode.data.bullet_mulriple);
        }
        /// <summary>
        /// 发射由指定方向子弹
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="fireNode"></param>
        public void Shoot(Vector3 dir,CMD_S_UserFireEvent fireNode)
        {
            // Any event flagged as robot skips the rest of Shoot.
            if(fireNode!= null && fireNode.data.bIsRobot != 0)
            {
                RobotShoot(dir, fireNode);
                return;
            }

            shootDir = dir.normalized;
            
            // The default angle comes from the given direction, measured against up and right;
            // later blocks may replace it.
            float angle = Util.instance.GetAngle(dir,Vector3.up,Vector3.right);

            //当收到服务器端的子弹处理的时候
            if(fireNode != null)
            {
                // For a server event the angle is rebuilt from the event, and a matching fish id
                // turns it into a locked shot.
                angle = 57.3f * -fireNode.data.angle;
                lockFish = FishManager.instance.GetFishById(fireNode.data.lock_fishid);
                if(lockFish)
                {
                    platform.SetLockedFish(lockFish.kind,lockFish.ex_kind);
                    int rotType = -1;
                    if (GameLogicTable.Instance.IsViewTran())
                    {
                        rotType = GameLogicTable.Instance.LogicToViewSeatNoForFish(this.GetComponent<Connon>().platform.index);
                    }
                    else
                    {
                        rotType = this.GetComponent<Connon>().platform.index;
                    }

                    // The target is flattened to the cannon's z. Seats below iViewSeatBase measure
                    // the angle against down and left instead of up and right.
                    Vector3 shootDir = new Vector3(lockFish.transform.position.x, lockFish.transform.position.y, this.transform.position.z);
                    shootDir = (shootDir - this.transform.position).normalized;
                    if (rotType < GameConfig.Instance.iViewSeatBase)
                    {
                        angle = Util.instance.GetAngle(shootDir, Vector3.down, Vector3.left);
                    }
                    else
                    {
                        angle = Util.instance.GetAngle(shootDir, Vector3.up, Vector3.right);
                    }
                }
                
                // The event's multiple sets the platform display and the gun type. The bullet gets
                // the server's bullet id but this cannon's current bullectKind.
                int gunType = platform.GetGunTypeByBullet(fireNode.data.bullet_mulriple);
                platform.SetMulitple(fireNode.data.bullet_mulriple);
                SetGunImg(gunType);
                SetGunType(gunType);
                PlayGunAnim();
                HNAudioManager.Instance.Play(shootSound);

                Bullect b = Bullect.GetInstance(this, bullectKind, angle, fireNode.data.bullet_id, bullectKind);
            }

            // A locked local shot aims from this cannon at the own cannon's locked fish,
            // preferring its heart transform. If there is no such fish, the shot is cancelled
            // before any turning or firing.
            if (FishManager.instance.lockedFish && fireNode == null )
            {
                if(FishGameManager.instance.myConnon.lockFish == null)
                {
                    return;
                }
                Fish f = FishGameManager.instance.myConnon.lockFish;
                Vector3 point = f.transform.position;
                if (f.heart != null)
                {
                    point = f.heart.position;
                }
                Vector3 shootDir = new Vector3(point.x, point.y, this.transform.position.z);
                shootDir = (shootDir - this.transform.position).normalized;
                this.shootDir = shootDir;
                angle = Util.instance.GetAngle(shootDir, Vector3.up, Vector3.right);
            }

            // Turns the cannon by the same seat and view rules as the bullet rotation in
            // Bullect.GetInstance.
            Connon c = this.GetComponent<Connon>();
            int rotTypes = GameLogicTable.Instance.LogicToViewSeatNoForFish(c.platform.index);
            if (GameLogicTable.Instance.IsViewTran())
            {
                if (rotTypes < GameConfig.Instance.iViewSeatBase)
                {
                    this.transform.localEulerAngles = new Vector3(180f, 0, -angle);
                }
                else
                {
                    this.transform.localEulerAngles = new Vector3(0f, 0, angle);
                }
            }
            else
            {
                if (rotTypes < GameConfig.Instance.iViewSeatBase)
                {
                    this.transform.localEulerAngles = new Vector3(0 , 0, angle);
                }
                else
                {
                    this.transform.localEulerAngles = new Vector3(180f , 0, -angle);
                }
            }
            // Score is read for the player's own logic seat, whichever cannon is firing.
            long my_coin = GameConfig.Instance.fish_score[GameLogicTable.Instance.myInfo.LogicSeat];

            // The own cannon fires only when that score reaches the current multiple: a score of
            // 100 with a multiple of 100 fires, while 99 shows the shortage tip below instead.
            if (selfPlayer && my_coin >= platform.bullet_mulriple)
            {
                PlayGunAnim();
                HNAudioManager.Instance.Play(shootSound);
                // The local id is the shared counter plus one. Bullect.GetInstance writes it back,
                // so consecutive shots count upward.
                GameConfig.Instance.bulletID++;
                Bullect b = Bullect.GetInstance(this, bullectKind, angle, GameConfig.Instance.bulletID, bullectKind);

                //记得任何时候只有当 CMD_C_UserFire.angle bIsRobot = 0  这组条件下才能发射 子弹 
                CMD_C_UserFire req = new CMD_C_UserFire();
                // This is the inverse of the receive-side conversion: an angle of 90 gives about
                // -1.5707 here, and 57.3 times its negation gives back 90 when the event returns.
                req.angle = -angle / 57.3f;
                req.bIsRobot = 0;
                req.bullet_id = b.bid;
                req.bullet_kind = bullectKind;
                req.bullet_mulriple = platform.bullet_mulriple;
                GameConfig.Instance.iBulletMulriple = platform.bullet_mulriple;
                GameConfig.Instance.buttelType = bullectKind;

                
                // The lock id is only filled in when a lock exists; otherwise the request keeps
                // its default.
                if (lockFish)
                {
                    req.lock_fishid = lockFish.fishId;
                }
                GameLogicTable.Instance.ShootRequest(req);
            }

            if(selfPlayer && my_coin < platform.bullet_mulriple)
            {
                FishGameUI.instance.ZiDan_Buzu_show();
            }
        }

        /// <summary>
        /// Gun type 0 plays gun1 and type 1 plays gun2; any other type plays nothing. The object is
        /// switched off first if it is active, so the clip starts from a freshly enabled animator.
        /// </summary>
        private void PlayGunAnim()
        {
            switch(gunType)
            {
                case 0:
                    if (anim.gameObject.transform.gameObject.activeSelf)
                    {
                        anim.gameObject.transform.gameObject.SetActive(false);
                    }
                    anim.gameObject.transform.gameObject.SetActive(true);
                    anim.Play("gun1");
                    break;
                case 1:
                    if (anim.gameObject.transform.gameObject.activeSelf)
                    {
                        anim.gameObject.transform.gameObject.SetActive(false);
                    }
                    anim.gameObject.transform.gameObject.SetActive(true);
                    anim.Play("gun2");
                    break;
            }
        }
        /// <summary>
        /// Switches to the powered kinds, 1 to 5 and 3 to 7. Kinds that are already powered are
        /// left alone, so repeated calls change nothing further.
        /// </summary>
        public void SetSuperPower()
        {
            Debug.LogError("能力炮");
            isSuperPower = true;
            platform.SetSuperPower(true);
            if (bullectKind == 1)
            {
                bullectKind = 5;
            }
            else if (bullectKind == 3)
            {
                bullectKind = 7;
            }

            SetBulType(bullectKind);
        }
        public void CancleSuperPower()
        {
            // Without an active power the call is ignored, so the kind is never switched back
            // twice.
            if(isSuperPower == false)
            {
                return;
            }
            isSuperPower = false;
            platform.SetSuperPower(false);
            if (bullectKind == 7)
            {
                bullectKind = 3;
            }
            else if (bullectKind == 5)
            {
                bullectKind = 1;
            }

            SetBulType(bullectKind);
        }
        private bool isSuperPower;
        /// <summary>
        /// 设置炮台图片
        /// </summary>
        /// <param name="type"></param>
        public void SetGunImg(int type)
        {
            // Shows the idle frame for gun types 0 and 1, enabling the animator object first if
            // needed; type 2 changes nothing.
            switch (type)
            {
                case 0:
                    if(!anim.gameObject.transform.gameObject.activeSelf)
                    {
                        anim.gameObject.transform.gameObject.SetActive(true);
                    }
                    anim.Play("gun1_stop");
                    break;
                case 1:
                    if (!anim.gameObject.transform.gameObject.activeSelf)
                    {
                        anim.gameObject.transform.gameObject.SetActive(true);
                    }
                    anim.Play("gun2_stop");
                    break;
                case 2:
                    break;
            }
        }
        /// <summary>
        /// 设置炮弹类型
        /// </summary>
        /// <param name="type"></param>
        public void SetGunType(int type)
        {
            // Maps the gun type to a bullet kind while keeping the power state: powered kind 5
            // switched to type 1 becomes 7, and 7 switched to type 0 becomes 5. Type 2 only
            // records gunType.
            gunType = type;
            switch (type)
            {
                case 0:
                    int btype = 1;

                    // A powered kind 5 or 7 stays powered as 5; a normal kind becomes 1.
                    if (bullectKind == 7 || bullectKind == 5)
                    {
                        btype = 5;
                    }
                   
                    SetBulType(btype);
                    break;
                case 1:

                    btype = 3;
                    if (bullectKind == 5 || bullectKind == 7)
                    {
                        btype = 7;
                    }

                    SetBulType(btype);
                    break;
                case 2:
                    break;
            }
        }
        /// <summary>
        /// 设置炮弹种类
        /// </summary>
        /// <param name="kind"></param>
        private void SetBulType(int kind)
        {
            // Rounds each kind up to the odd kind of its pair: 0 and 1 give 1, 2 and 3 give 3, 4
            // and 5 give 5, and 6 and 7 give 7. Any other value leaves bullectKind unchanged.
            switch (kind)
            {
                case 0:
                    bullectKind = 1;
                    break;
                case 1:
                    bullectKind = 1;
                    break;
                case 2:
                    bullectKind = 3;
                    break;
                case 3:
                    bullectKind = 3;
                    break;
                case 4:
                    bullectKind = 5;
                    break;
                case 5:
                    bullectKind = 5;
                    break;
                case 6:
                    bullectKind = 7;
                    break;
                case 7:
                    bullectKind = 7;
                    break;
                default:
                    break;
            }
        }
        private void LookAtFish()
        {
            // The first aim update comes after one second, then one every 0.1 seconds for as long
            // as the component is active.
            InvokeRepeating("DoLookAtFish",1f, 0.1f);
        }

        private void DoLookAtFish()
        {
            // Aims at the heart transform when there is one and shows the lock image. The angle
            // here always uses up and right, whatever the seat.
            if(selfPlayer && lockFish)
            {
                Vector3 point = lockFish.transform.position;
                if (lockFish.heart != null)
                {
                    point = lockFish.heart.position;
                }
                Vector3 targetPoint = new Vector3(point.x,point.y, this.transform.position.z);
                Vector3 shootDir = (targetPoint - this.transform.position).normalized;
                float angle = Util.instance.GetAngle(shootDir, Vector3.up, Vector3.right);
                this.transform.localEulerAngles = new Vector3(0, 0, angle);
                lockFishImg.gameObject.SetActive(true);
                // The fill is the distance over 15 units, so a fish 7.5 units away shows half.
                // Image clamps the fill at 1 for 15 units or more.
                lockFishImg.fillAmount = Vector2.Distance(this.transform.position,targetPoint) / 15;
            }
            else
            {
                lockFishImg.gameObject.SetActive(false);
            }
        }
    }
}
