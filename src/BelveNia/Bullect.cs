/*
 * Creates, moves and bounces a fired bullet. GetInstance loads a bullet object under the scene's
 * bullet list and places it at the cannon's shoot point, on the fish list's z. It turns the bullet
 * according to seat and view transform, then copies the lock target, id and kind from the caller.
 * Each frame while shoot is set, Update runs the edge bounce and far-off-screen destroy first. It
 * then hands the bullet to FishManager for the hit test and moves it toward the locked fish or
 * along its own up axis.
 */
using System;
using UnityEngine;
using Tools;

namespace BelveNia
{
	public class Bullect : MonoBehaviour {
		/// <summary>
		/// Cannon that fired this bullet. CheckDestory removes the bullet as soon as this is null,
		/// and its platform index picks the seat used for the bounce axes.
		/// </summary>
		public Connon myConnon;
		public int speed = 5;
		/// <summary>
		/// Recomputed every frame in Update, so it only holds the latest movement direction.
		/// </summary>
		private Vector3 dir;
		public int bid;
		/// <summary>
		/// While set and not dead, the bullet homes on this fish instead of flying straight.
		/// </summary>
		public Fish lockFish;
		public int bKind;
		/// <summary>
		/// Update does nothing until this is true; GetInstance sets it.
		/// </summary>
		public bool shoot = false;
        private Vector3 startPos;

        public static Bullect GetInstance(Connon connon,int id,float angle,int bullet_id, int realKind)
        {
            // The prefab is chosen by kind id; for example, id 2 loads an object named bullet_2.
            GameObject bullect = ResourcesLoader.instance.Load("bullet_" + id, FishGameScene.instance.bulletList,true);
            bullect.name = ("bullet_" + id);
			Bullect script = bullect.GetComponent<Bullect> ();

			// x and y come from the shoot point, and z from the fish list, so bullet and fish
			// share the same z.
			bullect.transform.position = new Vector3 (connon.shootPoint.position.x,connon.shootPoint.position.y,FishGameScene.instance.fishList.position.z);
			script.shoot = true;
			script.myConnon = connon;
			// Seats below iViewSeatBase and the rest face opposite ways, and IsViewTran swaps
			// which group gets the flipped pose. The flip is 180 degrees about x with the z angle
			// negated.
			int viewSeat = GameLogicTable.Instance.LogicToViewSeatNoForFish(connon.platform.index);
			if(GameLogicTable.Instance.IsViewTran()){
                if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                {
                    script.transform.localEulerAngles = new Vector3(180, 0, -angle);
                }else{
					script.transform.localEulerAngles = new Vector3(0,0,angle);
				}
			}else{
				if(viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase) {
					script.transform.localEulerAngles = new Vector3(0,0,angle);
				}else{
					script.transform.localEulerAngles = new Vector3(180,0,-angle);
				}
			}

			if (connon.lockFish) {
				script.lockFish = connon.lockFish;
			}
			script.bid = bullet_id;
			script.bKind = realKind;
            // Stores this as the latest bullet id. Connon.Fashishoot increments the counter before
            // each local shot, so ids passed in from server events also move that counter.
            HNSingleton<GameConfig>.Instance.bulletID= bullet_id;//子弹id
			return script;
		}

        void Start()
        {
             startPos = transform.position;//子弹创建的位置
        }
		// Update is called once per frame
		void Update () {
			// The edge check runs before the hit test and move. Destroy takes effect at the end of
			// the frame, so CheckFish and the move still run once after it.
			if(shoot){
				//判断是生否打到屏幕外面
				CheckDestory();
				//检测鱼
				CheckFish();
				// With a dead or missing fish, the bullet falls back to its own up axis, which the
				// edge bounces rotate.
				if (lockFish && !lockFish.isDead) {
					dir = (lockFish.transform.position - this.transform.position).normalized;
				} else {
					dir = this.transform.up;
				}
                try
                {
                    // The speed is a fixed 10 world units per second, scaled by frame time.
                    transform.Translate(dir * Time.deltaTime * 10,Space.World);
                }catch(Exception)
                {
                    Debug.LogError("子弹移动出现问题");
                    Destroy(this.gameObject);
                }
			}
		}
        /// <summary>
        /// 检测碰撞
        /// </summary>
        private void CheckFish()
        {
             // Hit detection and its outcome are left wholly to FishManager, which receives this
             // bullet.
             FishManager.instance.BullectHitReq(this);
        }
        /// <summary>
        /// 销毁子弹
        /// </summary>
		private void CheckDestory()
		{
			// A bullet whose cannon is gone is removed at once, before the seat lookup below would
			// dereference the cannon.
			if(myConnon == null)
			{
				Destroy(gameObject);
				return;
			}
			// The position is tested in the scene camera's screen pixels. The four edges are
			// checked separately, so at a corner two bounces can apply in one frame.
			Vector3 ScreenPos = FishGameUI.instance.sceneCamera.WorldToScreenPoint (transform.position);
			Bullect bullectScript = transform.GetComponent<Bullect>();

			//鱼所在的视图位置
			int viewSeat = GameLogicTable.Instance.LogicToViewSeatNoForFish (bullectScript.myConnon.platform.index);
			// The dot product of the up axis with an edge axis is the cosine of the angle between
			// them. Acos turns it into degrees, and turning by minus twice that about z mirrors
			// the heading. For an unflipped bullet checked against Vector3.up: up 30 degrees left
			// of vertical gives 30, and the -60 turn leaves it 30 degrees right.
			float angle = 0;
			if (ScreenPos.x < 0) {
                // Leaving the screen drops the lock, but only for the local player's own bullets.
                if (lockFish && myConnon.selfPlayer) {
                    FishManager.instance.SetLockFish(null);
                }
                if (GameLogicTable.Instance.IsViewTran())
                {
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                    {
						angle = Vector3.Dot(transform.up,-Vector3.up);
					}else{
						angle = Vector3.Dot(transform.up,Vector3.up);
					}
				}else{
					if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase) {
						angle = Vector3.Dot(transform.up,Vector3.up);
					}
					else {
						angle = Vector3.Dot(transform.up,-Vector3.up);
					}
				}
                angle = Mathf.Acos(angle)*Mathf.Rad2Deg;
				transform.Rotate(Vector3.forward,-angle*2);
			}
			// Right edge: same bounce, with each reference axis the opposite of the left edge's.
			if (ScreenPos.x > Screen.width) {
                if (lockFish && myConnon.selfPlayer) {
                    FishManager.instance.SetLockFish(null);
				}
                if (GameLogicTable.Instance.IsViewTran())
                {
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                    {
						angle = Vector3.Dot(transform.up,Vector3.up);
					}else{
						angle = Vector3.Dot(transform.up,-Vector3.up);
					}
				}else{
					if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase) {
						angle = Vector3.Dot(transform.up,-Vector3.up);
					}
					else {
						angle = Vector3.Dot(transform.up,Vector3.up);
					}
				}
                angle = Mathf.Acos(angle) * Mathf.Rad2Deg;
				transform.Rotate(Vector3.forward,-angle*2);
			}
			// Bottom and top edges measure against the x axis instead of y.
			if (ScreenPos.y < 0) {
                if (lockFish && myConnon.selfPlayer) {
                    FishManager.instance.SetLockFish(null);
				}
                if (GameLogicTable.Instance.IsViewTran()) {
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase) {
						angle = Vector3.Dot(transform.up,Vector3.right);
					}else{
						angle = Vector3.Dot(transform.up,-Vector3.right);
					}
				}else{
					if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase) {
						angle = Vector3.Dot(transform.up,-Vector3.right);
					}
					else{
						angle = Vector3.Dot(transform.up,Vector3.right);
					}
				}
                angle = Mathf.Acos(angle) * Mathf.Rad2Deg;
				transform.Rotate(Vector3.forward,-angle*2);
			}
			if (ScreenPos.y > Screen.height) {
                if (lockFish && myConnon.selfPlayer)
                {
                    FishManager.instance.SetLockFish(null);
				}
                if (GameLogicTable.Instance.IsViewTran()) {
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase) {
						angle = Vector3.Dot(transform.up,-Vector3.right);
					}else{
						angle = Vector3.Dot(transform.up,Vector3.right);
					}
				}else{
					if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase) {
						angle = Vector3.Dot(transform.up,Vector3.right);
					}
					else{
						angle = Vector3.Dot(transform.up,-Vector3.right);
					}
				}
                angle = Mathf.Acos(angle) * Mathf.Rad2Deg;
				transform.Rotate(Vector3.forward,-angle*2);
			}

			//销毁操作 超出屏幕太远
			if (ScreenPos.x < -5000 || ScreenPos.x > Screen.width + 5000 
                || ScreenPos.y < -5000  || ScreenPos.y > Screen.height +5000) {
				Destroy(this.gameObject);
			}
		}
				

	}
}
