/*
 * Runs the in-game fishing HUD as a scene singleton. Its buttons toggle fish locking, faster
 * shooting and auto fire, and push those flags into FishManager, InputManager and GameConfig.
 * FishManager calls initCoins for each catch, which starts a delayed coroutine chain that spawns
 * coins and score text, may raise a coin pillar, and then updates the seat's money. Sweep-result
 * events are queued in globalList and scroll across the global banner one at a time, with each
 * tween's finish callback starting the next. Event listeners are attached while the component is
 * enabled and detached when it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using Tools;
using EventHandleModel;

namespace BelveNia
{
	public class FishGameUI : MonoBehaviour {
		//提示显示时间
		const float tipsShowTime = 4.0f;
		/// <summary>
		/// Assigned in Awake; FishManager reaches platforms and sceneCamera through this reference,
		/// so it must exist before fish are killed or swept.
		/// </summary>
		public static FishGameUI instance;
		public Camera sceneCamera;   
		public Transform ScoreList;
		public Sprite[] coins;
		public GameObject settingPanel;
		public GameObject superPanel;
		public Text Text_zidan;
		[SerializeField]
		private Transform superBtn;
		public Slider soundVolumeSlider;
		public Slider backgroundVolumeSlider;
		public Transform global;
		public GameObject helpObj;
		public GameObject lockedBg;
		public Text lockedText;
		/// <summary>
		/// Mirrored into FishManager.lockedFish on every change, so CheckLockFish only picks
		/// targets while this is true.
		/// </summary>
		private bool locked;//标记锁定鱼开关
		public GameObject lockFishTip;
		public GameObject LockFishEff;
		private bool SpeedAttacked;//不加速按钮开关
		public GameObject SpeedAttackedBg;
		public GameObject SpeedAttackEff;
		private bool AutoAttacked;//自动发射
		public GameObject AutoAttackedBg;
		public GameObject AutoAttackEff;
		//发送子弹
		public ShootPlatform[] platforms = new ShootPlatform[6];
		//倍数
		public int bullet_mulriple = 10;

		/// <summary>
		/// Gate that allows at most one coin pillar per cooldown: Dead clears it when it raises a
		/// pillar, and Update sets it again once more than 3 seconds have built up.
		/// </summary>
		private bool iSShowPillar;//显示金条
		/// <summary>
		/// Y offsets for coin pillars, indexed by the 0 to 3 tier that pillarLive returns.
		/// </summary>
		private int[] posY = new int[4]{ 20, 40, 70, 120 };
		private float time;
		/// <summary>
		/// Call counter that thins out the out-of-bullets tip during auto fire; starts at 10, so
		/// the first tip is skipped for a few calls.
		/// </summary>
		private int count = 10;
		private bool isGlobalPaly;
		/// <summary>
		/// FIFO of pending banner messages; isGlobalPaly marks whether one is currently scrolling.
		/// </summary>
		private List<CMD_S_CatchSweepFishResultEx> globalList = new List<CMD_S_CatchSweepFishResultEx>();

		/// <summary>
		/// Pushes the initial false lock and auto-fire flags to their consumers, so the UI toggles
		/// and the shared state start out in agreement.
		/// </summary>
		void Awake(){
			float screenWidth = Screen.width;
			instance = this;
			FishManager.instance.lockedFish=locked;
			HNSingleton<GameConfig>.Instance.IsAutoAttack  = AutoAttacked;
		}

	    void OnEnable ()
		{
			AddListener();
		}

	    void OnDisable ()
		{
			RemoveListener();
		}
		
		private void AddListener()
		{
			// Both listeners are added here and removed again in RemoveListener.
			HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.SuperConfig,SuperBtnShow,false);
			HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.SweepFishEx,SweepFishEx,false);
		}

		private void RemoveListener()
		{
			// Returns early when the event center instance is null, so disabling during teardown
			// does not touch a missing singleton.
			if(HNBehaviourSingleton<EventCenter>.Instance==null)
				return;
			HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.SuperConfig,SuperBtnShow);
			HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.SweepFishEx,SweepFishEx);
		}

		/// <summary>
		/// Shows the super button only when bSuperUser equals 1; any other value hides it.
		/// </summary>
		private void SuperBtnShow(IEvent e){
			S_C_Super_ConfigEvent eve = e as S_C_Super_ConfigEvent;
			if(eve.data.bSuperUser==(byte)1){
				superBtn.gameObject.SetActive(true);
			}else{
				superBtn.gameObject.SetActive(false);
			}
		}

		public void ReturnHall(){
			CalcPanel.instance.CalcFish();
		}
		public void OpenSettingPanel(){
			settingPanel.gameObject.SetActive(true);
			if (soundVolumeSlider != null)
				soundVolumeSlider.value = HNAudioManager.Instance.SoundVolume;
			if (backgroundVolumeSlider != null)
				backgroundVolumeSlider.value = HNAudioManager.Instance.BackgroundVolume;
		}
		public void CloseSettingPanel(){
			settingPanel.gameObject.SetActive(false);
		}

		public void SetVoice(float f){
			HNAudioManager .Instance.SetSoundVolume(f);
		}
		public void SetSound(float s){
			HNAudioManager .Instance.SetBackgroundVolume(s);
		}
		public void OpenHelpPanel(){
            helpObj.SetActive(true);
        }
        public void CloseHelpPanel(){
            helpObj.SetActive(false);
        }

        /// <summary>
        /// Toggles lock mode. Turning it off also hides the lock tip and clears the cannon's
        /// current target, so bullets stop steering toward a fish.
        /// </summary>
        public void LockFish(){
			locked=!locked;
			FishManager.instance.lockedFish=locked;
			if(locked){
				lockedBg.SetActive(true);
				if(!LockFishEff.activeSelf){
					LockFishEff.SetActive(true);
				}				
			}else{
				CloseLockTips();
				if(LockFishEff.activeSelf){
					LockFishEff.SetActive(false);
				}
				lockedBg.SetActive(false);
				FishGameManager.instance.myConnon.lockFish=null;
			}						
		}

		/// <summary>
		/// Forces a given state through the toggle: locked is set to the opposite of lo and
		/// LockFish flips it back, so SetLockFish(true) ends with locked true and the locked
		/// visuals shown.
		/// </summary>
		public void SetLockFish(bool lo)
		{
			locked = !lo;
			LockFish();
		}

		public void CloseLockTips(){
			lockFishTip.SetActive(false);
		}

		/// <summary>
		/// The panel opens only when FishGameManager.admin is exactly 1; otherwise the call does
		/// nothing.
		/// </summary>
		public void SuperAccount(){
			if(FishGameManager.instance.admin  == 1){
				superPanel.SetActive(true);
			}
				
		}

		/// <summary>
		/// Speed mode halves the interval between shots, from 0.3 to 0.15, through
		/// InputManager.shootSpeed.
		/// </summary>
		public void SpeedAttackFish(){
			SpeedAttacked=!SpeedAttacked;
			if(SpeedAttacked){
				StartSpeedAttackFish();
			}else{
				StopSpeedAttackFish();
			}
		}

		private void StartSpeedAttackFish(){
			if(!SpeedAttackedBg.activeSelf){
				SpeedAttackedBg.SetActive(true);
			}
			if(!SpeedAttackEff.activeSelf){
				SpeedAttackEff.SetActive(true);
			}
			InputManager.instance.shootSpeed=0.15f;
		}

		private void StopSpeedAttackFish(){
			if(SpeedAttackedBg.activeSelf){
				SpeedAttackedBg.SetActive(false);
			}
			if(SpeedAttackEff.activeSelf){
				SpeedAttackEff.SetActive(false);
			}
			InputManager.instance.shootSpeed=0.3f;
		}

		/// <summary>
		/// Auto fire is stored in GameConfig.IsAutoAttack, which Awake also seeds.
		/// </summary>
		public void AutoAttackFish(){
			AutoAttacked=!AutoAttacked;
			if(AutoAttacked){
				StartAutoAttackFish();
			}else{
				StopAutoAttackFish();
			}
		}

		private void StartAutoAttackFish(){
			if(!AutoAttackedBg.activeSelf){
				AutoAttackedBg.SetActive(true);
			}
			if(!AutoAttackEff.activeSelf){
				AutoAttackEff.SetActive(true);
			}
			HNSingleton<GameConfig>.Instance.IsAutoAttack = true;
		}

		public void StopAutoAttackFish()
		{
			if (AutoAttackedBg.activeSelf)
			{
				AutoAttackedBg.SetActive(false);
			}
			if (AutoAttackEff.activeSelf)
			{
				AutoAttackEff.SetActive(false);
			}
			HNSingleton<GameConfig>.Instance.IsAutoAttack = false;
		}

		/// <summary>
		/// Entry point for each catch. The seat's score display is finished later by the Dead and
		/// AddMoney coroutines on this component.
		/// </summary>
		public void initCoins(int id,ShootPlatform plat,Vector3 pos,long score,long getscore,int seat,long lastScore,bool isBigEffect){
			StartCoroutine (Dead (id,plat,pos,score,getscore,seat,lastScore,isBigEffect));
		}

		/// <summary>
		/// Maps a catch score, divided by the bullet multiple, to a pillar tier. With a multiple of
		/// 10, a score of 500 gives 50, so tier 2 and posY 70. Ratios of 10 or less give -1, which
		/// means no pillar.
		/// </summary>
		private int pillarLive(long score) {
			int pScore = (int)score / HNSingleton<GameConfig>.Instance.iBulletMulriple;
			if (pScore > 10 && pScore <= 20) {
				return 0;
			}
			if (pScore > 20 && pScore <= 40) {
				return 1;
			}
			if (pScore > 40 && pScore <= 60) {
				return 2;
			}
			if (pScore > 60) {
				return 3;
			}

			return -1;
		}

		/// <summary>
		/// Big-effect fish spawn coins at once; others wait 2 seconds before coins and score text
		/// appear.
		/// </summary>
		IEnumerator Dead(int id,ShootPlatform plat,Vector3 pos,long score, long getScore,int seat, long lastScore, bool isBigFishEffect) {
			if (isBigFishEffect)
			{
				yield return new WaitForSeconds(0.0f);
			}
			else
			{
				yield return new WaitForSeconds(2.0f);
			}
			CoinManager.instance.InitCoins (1,plat,pos,score,isBigFishEffect);
			Score.GetInstance (pos,getScore);
			// A pillar needs a qualifying tier, fewer than 3 pillars in GameConfig, and the
			// cooldown gate open; raising one closes the gate.
			if (pillarLive(score) != -1 && HNSingleton<GameConfig>.Instance.pillarNumber < 3 && iSShowPillar) {
				iSShowPillar = false;
				CoinPillar.GetInstance(1,plat, posY[pillarLive(score)], score, seat);
			}
			// The yellow wheel and bingo sound follow only the tier, so they play even when the
			// pillar was held back by the gate or the pillar limit.
			if (pillarLive(score) != -1)
			{
				plat.ShowRatoteLunYellow(score);
				AudioClip audioClip = ResourcesLoader.instance.LoadAudioClip("bingo");
				HNAudioManager.Instance.Play(audioClip, false, 0.8f);
			}
			// The platform money is set once more, 1 second after the coins appear.
			StartCoroutine(AddMoney(plat, lastScore));
		}

		IEnumerator AddMoney(ShootPlatform plat, long lastScore)
		{
			yield return new WaitForSeconds(1.0f);
			plat.SetMoney(lastScore);
		}
		/// <summary>
		/// Re-arms the pillar gate. Time keeps building while the gate is open and resets only when
		/// the gate reopens.
		/// </summary>
		void Update(){
			time += Time.deltaTime;
			if (!iSShowPillar && time > 3.0f) {
				iSShowPillar = true;
				time = 0;
			}
		}
		/// <summary>
		/// With auto fire on, the tip appears once every ceil(4 / shootSpeed) calls. At 0.3 that is
		/// 14 calls; count cycles 0 to 13 and the tip shows only when it wraps to 0. At 0.15 the
		/// period is 27. Without auto fire, every call shows the tip.
		/// </summary>
		public void ZiDan_Buzu_show(){
			if(AutoAttacked){
				count = count % (int)(System.Math.Ceiling(4 / InputManager.instance.shootSpeed));//通过射速计算
				if(count != 0){
					count++;
					return;
				}else{
					count++;
				}
			}
			TextTip.Instance.ShowTip("子弹不足!");
		}

		/// <summary>
		/// Tween finish callback: hides the banner, clears the busy flag, and starts the next
		/// queued message if there is one.
		/// </summary>
		void OnGlobalFinsh() {
			global.gameObject.SetActive(false);
			isGlobalPaly = false;
			if (globalList.Count > 0) {
				ShowGlobal();
			}
		}

		/// <summary>
		/// Takes the head of globalList, shows it, and removes it. The busy check stops a new event
		/// from restarting a banner that is still scrolling.
		/// </summary>
		void ShowGlobal() {
			if (isGlobalPaly) {
				return;
			}
			CMD_S_CatchSweepFishResultEx ret = globalList [0];
			isGlobalPaly = true;
			global.gameObject.SetActive (true);
			// deskNO is shown plus one, so desk 0 appears as 1.
			string text = string.Format("系统消息：摇钱树{0}号桌的{1}被{2}捕获，获得了{3}鱼币"
					,ret.deskNO + 1,HNNetToolKit.Instance.SbyteArrayToString(ret.fishName),  HNNetToolKit.Instance.SbyteArrayToString(ret.nickName), ret.fishScore);
			
			Text t = global.GetComponentInChildren<Text>();
			t.text = text;

			TweenPosition tp = global.GetComponentInChildren<TweenPosition>();
			float x = tp.Form.x;
			float dx = 450;
			// The end point is 450 units plus the text width to the left of the start. From Form.x
			// 0 with a 300-wide text, endx is -750, and the duration is 750 / 50 = 15 seconds.
			float endx = x - dx - t.preferredWidth;
			tp.To = new Vector3(endx, 0, 0);
			// Clearing the old callbacks stops earlier OnGlobalFinsh registrations from building
			// up across messages.
			tp.ClearOnFinished();
			tp.AddOnFinished(OnGlobalFinsh);
			tp.DuraTime = Mathf.Abs(endx) / 50;
			tp.ResetToBeginning();
			tp.PlayForward();
			globalList.RemoveAt(0);

		}

		void SweepFishEx(IEvent e) {
			CMD_S_CatchSweepFishResultExEvent eve = e as CMD_S_CatchSweepFishResultExEvent;
			CMD_S_CatchSweepFishResultEx ret = eve.data;
			globalList.Add(ret);
			ShowGlobal();
		}
	}
}
