/*
 * Drives one player's cannon: turning, gun and bullet kind, firing animation and sound, and
 * spawning bullets. GetInstance loads the cannon onto a platform. Only the local player's cannon
 * is marked selfPlayer, registered as FishGameManager.myConnon and given a repeating aim loop.
 * Shoot handles fire events from the server: robot events go to RobotShoot, and others use the
 * event's angle or its locked fish. With a null event, the local player fires. That path aims at
 * the locked fish when lock mode is on and checks the money label. It deducts the bet, spawns a
 * bullet and sends a CMD_C_UserFire request.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace WuKongWithSeaEx
{
	public class Connon : MonoBehaviour
	{
		public Transform shootPoint;
		public ShootPlatform platform;
		public AudioClip shootSound;

		/// <summary>
		/// 是否为自己的炮台
		/// </summary>
		public bool selfPlayer;

		[HideInInspector]
		public Fish lockFish;

		/// <summary>
		/// Normalised by SetBulType to 1, 3, 5 or 7. Kinds 5 and 7 are the super-power forms of 1
		/// and 3.
		/// </summary>
		private int bullectKind = 1;
		/// <summary>
		/// 0 or 1. This picks the gun1 or gun2 animation clips, and any other value plays nothing.
		/// </summary>
		private int gunType;

		public Image lockFishImg;

		public Vector3 shootDir;

		private bool isSuperPower;

		Animator anim;

		static public Connon GetInstance (int id, ShootPlatform plat)
		{
			GameObject obj = ResourcesLoader.instance.Load ("connon_" + id, plat.connonList, true);
			obj.name = "connon_" + id;
			Connon c = obj.GetComponent<Connon> ();
			c.platform = plat;
			c.anim = obj.transform.FindChild ("bg").GetComponent<Animator> ();
			c.selfPlayer = false;

			// Whether this is the local cannon comes from comparing the player's logic seat with
			// the platform index. Shoot later reads myConnon.lockFish as the lock target.
			if ((GameLogicTable.Instance.myInfo.LogicSeat) == plat.index) {
				FishGameManager.instance.myConnon = c;

				c.selfPlayer = true;
			}

			if (c.selfPlayer) {
				
				c.LookAtFish ();
			}


			int kind = GameLogicTable.Instance.LogicToViewSeatNoForFish (plat.index);

			// The two branches mirror each other: the same view seat gets the opposite rotation
			// depending on IsViewTran.
			if (GameLogicTable.Instance.IsViewTran ()) {
				if (kind < Tools.HNSingleton<GameConfig>.Instance.iViewSeatBase) {
					c.transform.localEulerAngles = new Vector3 (0, 0, 180);
				} else {
					c.transform.localEulerAngles = new Vector3 (0, 0, 0);
				}
			} else {

				if (kind < Tools.HNSingleton<GameConfig>.Instance.iViewSeatBase) {
					c.transform.localEulerAngles = new Vector3 (0, 0, 0);
				} else {
					c.transform.localEulerAngles = new Vector3 (0, 0, 180);
				}
			}


			return c;
		}


		/// <summary>
		/// 机器人开炮
		/// </summary>
		/// <param name="dir">Dir.</param>
		/// <param name="fireNode">Fire node.</param>
		void RobotShoot (Vector3 dir, CMD_S_UserFireEvent fireNode)
		{
			shootDir = dir.normalized;
			float angle = Util.instance.GetAngle (dir, Vector3.up, Vector3.right);

			// The direction only sets shootDir. The rotation uses the server angle, scaled by 57.3
			// and negated, the inverse of the conversion used for outgoing requests.
			angle = 57.3f * -fireNode.data.angle;

			int gunImgType = platform.GetGunTypeByBullet (fireNode.data.bullet_mulriple);

			SetGunImg (gunImgType);

			SetGunType (gunImgType);

			PlayGunAnim ();

			Tools.HNBehaviourSingleton<HNAudioManager>.Instance.Play (shootSound, false, 0.3f);

			Bullect bullect = null;
			Connon mIsMyConnon = GetComponent<Connon> ();

			// With IsViewTran, the seat is the view seat, and the lower view seats fire at the
			// plain angle. Without it, the seat is the logic index, and the lower seats add 180
			// degrees to the bullet angle.
			int seatNo = -1;
			if (GameLogicTable.Instance.IsViewTran ()) {
				seatNo = GameLogicTable.Instance.LogicToViewSeatNoForFish (mIsMyConnon.platform.index);
				if (seatNo < Tools.HNSingleton<GameConfig>.Instance.iViewSeatBase) {
					bullect = Bullect.GetInstance (this, bullectKind, angle, fireNode.data.bullet_id, fireNode.data.bullet_kind);

					transform.localEulerAngles = new Vector3 (180, 0, -angle);
				} else {
					bullect = Bullect.GetInstance (this, bullectKind, 180 + angle, fireNode.data.bullet_id, fireNode.data.bullet_kind);
					transform.localEulerAngles = new Vector3 (180, 0, -angle);
				}
			} else {
				seatNo = mIsMyConnon.platform.index;
				if (seatNo < Tools.HNSingleton<GameConfig>.Instance.iViewSeatBase) {
					bullect = Bullect.GetInstance (this, bullectKind, 180 + angle, fireNode.data.bullet_id, fireNode.data.bullet_kind);
					transform.localEulerAngles = new Vector3 (0, 0, angle);
				} else {
					bullect = Bullect.GetInstance (this, bullectKind, angle, fireNode.data.bullet_id, fireNode.data.bullet_kind);
					transform.localEulerAngles = new Vector3 (0, 0, angle);
				}
			}
			// platforms is indexed by the seatNo chosen above, so the view seat or the logic index
			// selects the platform whose multiple is updated.
			ShootPlatform plat = FishGameUI.instance.platforms [seatNo];
			plat.SetMulitple (fireNode.data.bullet_mulriple);
		}

		public void Shoot (Vector3 dir, CMD_S_UserFireEvent fireNode)
		{
			if (fireNode != null && fireNode.data.bIsRobot != 0) {
				RobotShoot (dir, fireNode);
				return;
			}

			shootDir = dir.normalized;
			float angle = Util.instance.GetAngle (dir, Vector3.up, Vector3.right);

			// A non-robot server event sets lockFish from the event. If that fish exists, the
			// angle is recomputed toward it. Lower view seats measure it against down/left, and
			// the others against up/right.
			if (fireNode != null) {
				angle = 57.3f * -fireNode.data.angle;
				lockFish = FishManager.instance.GetFishById (fireNode.data.lock_fishid);

				if (lockFish) {

					platform.SetLockedFish (lockFish.kind, lockFish.ex_kind);

					int kind = -1;
					if (GameLogicTable.Instance.IsViewTran ()) {
						kind = GameLogicTable.Instance.LogicToViewSeatNoForFish (
							GetComponent<Connon> ().platform.index);
					} else {
						kind = GetComponent<Connon> ().platform.index;
					}
						
					Vector3 lockFishPos = new Vector3 (lockFish.transform.position.x, lockFish.transform.position.y, transform.position.z);

					lockFishPos = (lockFishPos - transform.position).normalized;

					if (kind < Tools.HNSingleton<GameConfig>.Instance.iViewSeatBase) {
						angle = Util.instance.GetAngle (
							lockFishPos, Vector3.down, Vector3.left);
					} else {
						angle = Util.instance.GetAngle (
							lockFishPos, Vector3.up, Vector3.right);
					}
				}

				int gunImgType = platform.GetGunTypeByBullet (fireNode.data.bullet_mulriple);

				platform.SetMulitple (fireNode.data.bullet_mulriple);

				SetGunImg (gunImgType);

				SetGunType (gunImgType);

				PlayGunAnim ();

				Tools.HNBehaviourSingleton<HNAudioManager>.Instance.Play (shootSound, false, 0.3f);
				// The bullet kind argument is this cannon's bullectKind, not the event's
				// bullet_kind as in RobotShoot.
				Bullect bullect = Bullect.GetInstance (this, bullectKind, angle, fireNode.data.bullet_id, bullectKind);
			}

			// Local fire in lock mode aims at the fish's heart when it has one. If myConnon has no
			// locked fish, nothing fires.
			if (FishManager.instance.lockedFish && fireNode == null) {

				if (FishGameManager.instance.myConnon.lockFish == null) {
					return;
				}

				Fish fish = FishGameManager.instance.myConnon.lockFish;

				Vector3 fishPos = fish.transform.position;
				if (fish.heart != null) {
					fishPos = fish.heart.position;
				}
				Vector3 lockFishPos = new Vector3 (fishPos.x, fishPos.y, transform.position.z);

				lockFishPos = (lockFishPos - transform.position).normalized;
				shootDir = lockFishPos;
				angle = Util.instance.GetAngle (
					lockFishPos,
					Vector3.up, Vector3.right);
			}

			Connon mIsMyConnon = GetComponent<Connon> ();
			int seatNoView = GameLogicTable.Instance.LogicToViewSeatNoForFish (mIsMyConnon.platform.index);

			if (GameLogicTable.Instance.IsViewTran ()) {
				if (seatNoView < Tools.HNSingleton<GameConfig>.Instance.iViewSeatBase) {
					transform.localEulerAngles = new Vector3 (180, 0, -angle);
				} else {
					transform.localEulerAngles = new Vector3 (0, 0, angle);
				}
			} else {
				if (seatNoView < Tools.HNSingleton<GameConfig>.Instance.iViewSeatBase) {
					transform.localEulerAngles = new Vector3 (0, 0, angle);
				} else {
					transform.localEulerAngles = new Vector3 (180, 0, -angle);
				}
			}

			// The money is read from the local player's platform label. A failed TryParse sets
			// money to 0, so an unreadable label counts as too little money whenever the multiple
			// is positive.
			int seatNo = -1;
			if (GameLogicTable.Instance.IsViewTran ()) {
				seatNo = GameLogicTable.Instance.LogicToViewSeatNoForFish (GameLogicTable.Instance.myInfo.LogicSeat);
			} else {
				seatNo = GameLogicTable.Instance.myInfo.LogicSeat;
			}
			ShootPlatform plat = FishGameUI.instance.platforms [seatNo];

			long money = -1;
			long.TryParse (plat.moneyLabel.text.ToString (), out money);
			// The bullet ID is incremented before use, so each local bullet gets the previous ID
			// plus one. The label is lowered immediately, without waiting for the server.
			if (selfPlayer && money >= platform.bullet_mulriple) {

				PlayGunAnim ();
				Tools.HNBehaviourSingleton<HNAudioManager>.Instance.Play (shootSound, false, 0.3f);
				Tools.HNSingleton<GameConfig>.Instance.bulletID++;
				Bullect bullect = Bullect.GetInstance (this, bullectKind, angle, Tools.HNSingleton<GameConfig>.Instance.bulletID, bullectKind);

				CMD_C_UserFire request = new CMD_C_UserFire ();
				// This inverts the 57.3 scaling applied to incoming event angles.
				request.angle = -angle / 57.3f;
				request.bIsRobot = 0;
				request.bullet_id = bullect.bid;
				request.bullet_kind = bullectKind;
				request.bullet_mulriple = platform.bullet_mulriple;


				Tools.HNSingleton<GameConfig>.Instance.iShopMoney += platform.bullet_mulriple;
				Tools.HNSingleton<GameConfig>.Instance.iBulletMulriple = platform.bullet_mulriple;
				Tools.HNSingleton<GameConfig>.Instance.buttelType = bullectKind;

				if (lockFish) {

					request.lock_fishid = lockFish.fishId;
				}

				GameLogicTable.Instance.ShootRequest (request);

				plat.SetMoney (money - platform.bullet_mulriple);
			}
			// This is a separate check, run after firing. If a shot just emptied the label, it
			// does not trigger it, because money still holds the value before deduction.
			if (selfPlayer && money < platform.bullet_mulriple) {
				FishGameUI.instance.ZiDan_Buzu_show ();
			}
		}

		public void SetSuperPower ()
		{
			Debug.LogError ("能力炮");
			platform.SetSuperPower (true);

			isSuperPower = true;

			// Only the normal kinds 1 and 3 change, to 5 and 7, and any other kind stays as it is.
			if (bullectKind == 1) {
				bullectKind = 5;
			} else if (bullectKind == 3) {
				bullectKind = 7;
			}
			SetBulType (bullectKind);
		}

		public void CancleSuperPower ()
		{
			// The guard makes repeated cancels do nothing. The mapping reverses SetSuperPower's: 7
			// becomes 3 and 5 becomes 1.
			if (!isSuperPower) {
				return;
			}

			platform.SetSuperPower (false);

			isSuperPower = false;

			if (bullectKind == 7) {
				bullectKind = 3;
			} else if (bullectKind == 5) {
				bullectKind = 1;
			}
			SetBulType (bullectKind);
		}


		private void PlayGunAnim ()
		{
			switch (gunType) {
			case 0:
				// The animator object is switched off first if active, so every shot plays the
				// clip on a newly reactivated object.
				if (anim.transform.gameObject.activeSelf) {
					anim.transform.gameObject.SetActive (false);
				}
				anim.transform.gameObject.SetActive (true);
				anim.Play ("gun1");
				break;
			case 1:
				if (anim.transform.gameObject.activeSelf) {
					anim.transform.gameObject.SetActive (false);
				}

				anim.transform.gameObject.SetActive (true);
				anim.Play ("gun2");
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// This shows the idle pose (gun1_stop or gun2_stop) and only activates the object if
		/// needed.
		/// </summary>
		public void SetGunImg (int type)
		{
			switch (type) {
			case 0:
				if (!anim.transform.gameObject.activeSelf) {
					anim.transform.gameObject.SetActive (true);
				}
				anim.Play ("gun1_stop");
				break;
			case 1:
				if (!anim.transform.gameObject.activeSelf) {
					anim.transform.gameObject.SetActive (true);
				}
				anim.Play ("gun2_stop");
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// The super-power state survives a gun change. For example, with bullectKind 7, type 0
		/// gives 5 and type 1 gives 7. With bullectKind 1 or 3, the results are 1 and 3.
		/// </summary>
		public void SetGunType (int type)
		{
			gunType = type;
			switch (type) {
			case 0:
				int kind = 1;
				if (bullectKind == 7 || bullectKind == 5) {
					kind = 5;
				}
				SetBulType (kind);
				break;
			case 1:
				kind = 3;
				if (bullectKind == 5 || bullectKind == 7) {
					kind = 7;
				}
				SetBulType (kind);
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Even kinds 0, 2, 4 and 6 round up to 1, 3, 5 and 7. Odd kinds pass through, and values
		/// outside 0–7 leave bullectKind unchanged.
		/// </summary>
		private void SetBulType (int kind)
		{
			switch (kind) {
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

		private void LookAtFish ()
		{
			// The loop starts after 1 second and repeats every 0.1 seconds for the cannon's
			// lifetime.
			InvokeRepeating ("DoLookAtFish", 1, 0.1f);
		}

		private void DoLookAtFish ()
		{
			// The cannon aims at the fish's heart when it has one. The lock line's fill is
			// distance / 16, so 8 units gives 0.5. Image.fillAmount clamps values above 16 units
			// to 1.
			if (selfPlayer && lockFish) {
				Vector3 lockFishPos = lockFish.transform.position;
				if (lockFish.heart != null) {
					lockFishPos = lockFish.heart.position;
				}

				Vector3 lockFishPos1 = new Vector3 (lockFishPos.x, lockFishPos.y, transform.position.z);

				Vector3 dir = (lockFishPos1 - transform.position).normalized;
				float angle = Util.instance.GetAngle (dir, Vector3.up, Vector3.right);
				transform.localEulerAngles = new Vector3 (0, 0, angle);
			
				lockFishImg.gameObject.SetActive (true);

				lockFishImg.fillAmount = Vector2.Distance (transform.position, lockFishPos1) / 16;
			} else {
				lockFishImg.gameObject.SetActive (false);
			}
		}

	}
}
