// -----------------------------------------------
// 鱼机实现
// -----------------------------------------------
using UnityEngine;
using UnityEngine.UI;
using HNPlat;
using UnityEngine.EventSystems;
namespace BelveNia {
	// 表示一个人"猎人"
	public class ShootPlatform : MonoBehaviour {

		public Connon connon; // 炮筒
		public Transform connonList;  // 炮弹回收站
		public Text moneyLabel;
		public Text UserNameLabel;  //玩家名字
		public int index; // 索引 1 2 3 4
		public  Transform prizeTF ; //奖励超过15的UI
		public Text prizeNum;  //奖励超过15的数值

		/// <summary>
		/// Set in Start, so with several platforms it refers to whichever one started last.
		/// </summary>
		public static ShootPlatform instance;
		private Transform lockedFishUI;
		/// <summary>
		/// Shown in moneyLabel; every setter below rewrites the label after changing the value.
		/// </summary>
		private long currentMonoey = 0;			// 个人金币数量
		/// <summary>
		/// PlusBullet and MinusBullet step this by minMul between minMul and maxMul, wrapping at
		/// both ends.
		/// </summary>
		public  int bullet_mulriple = 10;        // 子弹花费 
		public static int maxMul = 1000;
		public static int minMul = 10;
		public  Transform superPower;
		public Text multipleText;

		void Start () {
			lockedFishUI = transform.FindChild ("lockFish"); 
			SetMulitple (minMul);
			instance = this;

		}

		public void InitData ()
		{
			SetMulitple (minMul);
		}

		private void SetPos (int index)
		{
			
			// Takes the world point of the camera's bottom-left screen corner, shifts it 2 and 0.2
			// units locally, and sets local z to 0.
			Vector3 posScreen = FishGameUI.instance.sceneCamera.ScreenToWorldPoint (new Vector2 (0, 0));  
			transform.position = posScreen;  
			transform.localPosition = new Vector3 (transform.localPosition.x + 2, transform.localPosition.y + 0.2f, 0); 
  
		}

		// 设置一个猎人金币数量
		public void SetMoney (long money)
		{
			currentMonoey = money;
			moneyLabel.text = "" + currentMonoey;
		}
		//设置玩家名字
		public void SetUserName (string name)
		{
			UserNameLabel.text = name ;
		}

		public void ReduceMoney (int money)
		{
			currentMonoey -= money;
			moneyLabel.text = "" + currentMonoey;
		}

		// 增加得分
		public void AddMoney (int money)
		{
			currentMonoey += money;

			moneyLabel.text = "" + currentMonoey;
		}
		//显示超过15倍的流水  奖励的像素
		public void ShowRatoteLunYellow (long money)
		{
			// Deactivating first means every call passes through an inactive state before
			// activation, even when the panel is already showing.
			if(prizeTF.gameObject.activeSelf)
			{  
				prizeTF.gameObject.SetActive(false);
			}
			prizeTF.gameObject.SetActive(true);
			prizeNum.text = money.ToString();
		}

		public void SetSuperPower(bool isShow){
			if (superPower != null) {
				superPower.gameObject.SetActive(isShow);
			}

		}

		public void SetMulitple(int multiple){
			bullet_mulriple = multiple;
			multipleText.text = bullet_mulriple+"";
		}

		public int GetGunTypeByBullet(int mulriple){
			// Gun type 1 is used only at exactly maxMul; every other multiple uses type 0.
			if (mulriple == maxMul) {
				return 1;
			}
			return 0;
		}

		public void PlusBullet(){

			// Example: 990 becomes 1000 and switches to gun type 1, while 1000 becomes 1010, which
			// exceeds maxMul and wraps to 10.
			bullet_mulriple += minMul;
			if (bullet_mulriple > maxMul) {
				bullet_mulriple = minMul;
			}
			multipleText.text = bullet_mulriple+"";
			int type = GetGunTypeByBullet(bullet_mulriple);
			connon.SetGunImg(type);
			connon.SetGunType(type);
		}

		public void MinusBullet(){
			// Example: 10 becomes 0, which is below minMul, so it wraps to 1000 with gun type 1.
			bullet_mulriple -= minMul;
			if (bullet_mulriple < minMul) {
				bullet_mulriple = maxMul;
			}
			multipleText.text = bullet_mulriple+"";
			int type = GetGunTypeByBullet(bullet_mulriple);
			connon.SetGunImg(type);
			connon.SetGunType(type);
		}


		public void OpenMulripleButton ()
		{
			transform.FindChild ("mulripleBut").gameObject.SetActive (true);
		} 


		public void SetLockedFish (int type, int atType = 0)
		{
			// Clears the previous preview fish so that only one shows at a time.
			foreach (Transform child in lockedFishUI.FindChild("fish")) {
				GameObject.Destroy (child.gameObject);
			}
			Fish fish ;
			// For kind 30 the preview is built from atType and tinted red. Id 0 is passed as the
			// fish id in both branches.
			if (type == 30) {
				fish = Fish.GetInstance (0, atType, lockedFishUI.position, 0, lockedFishUI.FindChild("fish"));
				fish.transform.FindChild ("obj").GetComponent<SpriteRenderer> ().color = Color.red;
			} else {
				fish = Fish.GetInstance (0, type, lockedFishUI.position, 0, lockedFishUI.FindChild("fish"));
			}
			fish.transform.localPosition = Vector3.zero;
			// With lockFishSize 40 the scale is (1, 40, 40).
			fish.transform.localScale = new Vector3 (1, fish.lockFishSize, fish.lockFishSize);
			fish.transform.localEulerAngles = Vector3.zero;
			lockedFishUI.gameObject.SetActive (true);
			SpriteRenderer[] srs = fish.GetComponentsInChildren<SpriteRenderer> ();
			foreach (SpriteRenderer s in srs) {
				// Raised by 8 so the preview draws over sprites with lower sorting orders.
				s.sortingOrder += 8;
			}
			// Polls every 0.1 seconds until the cannon drops its lock, then hides the panel and
			// stops polling.
			InvokeRepeating ("checkLockFish", 0.1f, 0.1f);
		}

		public void checkLockFish ()
		{ 
			if (!connon.lockFish) {
				lockedFishUI.gameObject.SetActive (false);
				CancelInvoke ("checkLockFish");
			}
		}
	}

}
