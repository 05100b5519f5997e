/*
 * Drives a player's cannon platform UI: the money and nickname labels, the bullet multiple and the
 * gun type derived from it, and a preview of the locked fish. Start stores this platform in the
 * static instance and resets the multiple to minMul. The multiple steps by minMul within
 * minMul..maxMul and wraps at either end. SetLockedFish shows a preview and polls every 0.1 s
 * until the cannon has no locked fish.
 */
using UnityEngine;
using Common;
using UnityEngine.UI;


namespace WuKongWithSeaEx
{
	public class ShootPlatform : MonoBehaviour
	{

		public Connon connon;
		public Transform connonList;
		public Text moneyLabel;

		public Text UserNameLabel;
		//标识
		public int index;

		public static ShootPlatform instance;

		private Transform lockedFishUI;
		//超级炮
		public Transform superPower;

        public  long currentMonoey;

		public Text multipleText;

		public static int maxMul = 1000;
		public static int minMul = 10;

		public int bullet_mulriple = 10;

		void Start()
		{
			lockedFishUI = transform.FindChild("lockFish");
            SetMulitple(minMul);
		
			instance = this;
		}

		public void InitData(){
			SetMulitple(minMul);
		}

		/// <summary>
		/// Places the platform at the world point under the screen's bottom-left corner, offset by
		/// 2 in local x and 0.2 in local y, with local z set to 0.
		/// </summary>
		private void SetPos(int index)
		{
			Vector3 pos = FishGameUI.instance.sceneCamera.ScreenToWorldPoint(new Vector2(0, 0));
			transform.position = pos;
			transform.localPosition = new Vector3(transform.localPosition.x+2f, transform.localPosition.y +0.2f, 0);

		}

		public void SetMoney(long money)
		{
			currentMonoey = money;
			moneyLabel.text = currentMonoey + "";
		}

		public void SetSuperPower(bool isShow){
			if (superPower != null) {
				superPower.gameObject.SetActive (isShow);
			}
		}

		public void SetUserName(int seatID)
		{
			UserNameLabel.text = GameLogicTable.Instance.GetUserNickNameBySeatID (seatID);
		}

		public void ReduceMoney(int money)
		{
			currentMonoey -= money;
			moneyLabel.text = currentMonoey + "";
		}

		public void AddMoney(int money)
		{
			currentMonoey += money;
			moneyLabel.text = currentMonoey + "";
		}

		public void SetMulitple(int multiple)
		{
		
			bullet_mulriple = multiple;
			multipleText.text = bullet_mulriple.ToString();
		}

		/// <summary>
		/// Returns 1 when the multiple is at least half of maxMul, and 0 otherwise. With maxMul
		/// 1000, 490 gives 0 and 500 gives 1.
		/// </summary>
		public int GetGunTypeByBullet(int mulriple)
		{
            if (mulriple >= maxMul/2)
			{
				return 1;
			}
			else
			{
				return 0 ;
			}

		}

		public void SetGun(int bullet_mulriple){
			connon.SetGunImg (GetGunTypeByBullet (bullet_mulriple));
			connon.SetGunType(GetGunTypeByBullet (bullet_mulriple));
		}

		/// <summary>
		/// Wraps past the top: from 1000, adding 10 gives 1010, which exceeds 1000, so it resets to
		/// 10. Unlike SetMulitple, this also updates the gun.
		/// </summary>
		public void PlusBullet()
		{
            bullet_mulriple += minMul;
            if (bullet_mulriple > maxMul)
            {
                bullet_mulriple = minMul;
			}
			multipleText.text = bullet_mulriple.ToString();
			SetGun(bullet_mulriple);
		}

		/// <summary>
		/// Wraps past the bottom: from 10, subtracting 10 gives 0, which is below 10, so it jumps
		/// to 1000.
		/// </summary>
		public void MinusBullet()
		{
            bullet_mulriple -= minMul;
			
            if (bullet_mulriple < minMul)
            {
                bullet_mulriple = maxMul;
			}
			multipleText.text = bullet_mulriple.ToString();
			SetGun(bullet_mulriple);
		}

		public void OpenMulripleButton(){
			Transform muBut = transform.FindChild ("mulripleBut");
			muBut.gameObject.SetActive (true);
		}

		/// <summary>
		/// Replaces any previous preview, spawns a fish with id 0 under lockedFishUI/fish and tints
		/// kind 24. It scales the fish to (1, lockFishSize, lockFishSize) and raises every sprite's
		/// sortingOrder by 8.
		/// </summary>
		public void SetLockedFish(int type,int atType = 0)
		{
			foreach (Transform p in lockedFishUI.FindChild("fish"))
			{
				Destroy(p.gameObject);
			}
			Fish fh;
			if(type ==24){
				fh = Fish.GetInstance (0, type, lockedFishUI.position, atType, lockedFishUI.FindChild("fish"));
				if(atType == 6){
					fh.transform.FindChild ("obj").GetComponent<SpriteRenderer>().color = new Color(1f,0,0,1.0f);
				}else{
					fh.transform.FindChild ("obj").GetComponent<SpriteRenderer>().color = Color.red;
				}
			}else{
				fh = Fish.GetInstance(0, type, lockedFishUI.position, atType, lockedFishUI.FindChild("fish"));
			}

            fh.transform.localPosition = Vector3.zero;
            fh.transform.localScale = new Vector3(1, fh.lockFishSize, fh.lockFishSize);
            fh.transform.localEulerAngles = Vector3.zero;
            lockedFishUI.gameObject.SetActive(true);

			SpriteRenderer[] sprs = fh.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer spr in sprs){
				spr.sortingOrder = spr.sortingOrder +8;
			}
            // Each call starts another repeating check; CancelInvoke by name in checkLockFish
            // stops all of them at once.
            InvokeRepeating("checkLockFish", 0.1f, 0.1f);
	
		}
        public void checkLockFish()
        {
            if (!connon.lockFish)
            {
                lockedFishUI.gameObject.SetActive(false);
                CancelInvoke("checkLockFish");
            }

        }

	}


}
