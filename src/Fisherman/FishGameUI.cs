/*
 * Runs the fishing table's on-screen controls and effects. Three toggles (lock, rapid fire, auto
 * fire) write their state into FishManager, GameConfig and InputManager. A kill reaches this class
 * through initCoins, whose coroutine waits 2 s, spawns coins, a score and sometimes a pillar, then
 * credits the platform 1 s later. Update reopens the pillar gate every 3 s, so few pillars appear
 * at once. Sweep results from the event center are queued in globalList and shown one at a time as
 * a scrolling banner. Listeners are added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using HNPlat;
using EventHandleModel;
using Tools;


namespace  Fisherman
{
	public class FishGameUI : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake; FishManager reaches platforms, sceneCamera and the lock and coin methods
		/// through this field.
		/// </summary>
		public static FishGameUI instance;
		private const float tipsShowTime = 4f;
		public Camera sceneCamera;
		/// <summary>
		/// Indexed by view seat (see FishManager.KillFish), so the slots must be in view-seat
		/// order.
		/// </summary>
		public ShootPlatform[] platforms = new ShootPlatform[6];
		public Transform ScoreList;
		public Sprite[] coins;
		public GameObject settingPanel;
		public GameObject superPanel;
		public int bullet_mulriple = 10;	
		private bool SpeedAttacked = false;
		public GameObject SpeedAttackedBg;
		public GameObject SpeedAttackEff;

		//调整
		public GameObject lockedBg;
		public GameObject lockEffect;
		public Text lockedText;
		private bool locked = false;
		public GameObject lockFishTip;
		private bool AutoAttacked = false;

		public GameObject AutoAttackedBg;
		public GameObject AutoAttackEff;
	
		//公告条所在的父物体
		public Transform global;

		[SerializeField]
		private  Transform  superBtn;
		public  GameObject helpObj;

		public Text Text_zidan;

		/// <summary>
		/// Pushes the starting toggle values (both false) into the shared flags so they match the
		/// UI from the first frame.
		/// </summary>
		private void Awake ()
		{
			float aa = Screen.width;
			FishManager.instance.lockedFish = locked;
			GameConfig.Instance.IsAutoAttack = AutoAttacked;
			instance= this;


		}
	
		private void OnEnable ()
		{
			AddListener ();
		}
		
		private void OnDisable ()
		{
			RemoveListener ();
		}
		//添加事件
		private void AddListener ()
		{
			EventCenter.Instance.AddEventListener (DataEventID.SuperConfig, SuperBtnShow, false);
			EventCenter.Instance.AddEventListener (DataEventID.SweepFishEx, SweepFishEx, false);
		}
		//移除事件
		private void RemoveListener ()
		{
			// The event center may already be gone during teardown, so removal is skipped.
			if (EventCenter.Instance == null) {
				return;
			}
			
			EventCenter.Instance.RemoveEventListener (DataEventID.SuperConfig, SuperBtnShow);
			EventCenter.Instance.RemoveEventListener (DataEventID.SweepFishEx, SweepFishEx);
		}
		
		//battonImage 展示逻辑
		private void SuperBtnShow (IEvent e)
		{
			S_C_Super_ConfigEvent ef = e as S_C_Super_ConfigEvent;
						
			// Only a value of 1 shows the super button; any other value hides it.
			if (ef.data.bSuperUser == 1) {
				superBtn.gameObject.SetActive (true);
			} else {
				superBtn.gameObject.SetActive (false);
			}
		}

		public void ReturnHall ()
		{
			CalcPanel.instance.CalcFish ();
		
		}

		public void OpenSettingPanel ()
		{
			settingPanel.gameObject.SetActive (true);
	
		}

		public void CloseSettingPanel ()
		{
			settingPanel.gameObject.SetActive (false);
	
		}

		public void SetVoice (float f)
		{
			HNAudioManager.Instance.SetSoundVolume (f);
	
		}

		public void SetSound (float s)
		{
			HNAudioManager.Instance.SetBackgroundVolume (s);
	
		}

		public void OpenHelpPanel ()
		{
			helpObj.SetActive (true);
	
		}

		public void CloseHelpPanel ()
		{
			helpObj.SetActive (false);
	
		}
		//调整
		public void LockFish ()
		{

			// Turning lock off also clears the cannon's lockFish, so no fish stays targeted.
			locked = !locked;
			FishManager.instance.lockedFish = locked;
			if (locked) {
				lockedBg.SetActive (true);
				lockEffect.SetActive (true);
			} else {
				CloseLockTips ();
				lockedBg.SetActive (false);
				lockEffect.SetActive (false);
				FishGameManager.instance.myConnon.lockFish = null;
			}

		}

		public void SetLockFish (bool lo)
		{
		}

		public void CloseLockTips ()
		{
			lockFishTip.SetActive (false);
		}

		public void SpeedAttackFish ()
		{
			SpeedAttacked = !SpeedAttacked;
			if (SpeedAttacked) {
				StartSpeedAttackFish ();
			} else {
				StopSpeedAttackFish ();
			}

		}

		/// <summary>
		/// The only setting that differs from StopSpeedAttackFish is inputSpeed: 0.15 here and 0.3
		/// when stopped. ZiDan_Buzu_show uses the same value to space its tips.
		/// </summary>
		private void StartSpeedAttackFish ()
		{
			if (!SpeedAttackedBg.activeSelf) {
				SpeedAttackedBg.SetActive (true);
			}
			if (!SpeedAttackEff.activeSelf) {
				SpeedAttackEff.SetActive (true);
			}
			GameConfig.Instance.iShotSpeed = 10;
			InputManager.instance.inputSpeed = 0.15f;
		}

		private void StopSpeedAttackFish ()
		{
			if (SpeedAttackedBg.activeSelf) {
				SpeedAttackedBg.SetActive (false);
			}
			if (SpeedAttackEff.activeSelf) {
				SpeedAttackEff.SetActive (false);
			}
			GameConfig.Instance.iShotSpeed = 10;
			InputManager.instance.inputSpeed = 0.3f;
		}

		public void AutoAttackFish ()
		{
			AutoAttacked = !AutoAttacked;
			if (AutoAttacked) {
				StartAutoAttackFish ();
			} else {
				StopAutoAttackFish ();
			}
		}

		private void StartAutoAttackFish ()
		{
			if (!AutoAttackedBg.activeSelf) {
				AutoAttackedBg.SetActive (true);
			}
			if (!AutoAttackEff.activeSelf) {
				AutoAttackEff.SetActive (true);
			}
			GameConfig.Instance.IsAutoAttack = true;
		}

		public void StopAutoAttackFish ()
		{
			if (AutoAttackedBg.activeSelf) {
				AutoAttackedBg.SetActive (false);
			}
			if (AutoAttackEff.activeSelf) {
				AutoAttackEff.SetActive (false);
			}
			GameConfig.Instance.IsAutoAttack = false;
		}

		public void SuperAccount ()
		{
			if (FishGameManager.instance.admin == 1) {
				superPanel.SetActive (true);
			}
		}

		/// <summary>
		/// Only schedules the effects. The coroutine ignores id and getscore and uses score for
		/// both the coins and the pillar tier.
		/// </summary>
		public void initCoins (int id, ShootPlatform plat, Vector3 pos, long  score, long  getscore, int seat, long  lastScore)
		{
			StartCoroutine (Dead (id, plat, pos, score, getscore, seat, lastScore));

		}
		//柱子生成位置调整
		int [] posY = new int[] { 20,40,70,120};
		/// <summary>
		/// Auto-fire throttle counter for the out-of-bullets tip. It starts at 20, so the first
		/// call does not land on a multiple.
		/// </summary>
		int count = 20;
		/// <summary>
		/// Maps a kill's score, in bullet multiples, to an index into posY. For example, score 500
		/// with iBulletMulriple 10 gives mul 50, which is tier 2 and a pillar at height 70. A mul
		/// of 10 or less returns -1, meaning no pillar. iBulletMulriple must be nonzero.
		/// </summary>
		private int pillarLive (long  score)
		{
			int mul = (int)score / GameConfig.Instance.iBulletMulriple;
			if (mul > 10 && mul <= 20) {
				return 0;
			}
			if (mul > 20 && mul <= 40) {
				return 1;
			}
			if (mul > 40 && mul <= 60) {
				return 2;
			} 
			if (mul > 60) {
				return 3;
			}
			return -1;
		}

		/// <summary>
		/// Runs 2 s after the kill: coins, then the floating score, then an optional pillar, then
		/// the money is added 1 s later.
		/// </summary>
		private IEnumerator Dead (int id, ShootPlatform plat, Vector3 pos, long score, long getScore, int seat, long lastScore)
		{
			yield return new WaitForSeconds (2f);
			CoinManager.instance.InitCoins (1, plat, pos, score);

			Score.GetInstance (pos, getScore);
			// A pillar needs a tier, fewer than 3 pillars in GameConfig, and the open gate.
			// Clearing the gate blocks further pillars until Update reopens it.
			if (pillarLive (score) != -1 && GameConfig.Instance.pillarNumber < 3 && iSShowPillar) {
				iSShowPillar = false;
				CoinPillar.GetInstance (1, plat, posY [pillarLive (score)], score, seat);
			}
			StartCoroutine (AddMoney (plat, getScore));
		
		}

		private IEnumerator AddMoney (ShootPlatform plat, long getScore)
		{
			yield return new WaitForSeconds (1f);
			plat.AddMoney (getScore);
		
		}

		/// <summary>
		/// Starts closed, so no pillar can appear in the first 3 s.
		/// </summary>
		private bool iSShowPillar = false;
		/// <summary>
		/// During auto fire, the tip shows only when count is a multiple of ceil(4 / inputSpeed).
		/// At 0.3 that is ceil(13.33) = 14, so about one tip every 14 calls. At 0.15 it is 27. With
		/// manual fire the tip shows on every call.
		/// </summary>
		public void ZiDan_Buzu_show ()
		{
			if (AutoAttacked)
			
			{
				count = count % ((int)(Math.Ceiling (4f / InputManager.instance.inputSpeed)));
				if (count != 0) {
					count++;
					return;
				} else {
					count++;
				}
			}


			TextTip.Instance.ShowTip ("子弹不足!", false, true, 3f, true);


		}

		private float time = 0f;
		/// <summary>
		/// The timer is only reset when the gate reopens. If more than 3 s have passed since then,
		/// a consumed gate reopens on the very next frame.
		/// </summary>
		void Update ()
		{
			time += Time.deltaTime;
			if (!iSShowPillar && time > 3f) {
				iSShowPillar = true;
				time = 0f;
			}
		}
		
		/// <summary>
		/// True while a banner is scrolling. ShowGlobal returns early so that queued messages wait
		/// their turn.
		/// </summary>
		private bool isGlobalPaly = false;

		/// <summary>
		/// Tween callback: hides the banner and starts the next queued message, if any.
		/// </summary>
		private void OnGlobalFinsh ()
		{
			global.gameObject.SetActive (false);
		
			isGlobalPaly = false;
			if (globalList.Count > 0) {
				ShowGlobal ();
			}
		}

		/// <summary>
		/// Always shows globalList[0] and removes it only after the tween starts, so the queue is
		/// first-in, first-out.
		/// </summary>
		private void ShowGlobal ()
		{
			if (isGlobalPaly) {
				return;
			}
			CMD_S_CatchSweepFishResultEx data = globalList [0];
			isGlobalPaly = true;
			global.gameObject.SetActive (true);
	
			// The desk number is shown 1-based, and the fish name and nickname are converted from
			// sbyte arrays.
			string a = string.Format ("系统消息：渔夫码头{0}号桌的{1}被{2}捕获，获得了{3}鱼币", data.deskNO + 1, HNNetToolKit.Instance.SbyteArrayToString (data.fishName), HNNetToolKit.Instance.SbyteArrayToString (data.nickName), data.fishScore);
			Text b = global.GetComponentInChildren<Text> ();
			b.text = a;
			TweenPosition tp = global.GetComponentInChildren<TweenPosition> ();
			float x = tp.Form.x;
			float f = 450f;
			// The tween target lies past the start by 450 plus the text width, so the whole text
			// scrolls out. The duration is |tox| / 50. For example, Form.x 500 and width 300 give
			// tox = -250 and 5 s.
			float tox = x - f - b.preferredWidth;
			tp.To = new Vector3 (tox, 0, 0);
			// The same tween is reused for every message, so old callbacks are cleared before
			// OnGlobalFinsh is added again.
			tp.ClearOnFinished ();
			tp.AddOnFinished (OnGlobalFinsh);
			
			tp.DuraTime = Mathf.Abs (tox) / 50;
			
			tp.ResetToBeginning ();
			tp.PlayForward ();
			
			globalList.RemoveAt (0);
		}

		List<CMD_S_CatchSweepFishResultEx > globalList = new List<CMD_S_CatchSweepFishResultEx> ();
		/// <summary>
		/// Queues the result and tries to show it. If a banner is already playing, it waits until
		/// OnGlobalFinsh.
		/// </summary>
		private void SweepFishEx (EventHandleModel.IEvent e)
		{
			CMD_S_CatchSweepFishResultExEvent ee = e as CMD_S_CatchSweepFishResultExEvent;
			CMD_S_CatchSweepFishResultEx b = ee.data;
			globalList.Add (b);
			ShowGlobal ();
			
		
		}
	
	}
	
}
