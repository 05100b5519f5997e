/*
 * Keeps the client-side fish of a fishing game in step with server events. FishManager registers
 * handlers on the event center that create fish (one trace at a time, or a ring burst around a
 * point), resolve catches and bomb sweeps, and pause or resume all movement. Its shared fishList
 * is what input, locking and bullet hit tests all query. InputManager turns held mouse presses
 * into throttled shot requests or lock choices. Bullect flies, bounces off screen edges and asks
 * FishManager for hits every frame, and Coin tweens a reward coin home and then removes it. Init
 * must run before server fish events are expected, and ClearData unregisters the handlers and
 * resets kill counts on a scene switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EventHandleModel;
using HNPlat;
using Tools;
using System.Runtime.InteropServices;

namespace WuKongWithSeaEx
{
    /// <summary>
    /// Lazily created plain-class singleton, not a MonoBehaviour. It owns the list of tracked fish
    /// and every server fish event handler, and the other classes here call into it.
    /// </summary>
    public class FishManager
    {
        private static FishManager _instance;
        /// <summary>
        /// When false, CheckLockFish returns false at once, so presses in auto attack mode never
        /// pick a lock target.
        /// </summary>
        public bool lockedFish;
        /// <summary>
        /// Fish registered by AddFish and removed by RemoveFish or ClearFish. Every lookup by id is
        /// a linear scan of this list in insertion order.
        /// </summary>
        List<Fish> fishList = new List<Fish>();
        /// <summary>
        /// Fish killed by the local player's seat, counted per fish kind (the index is the kind).
        /// It has 25 slots and ClearData zeroes them.
        /// </summary>
        public int[] killedFishList = new int[25];
        /// <summary>
        /// Created on first read and reused afterwards. A new instance starts with an empty list
        /// and no listeners until Init runs.
        /// </summary>
        public static FishManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FishManager();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Binds six event ids to handlers. RemoveListener must name the same ids and methods so
        /// that ClearData detaches exactly these.
        /// </summary>
        private void AddListener()
        {
			HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(DataEventID.CatchFish,KillFishReq);
			HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(DataEventID.FishTrace, AddFish);
			HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(DataEventID.FishGroupTrace, FishGroupTrace);
			HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(DataEventID.SweepFish, SweepFish);
			HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(DataEventID.SweepFishRes, SweepFishRes);
			HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(DataEventID.UnLockFish, BeginFishMove);
        }
        private void RemoveListener()
        {
			HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(DataEventID.CatchFish,KillFishReq);
			HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(DataEventID.FishTrace, AddFish);
			HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(DataEventID.FishGroupTrace, FishGroupTrace);
			HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(DataEventID.SweepFish, SweepFish);
			HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(DataEventID.SweepFishRes, SweepFishRes);
			HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(DataEventID.UnLockFish, BeginFishMove);
        }
        /// <summary>
        /// Null fish are skipped, so every entry added through here is a real fish object.
        /// </summary>
        public void AddFish(Fish f)
        {
            if (f != null)
            {
                fishList.Add(f);
            }
        }
        /// <summary>
        /// True only when some listed fish is alive and inside the screen margin used by
        /// checkFishInScreen. InputManager uses this to refuse shooting when nothing is visible.
        /// </summary>
        public bool HasFish()
        {
            if (fishList == null || fishList.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < fishList.Count; i++)
            {
                Fish f = fishList[i];
                if (f != null && !f.isDead && checkFishInScreen(f.transform))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Calls AddSpeed on every tracked fish. InputManager triggers it when F1 is released.
        /// </summary>
        public void SetFastFish()
        {
            foreach (Fish f in fishList)
            {
                f.AddSpeed();
            }
        }
        public static int[] fishSpeedConfig = new int[25];
        /// <summary>
        /// Registers the event handlers. It must run once per scene before fish events matter, and
        /// ClearData undoes it.
        /// </summary>
        public void Init()
        {
            AddListener();
        }
        /// <summary>
        /// Runs when a bomb-type fish is triggered. It builds a CMD_C_CatchSweepFish request
        /// listing the ids of the fish the bomb takes with it, and sends it through GameLogicTable.
        /// </summary>
        private void SweepFish(IEvent eve)
        {
			CMD_S_CatchSweepFishEvent evt =eve as CMD_S_CatchSweepFishEvent;
			
			CMD_C_CatchSweepFish req = new CMD_C_CatchSweepFish();
			req.Init();
			// GetFishById returns null for an unknown id, and such an event is ignored.
			Fish boomFish = GetFishById(evt.data.fish_id);
			if (boomFish == null)
			{
				return;
			}
			req.fish_id = boomFish.fishId;
			req.chair_id = evt.data.chair_id;
			// Stored before the seat check, so even another player's bomb moves the point where
			// FishGroupTrace will spawn its next ring.
			fishGroupPoint = boomFish.transform.position;
			int viewSeat;
			// When the view is flipped for this seat, the logical chair is mapped to the on-screen
			// platform index. Otherwise the two are the same.
			if (GameLogicTable.Instance.IsViewTran())
			{
				viewSeat = GameLogicTable.Instance.LogicToViewSeatNoForFish(req.chair_id);
			}
			else
			{
				viewSeat = req.chair_id;
			}
			ShootPlatform plat = FishGameUI.instance.platforms[viewSeat];
			// Only the local player's own sweep sends a request; events for other chairs stop
			// here.
			if (evt.data.chair_id != GameLogicTable.Instance.myInfo.LogicSeat)
			{
				Debug.LogError("不是自己不处理");
				return;
			}
			foreach (Fish f in fishList)
			{
				if (f.fishId == evt.data.fish_id)
				{
					int[] targetFishs = null;
					// Kinds 23 and 24 collect visible fish whose kind equals the bomb's ex_kind.
					// Kind 22 passes 22 itself, which findFishsByKind treats as every visible
					// fish.
					if (f.kind == 23)//火药鱼
					{
						targetFishs = findFishsByKind(f.ex_kind, f.fishId);
					}
					else if (f.kind == 22)//局部炸弹
					{
						targetFishs = findFishsByKind(f.kind, f.fishId);
					}
					else if (f.kind == 24)
					{
						targetFishs = findFishsByKind(f.ex_kind, f.fishId);
					}
					// The target ids are copied into the request's catch_fish_id buffer, and their
					// number goes into catch_fish_count for the server.
					HNNetToolKit.Instance.memcpy<int>(req.catch_fish_id, targetFishs);
					req.catch_fish_count = targetFishs.Length;
					GameLogicTable.Instance.CatchSweetFishReq(req);
				}
			}
        }
        /// <summary>
        /// Returns, in list order, the ids of live visible fish other than the bomb itself.
        /// Example: a kind 23 bomb whose ex_kind is 5 yields the ids of every live on-screen kind-5
        /// fish.
        /// </summary>
        int[] findFishsByKind(int fishKind, int bombId)
        {
            List<int> fishs = new List<int>();
            foreach (Fish f in fishList)
            {
                if (!f.isDead && f.fishId != bombId && checkFishInScreen(f.transform))
                {
                    // Passing kind 22 collects every live fish on screen but the bomb, whatever
                    // its kind. Any other value collects only the live fish of that kind. The
                    // candidate set is limited to fish within 50 px of the screen.
                    if (fishKind == 22)
                    {
                        fishs.Add(f.fishId);
                    }
                    else if (f.kind == fishKind)
                    {
                        fishs.Add(f.fishId);
                    }
                }
            }
            return fishs.ToArray();
        }
        /// <summary>
        /// Projects the world position through the scene camera and compares the pixel point with
        /// the screen rectangle widened by 50 px on each side. On a 1280 by 720 screen, x must lie
        /// in -50..1330 and y in -50..770. Depth is not checked.
        /// </summary>
        bool checkFishInScreen(Transform transform)
        {
            Vector3 p = FishGameUI.instance.sceneCamera.WorldToScreenPoint(transform.position);
            if (p.x < -50)
            {
                return false;
            }
            if (p.x > Screen.width + 50)
            {
                return false;
            }
            if (p.y < -50)
            {
                return false;
            }
            if (p.y > Screen.height + 50)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Applies a sweep result for any chair. It shakes the camera, kills the bomb fish with the
        /// summed score, then kills each caught fish with its own score. All of these kills pass
        /// the same chair and the same final player score lastScore.
        /// </summary>
        private void SweepFishRes(EventHandleModel.IEvent eve)
        {
            Debug.LogError("炸鱼结果处理..........");
            CameraShake.Shake(5, Vector3.one, Vector3.zero, 0.1f, 50f);
            CMD_S_CatchSweepFishResultEvent evt = eve as CMD_S_CatchSweepFishResultEvent;
            int fish_id = evt.data.fish_id;
            int chair_id = evt.data.chair_id;
            long score = evt.data.fish_score_Sum;
            long lastScore = evt.data.i64UserFishScore_;
            Fish f = GetFishById(fish_id);
            KillFish(f, chair_id, score, lastScore);
            HNLogger.Log("炸鱼或者打死鱼王：score = " + score);
            // The loop bound is catch_fish_count, so fish_score and catch_fish_id must hold at
            // least that many entries. Ids not in the list give null, which KillFish ignores.
            for (int i = 0; i < evt.data.catch_fish_count; i++)
            {
                int getScore = evt.data.fish_score[i];
                int fishId = evt.data.catch_fish_id[i];
                Fish ff = GetFishById(fishId);
                KillFish(ff, chair_id, getScore, lastScore);
            }
        }
        /// <summary>
        /// Ring center written by SweepFish from the bomb fish's position and read by
        /// FishGroupTrace.
        /// </summary>
        Vector3 fishGroupPoint;
        /// <summary>
        /// Reused helper object. Only its position and rotation matter, and they give each ring
        /// fish its heading.
        /// </summary>
        GameObject guide;
        /// <summary>
        /// Spawns fish_count fish from one point, spread evenly around a circle. The guide is reset
        /// to zero rotation and then turned by 360/count about z before each spawn, so with 8 fish
        /// the headings are 45°, 90° and so on up to 360°. Each fish starts at the center and takes
        /// guide.up as its direction.
        /// </summary>
        private void FishGroupTrace(EventHandleModel.IEvent eve)
        {
            CMD_S_GroupFishTraceEvent evt = eve as CMD_S_GroupFishTraceEvent;
            Debug.LogError("渔圈轨迹处理" + evt.data.byIndex);
            if (guide == null)
            {
                guide = new GameObject("guide");
            }
            Vector3 center = fishGroupPoint;
            // z is forced to 0 here, while AddFishByServerPoint uses the fish container's z.
            center.z = 0;
            guide.transform.position = center;
            guide.transform.localEulerAngles = Vector3.zero;
            float count = evt.data.fish_count;
            // With a count of 0 this is infinity, but the loop body then never runs.
            float spaceAngle = 360f / (float)count;
            Debug.LogError("爆出" + count + "条鱼");
            for (int i = 0; i < evt.data.fish_count; i++)
            {
                guide.transform.Rotate(Vector3.forward, spaceAngle);
                int id = evt.data.fish_id[i];
                int kind = evt.data.fish_kind[i];
                // Every fish in the ring takes the red kind stored in slot 0.
                int redKind = evt.data.fish_red_kind[0];
                Fish f = Fish.GetInstance(id, kind, center, guide.transform.up, redKind, 8);
                AddFish(f);
            }
        }
        /// <summary>
        /// Creates one fish per trace entry in the event, skipping entries whose kind is 25 or
        /// more.
        /// </summary>
        private void AddFish(EventHandleModel.IEvent eve)
        {
			FishTraceEvent evt=eve as FishTraceEvent;

			for (int i=0;i<evt.data.Count;i++)
			{
				int kind =evt.data[i].fish_kind;
				if (kind <25)
				{
					AddFishByServerPoint(evt.data[i]);
				}
			}
        }
        /// <summary>
        /// Mirrors a server point through the center of a 1400 by 900 field, so (100, 200) becomes
        /// (1300, 700). It is used when the view is flipped for this seat.
        /// </summary>
        public FPoint ViewSeatTranFishPos(FPoint p)
        {
            return (new FPoint
            {
                x = 1400f - p.x,
                y = 900f - p.y
            });
        }
        /// <summary>
        /// Reads init_pos[0], [1] and [2] as start, middle and end points, so a trace needs at
        /// least three points. Each point is mirrored when the view is flipped, converted by
        /// Util.TransPos, and placed on the fish container's z plane. The fish is then created and
        /// registered.
        /// </summary>
        private void AddFishByServerPoint(FishTrace tr)
        {
            FPoint[] points = tr.init_pos;
			float z=FishGameScene.instance.fishList.position.z;
			FPoint point=new FPoint();
			FPoint tPoint =points[0];
            if (GameLogicTable.Instance.IsViewTran())
			{
				point = ViewSeatTranFishPos(tPoint);
			}
			else
			{
				point = tPoint;
			}
			Vector3 startPoint =Util.instance.TransPos(new Vector2(point.x,point.y));
			startPoint.z=z;

			tPoint =points[1];
            if (GameLogicTable.Instance.IsViewTran())
			{
				point = ViewSeatTranFishPos(tPoint);
			}
			else
			{
				point = tPoint;
			}
			Vector3 centerPoint =Util.instance.TransPos(new Vector2(point.x,point.y));
			centerPoint.z=z;

			tPoint =points[2];
            if (GameLogicTable.Instance.IsViewTran())
			{
				point = ViewSeatTranFishPos(tPoint);
			}
			else
			{
				point = tPoint;
			}
			Vector3 endPoint =Util.instance.TransPos(new Vector2(point.x,point.y));
			endPoint.z=z;
			// The three converted points define this fish's path; the fish is then added to
			// fishList so hits and locks can find it.
			Fish f=Fish.GetInstance(tr,startPoint,centerPoint,endPoint);
			AddFish(f);
        }
        /// <summary>
        /// Handles a single catch. It looks up the fish, grants the local cannon super power when
        /// bullet_ion is 1, and runs KillFish with the server's catch score and the player's new
        /// total.
        /// </summary>
        private void KillFishReq(EventHandleModel.IEvent e)
        {
			CMD_S_CatchFishEvent evt=e as CMD_S_CatchFishEvent;
			if (evt.data.fish_kind >= 16)
			{
				Debug.LogError(evt.data.fish_kind);
			}
			Fish f =GetFishById(evt.data.fish_id);

			if (evt.data.bullet_ion ==1)
			{
				FishGameManager.instance.myConnon.SetSuperPower();
			}
			// A fish id the client does not know gives null, and KillFish then does nothing,
			// although the super power step above has already run.
			KillFish(f,evt.data.chair_id,evt.data.fish_score,evt.data.i64UserFishScore_);
        }
        /// <summary>
        /// Freezes every tracked fish and the FishArray. BeginFishMove reverses this when the
        /// UnLockFish event arrives.
        /// </summary>
        void StopFishMove()
        {
            foreach (Fish f in fishList)
            {
                f.StopMove();
            }
            FishArray.instance.StopMove();
        }
        void BeginFishMove(IEvent e)
        {
            foreach (Fish f in fishList)
            {
                f.BeginMove();
            }
            FishArray.instance.BeginMove();
        }
        /// <summary>
        /// Marks the fish dead first, so hit tests, HasFish and findFishsByKind skip it from then
        /// on. It then plays sound and shake by kind, credits the local seat's statistics, spawns
        /// coins flying to the catching seat's platform, shows the fish's effect, and finally calls
        /// fish.KillFish. A null fish is ignored.
        /// </summary>
        void KillFish(Fish fish, int seat, long getScore, long lastScore)
        {
            if (fish == null)
            {
                return;
            }
            fish.isDead = true;
			if (fish.kind >25)
			{
                AudioClip bigClip = ResourcesLoader.instance.LoadAudioClip("BigFish");
				HNBehaviourSingleton<HNAudioManager>.Instance.Play(bigClip, false, 0);
			}
			// Only kills by the local player's seat update killedFishList and the running
			// GameConfig.totalCount.
			if (seat ==GameLogicTable.Instance.myInfo.LogicSeat)
			{
                killedFishList[fish.kind]++;
                HNSingleton<GameConfig>.Instance.totalCount += getScore;
			}
            if (CheckShake(fish.kind))
            {
                Debug.LogError("抖动...");
                CameraShake.Shake(10, Vector3.one, Vector3.zero, 0.1f, 50f);
            }
            if (ChekcSounds(fish.kind))
            {
                // Random.Range with int arguments excludes the upper bound, so the clip suffix is
                // 1 or 2. A kind 12 fish plays fish12_1 or fish12_2.
                AudioClip clip = ResourcesLoader.instance.LoadAudioClip("fish" + fish.kind + "_" + UnityEngine.Random.Range(1, 3) + "");
                HNBehaviourSingleton<HNAudioManager>.Instance.Play(clip, false, 0.8f);
            }

            // The logical seat is mapped to the on-screen platform the same way as in SweepFish,
            // so coins fly to the right cannon.
            int viewSeat = -1;
            if (GameLogicTable.Instance.IsViewTran())
            {
                viewSeat = GameLogicTable.Instance.LogicToViewSeatNoForFish(seat);
            }
            else
            {
                viewSeat = seat;
            }
			ShootPlatform plat=FishGameUI.instance.platforms[viewSeat];

			FishGameUI.instance.initCoins(1,plat,fish.transform.position,getScore,getScore,viewSeat,lastScore);
			// An effectId of 0 means no death effect. Any other id spawns the effect under the
			// fish's parent at its position.
			if (fish.effectId != 0 )
			{
				Effect.GetInstance(fish.effectId,fish.transform.parent,fish.transform.position);
			}
            // Killing a kind 18 fish freezes all fish until an UnLockFish event reaches
            // BeginFishMove.
            if (fish.kind == 18)
            {
                StopFishMove();
            }
            fish.KillFish();
        }
        /// <summary>
        /// Fish kinds whose death shakes the camera, from 18 to 23.
        /// </summary>
        int[] shakes = new int[] { 18, 19, 20, 21, 22, 23 };
        bool CheckShake(int id)
        {
            for (int i = 0; i < shakes.Length; i++)
            {
                if (id == shakes[i])
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the first fish with this id, including a fish already marked dead that is still
        /// listed, or null when none matches.
        /// </summary>
        public Fish GetFishById(int id)
        {
            for (int i = 0; i < fishList.Count; i++)
            {
                if (fishList[i].fishId == id)
                {
                    return fishList[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Orders the array in place by ascending z with a pairwise exchange sort and returns the
        /// first element, the fish with the smallest z. The array must not be empty, and
        /// CheckLockFish only calls it with at least one fish.
        /// </summary>
        Fish SortFish(Fish[] arr)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                for (int j = i + 1; j < arr.Length; j++)
                {
                    if (arr[i].transform.position.z > arr[j].transform.position.z)
                    {
                        Fish temp = arr[i];
                        arr[i] = arr[j];
                        arr[j] = temp;
                    }
                }
            }
            return arr[0];
        }
        /// <summary>
        /// In lock mode, gathers every tracked fish whose hit box contains the point, using a
        /// minimum half-size of 0.55. It makes the one with the smallest z the local cannon's lock
        /// target, shows its kind on the platform and closes the lock tip. It returns whether a
        /// fish was locked.
        /// </summary>
        public bool CheckLockFish(Vector3 hitPoint, ShootPlatform plat)
        {
            if (!lockedFish)
            {
                return false;
            }
            Vector3 hitp = new Vector3(hitPoint.x, hitPoint.y, FishGameScene.instance.fishList.position.z);
            List<Fish> hitFishList = new List<Fish>();
            for (int i = 0; i < fishList.Count; i++)
            {
                Fish f = fishList[i];
                // The test uses the original hitPoint; dead fish are not filtered out here, unlike
                // in hitRight.
                if (CheckHitFish(f, hitPoint, 0.55f))
                {
                    hitFishList.Add(f);
                }
            }
            if (hitFishList.Count > 0)
            {
                Fish lockFish = SortFish(hitFishList.ToArray());
                FishGameManager.instance.myConnon.lockFish = lockFish;
                plat.SetLockedFish(lockFish.kind, lockFish.ex_kind);
                FishGameUI.instance.CloseLockTips();
                return true;
            }
            return false;
        }
        int[] soundsId = new int[] { 10, 11, 12, 13, 14, 15, 16, 17 };
        /// <summary>
        /// Fish kinds from 10 to 17 play a kind-specific voice clip when they die.
        /// </summary>
        bool ChekcSounds(int id)
        {
            for (int i = 0; i < soundsId.Length; i++)
            {
                if (id == soundsId[i])
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Drops the local cannon's lock first when it points at this fish, so the lock is released
        /// together with the fish.
        /// </summary>
        public void RemoveFish(Fish f)
        {
            if (FishGameManager.instance.myConnon.lockFish == f)
            {
                SetLockFish(null);
            }
            fishList.Remove(f);
        }
        /// <summary>
        /// 清理鱼
        /// </summary>
        public void ClearFish()
        {
            // Visible fish are sped up and left to swim away, while off-screen fish are destroyed
            // at once. The list is emptied either way, so the sped-up fish are no longer tracked
            // for hits, locks or sweeps.
            Debug.LogError("clearFish");
            foreach (Fish f in fishList)
            {
				if (f != null)
				{
                    if (checkFishInScreen(f.transform))
                    {
                        f.AddSpeed();
                    }
                    else
                    {
                        f.DestroySelf();
                    }
				}
            }
            fishList.Clear();
        }
        /// <summary>
        /// 切换场景清理数据
        /// </summary>
        public void ClearData()
        {
            // Resets state for a scene switch: fish are cleared, handlers unregistered (Init must
            // run again before events are received) and kill counts set to zero.
            ClearFish();
            RemoveListener();
            for (int i = 0; i < killedFishList.Length; i++)
            {
                killedFishList[i] = 0;
            }
        }
        /// <summary>
        /// The lock target lives on the local cannon; null clears it.
        /// </summary>
        public void SetLockFish(Fish f)
        {
            FishGameManager.instance.myConnon.lockFish = f;
        }
        /// <summary>
        /// A bullet locked on a live fish is tested only against that fish, and a miss leaves it
        /// flying. Otherwise the scan stops at the first listed fish it hits, so one bullet hits at
        /// most one fish.
        /// </summary>
        public void BullectHitReq(Bullect bul)
        {
            if (bul.lockFish && !bul.lockFish.isDead)
            {
                hitRight(bul.lockFish, bul);
                return;
            }
            for (int i = 0; i < instance.fishList.Count; i++)
            {
                Fish f = instance.fishList[i];
                if (hitRight(f, bul))
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Builds a box around the fish's heart child. The half-width is half the sprite's bounds
        /// width minus its left and right borders (pixels divided by 100 into world units), at
        /// least minDis, plus 0.06; the half-height works the same way plus 0.08. Example: a width
        /// of 2.0 with borders of 20 and 20 px gives 1.0 - 0.4 = 0.6, which stays above 0.55, then
        /// 0.66. The fish needs children named obj (with a SpriteRenderer) and obj/heart.
        /// </summary>
        bool CheckHitFish(Fish f, Vector3 hitPoint, float minDis)
        {
            SpriteRenderer sr = f.transform.FindChild("obj").GetComponent<SpriteRenderer>();
            float w = (sr.sprite.border.x + sr.sprite.border.z) / 100f;
            float h = (sr.sprite.border.y + sr.sprite.border.w) / 100f;
            float xw = Mathf.Max(sr.sprite.bounds.size.x / 2f - w, minDis) + 0.06f;
            float yh = Mathf.Max(sr.sprite.bounds.size.y / 2f - h, minDis) + 0.08f;
            Transform heart = f.transform.FindChild("obj/heart");
            // Kind 18 uses three boxes, each a third as tall, around heart, heart1 and heart2. A
            // point inside any one of them counts as a hit.
            if (f.kind == 18)//皇帝蟹
            {
                Transform heart1 = f.transform.FindChild("obj/heart1");
                Transform heart2 = f.transform.FindChild("obj/heart2");
                yh = yh / 3;
                bool bHead = Mathf.Abs(heart.position.x - hitPoint.x) <= xw && Mathf.Abs(heart.position.y - hitPoint.y) <= yh;
                bool bBody = Mathf.Abs(heart1.position.x - hitPoint.x) <= xw && Mathf.Abs(heart1.position.y - hitPoint.y) <= yh;
                bool bBody1 = Mathf.Abs(heart2.position.x - hitPoint.x) <= xw && Mathf.Abs(heart2.position.y - hitPoint.y) <= yh;
                return bBody1 || bBody || bHead;
            }
            return Mathf.Abs(heart.position.x - hitPoint.x) <= xw && Mathf.Abs(heart.position.y - hitPoint.y) <= yh;
        }
        /// <summary>
        /// On a hit, destroys the bullet, reports it through HitFish with the shooter's platform
        /// index, and spawns a net. Bullet kinds 3 and 7 pass 1.3 instead of 1.0 as the net's last
        /// argument. It returns true so the caller stops scanning.
        /// </summary>
        bool hitRight(Fish f, Bullect bul)
        {
            if (f != null && !f.isDead && CheckHitFish(f, bul.transform.position, 0.55f))
            {
                UnityEngine.Object.Destroy(bul.gameObject);
                f.HitFish(bul, (short)bul.myConnon.platform.index);
                if (bul.bKind == 3 || bul.bKind == 7)
                {
                    Net.GetInstance(f, bul.transform.position, 1, 1.3f);
                }
                else
                {
                    Net.GetInstance(f, bul.transform.position, 1, 1.0f);
                }
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// MonoBehaviour singleton that creates its own GameObject on first access. It turns mouse
    /// input into shot requests or lock choices for the local seat.
    /// </summary>
    public class InputManager : MonoBehaviour
    {
        private static InputManager _instance;
        public static InputManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("InputManager").AddComponent<InputManager>();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Logical seat of the local player and its on-screen platform index, filled in by
        /// TryToGetMyInfo.
        /// </summary>
        int mySeat;
        int viewSeat;
        /// <summary>
        /// Counts failed polls while waiting for the local player's info.
        /// </summary>
        int tempt = 0;
        /// <summary>
        /// Polls TryToGetMyInfo every 0.1 s, starting after 0.01 s, until the local player's info
        /// is available.
        /// </summary>
        public void Init()
        {
            InvokeRepeating("TryToGetMyInfo", 0.01f, 0.1f);
        }
        /// <summary>
        /// Once myInfo exists, it stores both seats, resets the counter and stops polling. After
        /// more than 50 failed polls, about 5 s, it calls QuickGame and resets the counter; the
        /// return skips CancelInvoke, so polling goes on.
        /// </summary>
        void TryToGetMyInfo()
        {
            if (GameLogicTable.Instance.myInfo != null)//获得了自己的顺序号
            {
                mySeat = GameLogicTable.Instance.myInfo.LogicSeat;
				viewSeat=mySeat;
                if (GameLogicTable.Instance.IsViewTran())
                {
					viewSeat=GameLogicTable.Instance.LogicToViewSeatNoForFish(viewSeat);
                }
                tempt = 0;
                CancelInvoke("TryToGetMyInfo");
            }
            else
            {
                tempt++;
                if (tempt > 50)
                {
                    tempt = 0;
                    HNLogger.LogError("等待玩家自己的数据超时");
                    FishGameManager.instance.QuickGame();
                    return;
                }
            }
        }
        /// <summary>
        /// Raycasts the current mouse position through every EventSystem raycaster; any result
        /// means a UI element lies under the pointer. EventSystem.current must exist.
        /// </summary>
        private bool IsPointerOverUIObject()
        {
            //创建一个点击事件  
            UnityEngine.EventSystems.PointerEventData eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            //将点击位置的屏幕坐标赋值给点击事件  
            eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<UnityEngine.EventSystems.RaycastResult> result = new List<UnityEngine.EventSystems.RaycastResult>();
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, result);
            return result.Count > 0;
        }
        float t = 0;
        float time = 0;
        /// <summary>
        /// While the left button is held, presses over UI are ignored and a tip is shown when no
        /// fish is visible. Then it either tries to lock a fish (auto attack mode) or requests a
        /// shot, at most once per shootSpeed seconds. Releasing F1 speeds up all fish.
        /// </summary>
        void Update()
        {
            if (Input.GetMouseButton(0))
            {
                if (IsPointerOverUIObject())
                {
                    return;
                }
                if (!FishManager.instance.HasFish())
                {
                    TextTip.Instance.ShowTip("鱼儿还没出来，别着急！", false, true, 3f);
                    return;
                }
                if (HNSingleton<GameConfig>.Instance.IsAutoAttack)
                {
                    ShootPlatform plat = FishGameUI.instance.platforms[viewSeat];
                    Vector3 dir = Vector3.zero;
                    RaycastHit hitInfo;
                    Ray ray = FishGameUI.instance.sceneCamera.ScreenPointToRay(Input.mousePosition);
                    // A physics collider must lie under the pointer; if nothing is hit,
                    // hitInfo.transform stays null and the press does nothing.
                    Physics.Raycast(ray, out hitInfo);
                    if (hitInfo.transform == null)
                    {
                        return;
                    }
                    Vector3 hitPoint = hitInfo.point;
                    // The hit point is moved onto the cannon's z plane before the lock test.
                    hitPoint.z = plat.connon.transform.position.z;
                    dir = hitPoint - plat.connon.transform.position;
                    dir = dir.normalized;
                    FishManager.instance.CheckLockFish(hitPoint, plat);
                }
                else
                {
                    // With shootSpeed 0.3, a held button fires about 3.3 shots per second, limited
                    // further by frame timing.
                    if (Time.timeSinceLevelLoad - t > shootSpeed)
                    {
                        FishGameManager.instance.ShootRequest(mySeat);
                        t = Time.timeSinceLevelLoad;
                    }
                }
            }
            if (Input.GetKeyUp(KeyCode.F1))
            {
                FishManager.instance.SetFastFish();
            }
        }
        /// <summary>
        /// Minimum seconds between shot requests in manual mode.
        /// </summary>
        public float shootSpeed = 0.3f;
    }
    /// <summary>
    /// Bullet that flies straight or homes on its lock target, bounces off screen edges and asks
    /// FishManager for a hit every frame.
    /// </summary>
    public class Bullect : MonoBehaviour
    {
        public Connon myConnon;
        public int speed = 5;
        private Vector3 dir;
        public int bid;
        public Fish lockFish;
        public int bKind;
        /// <summary>
        /// Loads the prefab bullet_ followed by the id under the bullet container and places it at
        /// the cannon's shoot point on the fish plane. It is rotated by angle, with seats below
        /// iViewSeatBase and seats at or above it facing opposite ways; the pairing swaps when the
        /// view is flipped. It copies the cannon's lock target and records the bullet id and kind,
        /// and the id is also stored in GameConfig.bulletID.
        /// </summary>
        public static Bullect GetInstance(Connon connon, int id, float angle, int bullet_id, int realKind)
        {
            GameObject bullect = ResourcesLoader.instance.Load("bullet_" + id, FishGameScene.instance.bulletList, true);
            bullect.name = "bullet_" + id;
            Bullect bul = bullect.GetComponent<Bullect>();
            bullect.transform.position = new Vector3(connon.shootPoint.position.x, connon.shootPoint.position.y, FishGameScene.instance.fishList.position.z);
            bul.shoot = true;
            bul.myConnon = connon;
			int viewSeat=GameLogicTable.Instance.LogicToViewSeatNoForFish(connon.platform.index);
            if (GameLogicTable.Instance.IsViewTran())//电脑上大排左方向
            {
                if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                {
                    bul.transform.localEulerAngles = new Vector3(180, 0, -angle);
                }
                else
                {
                    bul.transform.localEulerAngles = new Vector3(0, 0, angle);
                }
            }
            else
            {
                if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                {
                    bul.transform.localEulerAngles = new Vector3(0, 0, angle);
                }
                else
                {
                    bul.transform.localEulerAngles = new Vector3(180, 0, -angle);
                }
            }
            // The lock is copied once here, so a later lock change on the cannon does not steer
            // bullets already in flight.
            if (connon.lockFish)
            {
                bul.lockFish = connon.lockFish;
            }
            bul.bid = bullet_id;
            bul.bKind = realKind;
            HNSingleton<GameConfig>.Instance.bulletID = bullet_id;
            return bul;
        }
        private Vector3 startPos;
        void Start()
        {
            startPos = transform.position;
        }
        public bool shoot;
        /// <summary>
        /// Each frame runs the edge bounce and destroy check, then the hit test, which may destroy
        /// this bullet, then steering and movement. A live lock target pulls the direction toward
        /// its heart, or its position when it has no heart; otherwise the bullet follows its own up
        /// axis. The step is scaled by deltaTime and GameConfig.iShotSpeed.
        /// </summary>
        void Update()
        {
            if (shoot)
            {
                CheckDestory();
                CheckFish();
                if (lockFish && !lockFish.isDead)
                {
                    Vector3 fishPos = lockFish.transform.position;
                    if (lockFish.heart != null)
                    {
                        fishPos = lockFish.heart.position;
                    }
                    dir = (fishPos - this.transform.position).normalized;
                }
                else
                {
                    dir = transform.up;
                }
                try
                {
                    this.transform.Translate(dir * Time.deltaTime * HNSingleton<GameConfig>.Instance.iShotSpeed);
                }
                catch (System.Exception)
                {
                    Debug.LogError("子弹移动出现问题222222222222222");
                    Destroy(this.gameObject);
                    return;
                }
            }
        }
        void CheckFish()
        {
            FishManager.instance.BullectHitReq(this);
        }
        /// <summary>
        /// Destroys the bullet if its cannon is gone. For each screen edge the bullet has crossed,
        /// it drops the local player's lock and measures the angle between its up axis and a
        /// reference axis chosen by edge, seat side and view flip. It then turns by minus twice
        /// that angle about z to bounce back.
        /// </summary>
        void CheckDestory()
        {
            if (myConnon == null)
            {
                Destroy(this.gameObject);
                return;
            }
            Vector3 p = FishGameUI.instance.sceneCamera.WorldToScreenPoint(this.transform.position);
            Bullect bullect = this.transform.GetComponent<Bullect>();
			int viewSeat =GameLogicTable.Instance.LogicToViewSeatNoForFish(bullect.myConnon.platform.index);
            float angle = 0;
            if (p.x < 0)
            {
                if (lockFish && myConnon.selfPlayer)
                {
                    FishManager.instance.SetLockFish(null);
                }
                if (GameLogicTable.Instance.IsViewTran())
                {
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.up);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, Vector3.up);
                    }
                }
                else
                {
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, Vector3.up);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.up);
                    }
                }
                // Acos of the dot product of two unit vectors gives the angle between them,
                // converted to degrees. A dot of 0.5 gives 60°, so the bullet turns by -120°.
                angle = Mathf.Acos(angle) * Mathf.Rad2Deg;
                this.transform.Rotate(Vector3.forward, -angle * 2);
            }
            if (p.x > Screen.width)
            {
                if (lockFish && myConnon.selfPlayer)
                {
                    FishManager.instance.SetLockFish(null);
                }
                if (GameLogicTable.Instance.IsViewTran())
                {
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, Vector3.up);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.up);
                    }
                }
                else
                {
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.up);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, Vector3.up);
                    }
                }
                angle = Mathf.Acos(angle) * Mathf.Rad2Deg;
                this.transform.Rotate(Vector3.forward, -angle * 2);
            }
            if (p.y < 0)
            {
                if (lockFish && myConnon.selfPlayer)
                {
                    FishManager.instance.SetLockFish(null);
                }
                if (GameLogicTable.Instance.IsViewTran())
                {
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, Vector3.right);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.right);
                    }
                }
                else
                {
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.right);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, Vector3.right);
                    }
                }
                angle = Mathf.Acos(angle) * Mathf.Rad2Deg;
                this.transform.Rotate(Vector3.forward, -angle * 2);
            }
            if (p.y > Screen.height)
            {
                if (lockFish && myConnon.selfPlayer)
                {
                    FishManager.instance.SetLockFish(null);
                }
                if (GameLogicTable.Instance.IsViewTran())
                {
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.right);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, Vector3.right);
                    }
                }
                else
                {
                    if (viewSeat < HNSingleton<GameConfig>.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, Vector3.right);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.right);
                    }
                }
                angle = Mathf.Acos(angle) * Mathf.Rad2Deg;
                this.transform.Rotate(Vector3.forward, -angle * 2);
            }
            // A bullet more than 5000 px outside the screen on any side is removed.
            if (p.x < -5000 || p.x > Screen.width + 5000 || p.y < -5000 || p.y > Screen.height + 5000)
            {
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }
    }
    
    /// <summary>
    /// Reward coin that tweens from where it spawns to its parent's origin and removes itself when
    /// the tween finishes.
    /// </summary>
    public class Coin : MonoBehaviour
    {
        /// <summary>
        /// Loads coin_ followed by the id under parent and sets its world position. The tween runs
        /// from the resulting local position to (0,0,0) in parent space, and its finish callback
        /// destroys the coin.
        /// </summary>
        public static Coin GetInstance(int id, Transform parent, Vector3 pos)
        {
            GameObject coin = ResourcesLoader.instance.Load("coin_" + id, parent, true);
            coin.SetActive(true);
            coin.name = "coin_" + id;
            coin.transform.position = pos;
            TweenPosition tp = coin.GetComponent<TweenPosition>();
            tp.Form = coin.transform.localPosition;
            tp.To = new Vector3(0, 0, 0);
            (tp as Behaviour).enabled = true;
            Coin c = coin.GetComponent<Coin>();
            tp.AddOnFinished(c.Fishish);
            return c;
        }
        /// <summary>
        /// Finish callback of the position tween: destroys the coin's GameObject.
        /// </summary>
        private void Fishish()
        {
            GameObject.Destroy(this.gameObject);
        }
    }
}
