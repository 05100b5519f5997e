/*
 * Keeps the list of live fish and turns server events into fish spawns, kills and sweep requests.
 * Init registers the event handlers, and ClearData destroys the fish, resets the counters and
 * unregisters them, so each table session should pair the two. Trace events build fish from server
 * points, mirrored when the view is transformed, and add them to fishList. Catch and sweep-result
 * events go through KillFish, which updates the per-seat tallies in GameConfig, plays shakes and
 * sounds and sends coin effects to FishGameUI by view seat. Bullets are hit-tested against
 * fishList through BullectHitReq and CheckHitFish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EventHandleModel;
using HNPlat;
using Tools;

namespace Fisherman
{
	public class FishManager
	{
		private static FishManager _instance;
		public static FishManager instance {
			get {
				if (_instance == null) {
					_instance = new FishManager ();
				}
				return _instance;
			}
		}
		
		private List<Fish		> fishList 	= new List<Fish> ();
		/// <summary>
		/// Per-kind kill counts for the local seat, indexed by fish kind, so kinds must be in the
		/// range 0–31.
		/// </summary>
		public int[]					killedFishList = new int[32];
		public static int[ ]		fishSpeedConfig 	= new int[32];
		public static int[]			fishMultiple	=	new int[32];
		private  Vector3 			fishGroupPoint;
		private int	fish32Id;
		private GameObject guide;
		private bool testfish = false;
		public bool lockedFish = false;
 		/// <summary>
 		/// Fish kinds 16–31 shake the camera when killed.
 		/// </summary>
 		private int[] shakes = new int[] { 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31 };
		/// <summary>
		/// Fish kinds 10–17 play a voice clip when killed, picked at random between _1 and _2,
		/// because Random.Range(1, 3) excludes 3.
		/// </summary>
		private int[] soundsId = new int[] { 10, 11, 12, 13, 14, 15, 16, 17 };

		private void AddListener ()
		{
			EventCenter.Instance.AddEventListener (DataEventID.CatchFish, KillFishReq, false);
			EventCenter.Instance.AddEventListener (DataEventID.FishTrace, AddFish, false);
			EventCenter.Instance.AddEventListener (DataEventID.FishGroupTrace, FishGroupTrace, false);
			EventCenter.Instance.AddEventListener (DataEventID.SweepFish, SweepFishReq, false);
			EventCenter.Instance.AddEventListener (DataEventID.SweepFishRes, SweepFishRes, false);
			EventCenter.Instance.AddEventListener (DataEventID.UnLockFish, BeginFishMove, false);
		}

		private void RemoveListener ()
		{
			EventCenter.Instance.RemoveEventListener (DataEventID.CatchFish, KillFishReq);
			EventCenter.Instance.RemoveEventListener (DataEventID.FishTrace, AddFish);
			EventCenter.Instance.RemoveEventListener (DataEventID.FishGroupTrace, FishGroupTrace);
			EventCenter.Instance.RemoveEventListener (DataEventID.SweepFish, SweepFishReq);
			EventCenter.Instance.RemoveEventListener (DataEventID.SweepFishRes, SweepFishRes);
			EventCenter.Instance.RemoveEventListener (DataEventID.UnLockFish, BeginFishMove);
		}

		//申请炸鱼
		private void SweepFishReq (EventHandleModel.IEvent eve)
		{
			// fishGroupPoint is recorded before the seat check, so FishGroupTrace bursts at this
			// spot even for another player's bomb. Only the local seat sends the sweep. Kinds 31
			// and 30 sweep their ex_kind, kind 23 sweeps every kind (-1), and any other kind
			// sweeps its own kind.
			CMD_S_CatchSweepFishEvent e = eve as CMD_S_CatchSweepFishEvent;
			CMD_S_CatchSweepFish data = e.data;
			foreach (Fish f in fishList) {
				if (f.fishId == data.fish_id) {
					Debug.LogError ("申请炸鱼:" + f.kind);
					fishGroupPoint = f.transform.position;
					if (data.chair_id != GameLogicTable.Instance.myInfo.LogicSeat) {
						Debug.LogError ("不是自己不处理");
						return;
					}
					int sweepKind = f.kind;
					if (f.kind == 31) {
						
						fish32Id = f.fishId;
						sweepKind = f.ex_kind;
					} else if (f.kind == 30) {
						//免费实时炸弹
						sweepKind = f.ex_kind;
					} else if (f.kind == 23) {
						sweepKind = -1;
					}
					Debug.LogError ("sweepKind = " + sweepKind);
					SweepFish (f.fishId, sweepKind);
					break;
				}
			}
		}

		/// <summary>
		/// Treats a fish as visible if it is within 50 pixels outside the screen edges.
		/// </summary>
		private bool checkFishInScreen (Transform transform)
		{
			Vector3 w2p = FishGameUI.instance.sceneCamera.WorldToScreenPoint (transform.position);
			if (w2p.x < -50) {
				return false;
			}
			if (w2p.x > Screen.width + 50) {
				return false;
			}
			if (w2p.y < -50) {
				return false;
			}
			if (w2p.y > Screen.height + 50) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Collects every living, on-screen fish except the bomb itself, tested at its head when
		/// there is one. With kind -1 every fish is collected; otherwise only fish of that kind.
		/// The ids go to the server, which returns the actual catches.
		/// </summary>
		private void SweepFish (int fishId, int kind = -1)
		{
			//选中炸的鱼
			List<int> swapFishs = new List<int> ();
			foreach (Fish f in fishList) {
				Transform screenTransation = f.transform;
				if (f.head != null) {
					screenTransation = f.head;
				}
				if (!f.isDead && f.fishId != fishId && checkFishInScreen (screenTransation)) {
					if (kind == f.kind) {
						swapFishs.Add (f.fishId );
					} else if (kind == -1) {
						//相同的全部炸出
						swapFishs.Add (f.fishId );
					}
				}
			}
			Debug.LogError ("炸出:" + swapFishs.Count + "条鱼");
			//执行炸鱼逻辑
			CMD_C_CatchSweepFish data;
			data = new CMD_C_CatchSweepFish ();
			data.Init ();
			HNNetToolKit.Instance.memcpy (data.catch_fish_id, swapFishs.ToArray () );
			data.catch_fish_count = swapFishs.Count;
			data.chair_id = (short)GameLogicTable.Instance.myInfo.LogicSeat;
			data.fish_id = fishId;
			GameLogicTable.Instance.SweepFishReq (data);
	
		}
		//炸鱼结果
		private void SweepFishRes (EventHandleModel.IEvent eve)
		{
			// The bomb fish is killed with the summed score, then each caught id with its own
			// score. Ids not found in fishList are skipped by the null check in KillFish. Every
			// kill receives the same lastScore.
			Debug.LogError ("炸鱼结果处理");
			CameraShake.Shake (5, new Vector3 (1f, 1f, 1f), new Vector3 (0, 0, 0), 0.1f, 50f, 0f, 0f, false);
			CMD_S_CatchSweepFishResultEvent e = eve as CMD_S_CatchSweepFishResultEvent;
			int fishId = e.data.fish_id;
			int seat = e.data.chair_id;
			long score = e.data.fish_score_Sum;
			long lastScore = e.data.i64UserFishScore_;
			Fish fish  = GetFishById (fishId);
			//实时彩金鱼或者实时炸弹炸死的有积分
			KillFish (fish, seat, score, lastScore);
			for (int i = 0; i < e.data.catch_fish_count; i++) {
				int getScore = e.data.fish_score [i];
				int id = e.data.catch_fish_id [i];
				Fish f = GetFishById (id);
				KillFish (f, seat, getScore, lastScore);
			}
		}
		//炸出鱼
		private void FishGroupTrace (EventHandleModel.IEvent eve)
		{
			// Spreads the new fish evenly around fishGroupPoint by rotating guide 360 / count
			// degrees before each spawn and using its up vector as the direction. For example, 8
			// fish step 45° apart, starting at 45°. Every fish takes the first fish_red_kind entry
			// and move type 8.
			Debug.LogError ("32号鱼轨迹处理");
			CMD_S_GroupFishTraceEvent evt = eve as  CMD_S_GroupFishTraceEvent;
			if (guide == null) {
				guide = new GameObject ("guide");
			}
			Vector3 point = fishGroupPoint;
			point.z = 0;
			guide.transform.position = point;
			guide.transform.localEulerAngles = Vector3.zero;
			float seg = evt.data.fish_count;
			
			float bbb = 360 / seg;
			Debug.LogError ("爆出" + seg + "条鱼");
			for (int i = 0; i < evt.data.fish_count; i++) {
				guide.transform.Rotate (Vector3.forward, bbb);
				int fishId = evt.data.fish_id [i];
				int fishType = evt.data.fish_kind [i];
				int move_type = 8;
				int fishRedType = evt.data.fish_red_kind [0];
				Fish fish = Fish.GetInstance (fishId, fishType, point, guide.transform.up, fishRedType, move_type, null);
							
				AddFish (fish);
			}
			
		}
		//普通鱼轨迹
		private void AddFish (EventHandleModel.IEvent eve)
		{
			FishTraceEvent e = eve as FishTraceEvent;
			if (testfish) {
				return;
			}
			for (int i = 0; i < e.data.Count; i++) {
				AddFishByServerPoint (e.data [i]);
			}
		}
		
		/// <summary>
		/// Mirrors a point within the 1400 × 900 server field. For example, (100, 200) becomes
		/// (1300, 700).
		/// </summary>
		public FPoint ViewSeatTranFishPos (FPoint p)
		{
			return new FPoint () {
				x = 1400f - p.x,
				y = 900f - p.y
			};
			
		}
		//根据服务器控制参数生成鱼
		private void AddFishByServerPoint (FishTrace tr)
		{
			// Uses the first three init_pos points, mirroring each when the view is transformed
			// and converting it with Util.TransPos. z is forced to the fish container's depth.
			FPoint[] p = tr.init_pos;
			float point_z = FishGameScene.instance.fishList.position.z;
			Vector3 pi = new Vector3 ();
			FPoint pp = new FPoint ();

			FPoint point = p [0];
			if (GameLogicTable.Instance.IsViewTran ()) {
				pp = ViewSeatTranFishPos (point );
			} else {
				pp = point ;
			}
			pi = Util.instance.TransPos (new Vector2 (pp.x, pp.y));
			pi.z = point_z;
			
			point = p [1];
			if (GameLogicTable.Instance.IsViewTran ()) {
				pp = ViewSeatTranFishPos (point );
			} else {
				pp = point ;
			}
			Vector3 pi1 = Util.instance.TransPos (new Vector2 (pp.x, pp.y));
			pi1.z = point_z;

			
			point = p [2];
			if (GameLogicTable.Instance.IsViewTran ()) {
				pp = ViewSeatTranFishPos (point );
			} else {
				pp = point ;
			}
			Vector3 pi2 = Util.instance.TransPos (new Vector2 (pp.x, pp.y));
			pi2.z = point_z;

			
			Fish fish = Fish.GetInstance (tr, pi, pi1, pi2);
			AddFish (fish);
			
		}
		//普通鱼死亡
		private void KillFishReq (EventHandleModel.IEvent e)
		{
			// When bullet_ion is 1, myConnon gets SetSuperPower before the kill is handled.
			CMD_S_CatchFishEvent evt = e as CMD_S_CatchFishEvent;
			if (evt.data.fish_kind >= 16) {
				Debug.LogError (evt.data.fish_kind);
			}
			Fish f = GetFishById (evt.data.fish_id);
			if (evt.data.bullet_ion == 1) {
				FishGameManager.instance.myConnon.SetSuperPower ();
			}
			KillFish (f, evt.data.chair_id, evt.data.fish_score, evt.data.i64UserFishScore_);
		}

		/// <summary>
		/// A null fish, already removed or unknown, is ignored. Score and per-kind counts go only
		/// to the local seat. Every seat's kill count is increased, and its fish_score is
		/// overwritten with the lastScore the server sent.
		/// </summary>
		private void KillFish (Fish fish, int seat, long getScore, long lastScore = 0)
		{
			if (fish == null) {
				return;
			} 
			fish.isDead = true;
			//爆炸鱼得分成功声效
			if (fish.kind > 25) {
				AudioClip ac = ResourcesLoader.instance.LoadAudioClip ("bingo");
				HNAudioManager.Instance.Play (ac, false, 0f);
			}

			if (seat == GameLogicTable.Instance.myInfo.LogicSeat) {
				GameConfig.Instance.totalCount += getScore;
	
				//这个是打死鱼的总个数
				killedFishList [fish.kind]++;
					
			}
			GameConfig.Instance.killFishMessage [seat]++;

			GameConfig.Instance.fish_score [seat] = lastScore;

			if (CheckShake (fish.kind)) {
				Debug.LogError ("抖动...");
				CameraShake.Shake (10, new Vector3 (1f, 1f, 1f), new Vector3 (0, 0, 0), 0.1f, 50f, 0f, 0f, false);

			}

			if (ChekcSounds(fish.kind)) {
				AudioClip clip = ResourcesLoader.instance.LoadAudioClip ("fish" + fish.kind + "_" + UnityEngine.Random.Range (1, 3) + "");
				HNAudioManager.Instance.Play (clip, false, 0.8f);
			}
			
			// Platforms are ordered by view seat, so the logical seat is converted when the view
			// is transformed.
			int viewSeat = -1;
			if (GameLogicTable.Instance.IsViewTran ()) {
				viewSeat = GameLogicTable.Instance.LogicToViewSeatNoForFish (seat);
			} else {
				viewSeat = seat;
			}
			
			ShootPlatform plat = FishGameUI.instance.platforms [viewSeat];
			FishGameUI.instance.initCoins (1, plat, fish.transform.position, getScore, getScore, seat, lastScore);
			if (fish.effectId != 0) {
				Effect.GetInstance (fish.effectId, fish.transform.parent, fish.transform.position);
			}
			
			// Killing kind 18 freezes every listed fish until the UnLockFish event calls
			// BeginFishMove.
			if (fish.kind == 18) {//  炸完沉船，剩余的鱼全部停止移动										
				
				StopFishMove ();
			}
			fish.KillFish ();
			
		}

		private bool CheckShake (int id)
		{
			for (int i = 0; i < shakes.Length; i++) {
				if (id == shakes [i]) {
					return true;
				}
			}
			return false;
		}
		//超级炸弹鱼死之后剩余的鱼停止移动
		private void StopFishMove ()
		{
			foreach (Fish f in fishList) {
				f.StopMove ();
			}
		}
		//炸弹还原正常移动
		private void BeginFishMove (IEvent e)
		{
			foreach (Fish f in fishList) {
				f.BeginMove ();
			}
		}

		public void AddFish (Fish f)
		{
			if (f != null) {
				fishList.Add (f);
			}
		}

		public bool HasFish ()
		{
			return fishList != null && fishList.Count > 0;
		}

		public Fish GetFishById (int id)
		{
			for (int i = 0; i < fishList.Count; i++) {
				if (fishList [i].fishId == id) {
					return fishList [i];
				}
			}
			return null;
		}

		public void SetFastFish ()
		{
			foreach (Fish f in fishList) {
				f.AddSpeed ();
			}
		}
	
		/// <summary>
		/// Sorts the array in place by ascending z and returns the fish with the smallest z. The
		/// array must not be empty.
		/// </summary>
		private Fish SortFish (Fish[] arr)
		{
			for (int i = 0; i < arr.Length; i++) {
				for (int j = i + 1; j < arr.Length; j++) {
					if (arr [i].transform.position.z > arr [j].transform.position.z) {
						Fish tem = arr [i];
						arr [i] = arr [j];
						arr [j] = tem;
					}
				}
			}
			return arr [0];
		}
		//检查锁定的鱼
		public bool CheckLockFish (Vector3 hitPoint, ShootPlatform plat)
		{
			// Does nothing unless lock mode is on. The hit point is moved onto the fish plane, and
			// of the fish under it the one with the smallest z becomes the cannon's lock target.
			if (!lockedFish) {
				return false;
			} 
			//检测子弹打到的鱼
			Vector3 realHitPoint = new Vector3 (hitPoint.x, hitPoint.y, FishGameScene.instance.fishList.position.z);
			List<Fish> aliveArr = new List<Fish> ();
			for (int i = 0; i < fishList.Count; i++) {
				Fish f = fishList [i];
				if (CheckHitFish (f, realHitPoint, 0.3f)) {
					aliveArr.Add (fishList [i]);
				}
			}
			if (aliveArr.Count > 0) {
				//有鱼，自动锁定排在前面的鱼
				Fish temp = SortFish (aliveArr.ToArray ());
				FishGameManager.instance.myConnon.lockFish = temp; 
				plat.SetLockedFish (temp.kind, temp.ex_kind);
				FishGameUI.instance.CloseLockTips ();
				return true;
			}
			return false;
			
		}

		private bool ChekcSounds(int id){
			for (int i=0; i<soundsId.Length; i++) {
				if (id==soundsId[i]) {
					return true;
				}
			}
			return false;
		}
		#region 清除数据
		/// <summary>
		/// If the removed fish is the cannon's target, the lock is cleared first.
		/// </summary>
		public void RemoveFish (Fish f)
		{
			if (FishGameManager.instance.myConnon.lockFish == f) {
				//锁定的是这条鱼
				SetLockFish (null);
			}
			fishList.Remove (f);
		}

		public void ClearFish ()
		{
			Debug.LogError ("clearFish");
			foreach (var item in fishList) {
				item.DestroySelf ();
			}
			fishList.Clear ();
		}

		public void Init ()
		{
			AddListener ();


		}

		/// <summary>
		/// Destroys the fish, resets totalCount, unregisters the handlers and zeroes the per-kind
		/// counts. Init must be called again before events are handled.
		/// </summary>
		public void ClearData ()
		{
			ClearFish ();
			GameConfig.Instance.totalCount = 0;

			RemoveListener ();
			for (int i = 0; i < killedFishList.Length; i++) {
				killedFishList [i] = 0;
			}
		}
		#endregion
		//锁定鱼
		public void SetLockFish (Fish f)
		{
			// Sets the cannon's target directly; passing null releases the lock.
			FishGameManager.instance.myConnon.lockFish = f;
			FishGameUI.instance.SetLockFish (false);
		}

		/// <summary>
		/// Kinds 26–29 hit within distance 2 of the heart. Other kinds use an axis-aligned box
		/// around the heart: half of the sprite size minus its borders (pixels / 100), at least
		/// minDis, plus 0.06 by 0.08. For example, width 2.0 with 20 + 20 px of border gives (2.0 -
		/// 0.4) / 2 + 0.06 = 0.86. Kinds 16–21 and 25 test three hearts, each a third as wide.
		/// </summary>
		private bool CheckHitFish (Fish f, Vector3 hitPoint, float minDis)
		{
			float ex = 0.06f;
			float ey = 0.08f;
			Transform fa = f.transform.FindChild ("obj/heart");
			if (26 <= f.kind && f.kind <= 29) {
				return Vector3.Distance (fa.position, hitPoint) < 2;
			} 
			
			
			SpriteRenderer sr = f.transform.FindChild ("obj").GetComponent<SpriteRenderer> ();
			float bx = (sr.sprite.border.x + sr.sprite.border.z) / 100f;
			float by = (sr.sprite.border.y + sr.sprite.border.w) / 100f;
			float dx = Mathf.Max ((sr.sprite.bounds.size.x - bx) / 2, minDis) + ex;
			float dy = Mathf.Max ((sr.sprite.bounds.size.y - by) / 2, minDis) + ey;
			
			
			Vector3 rotation = f.transform.localEulerAngles;
			
			if ((f.kind >= 16 && f.kind <= 21) || f.kind == 25) {
				Transform fa0 = f.transform.FindChild ("obj/heart1");		
				Transform fa1 = f.transform.FindChild ("obj/heart2");
				
				float dx1 = dx / 3;
				
				bool hit = (Mathf.Abs (fa.position.x - hitPoint.x) <= dx1 && Mathf.Abs (fa.position.y - hitPoint.y) <= dy);
				bool hit0 = (Mathf.Abs (fa0.position.x - hitPoint.x) <= dx1 && Mathf.Abs (fa0.position.y - hitPoint.y) <= dy);
				bool hit1 = (Mathf.Abs (fa1.position.x - hitPoint.x) <= dx1 && Mathf.Abs (fa1.position.y - hitPoint.y) <= dy);
				
				return (hit0 || hit1 || hit);

			} 
			return (Mathf.Abs (fa.position.x - hitPoint.x) <= dx && Mathf.Abs (fa.position.y - hitPoint.y) <= dy);
			
		}

		/// <summary>
		/// A bullet with a living lock target is tested only against that fish. Otherwise the first
		/// fish in list order that it hits takes it, so one bullet hits at most one fish.
		/// </summary>
		public void BullectHitReq (Bullect bul)
		{
			if (bul.lockFish && !bul.lockFish.isDead) {
				hitRight (bul.lockFish, bul);
			} else {
				for (int i = 0; i < instance.fishList.Count; i++) {
					Fish f = instance.fishList [i];
					if (hitRight (f, bul)) {
						break;
					}
				}
			}
		}

		/// <summary>
		/// On a hit, the bullet is destroyed, the fish is told which platform index fired, and a
		/// net spawns where the bullet was.
		/// </summary>
		private bool hitRight (Fish f, Bullect bul)
		{
			if (f != null && !f.isDead && CheckHitFish (f, bul.transform.position, 0.3f)) {
				UnityEngine.Object.Destroy (bul.gameObject);
				f.HitFish (bul, (short)bul.myConnon.platform.index);
				Net.GetInstance (f, bul.transform.position, 1);
				return true;
			}
			return false;
		}
	}
}
