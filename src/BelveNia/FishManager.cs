/*
 * Keeps the client-side list of live fish and turns server game events into spawning, killing,
 * sweeping and freezing those fish. It is a lazily created plain singleton: Init subscribes it to
 * the event center, and ClearData destroys all fish, unsubscribes and zeroes the kill counters.
 * Fish come from single traces or from group traces that form a ring around fishGroupPoint, the
 * point SweepFishReq recorded for the last bomb fish. Bullet collisions, cannon lock-on and sweep
 * requests all search the shared fishList, and each kill passes through KillFish, which updates
 * statistics, plays camera shake and sound, and hands coins and score to FishGameUI.
 */
using System.Collections.Generic;
using System;
using Tools;
using EventHandleModel;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
#pragma warning disable 219

namespace BelveNia
{
    public class FishManager { 
	    private static FishManager _instance;
	    /// <summary>
	    /// Created on first access. It is not a MonoBehaviour, so nothing subscribes until Init is
	    /// called.
	    /// </summary>
	    public static FishManager instance {
			    get { 
				    if (_instance == null) { 
					    _instance = new FishManager ();
				    }
				return _instance;
			    }
	    }
	    /// <summary>
	    /// Per-kind kill counts for the local seat, indexed directly by fish.kind, so kinds must
	    /// stay within 0 to 31.
	    /// </summary>
	    public int[] killedFishList = new int[32];
	    public  static int[] fishSpeedConfig = new int[32];

        private List<Fish> fishList = new List<Fish>();
        public bool lockedFish;

        //震动鱼篓
        private int[] shakes = new int[]{16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31};//地震ID
        //播放的鱼
        private int[] soundsId = new int[]{10,11,12,13,14,15,16,17};
        /// <summary>
        /// Position of the most recent bomb fish with z set to 0. FishGroupTrace spawns its ring of
        /// fish from here, so a SweepFish event must come before the matching group trace.
        /// </summary>
        private Vector3 fishGroupPoint;
        private int fish32Id;
        private GameObject guide;
       
        private void AddListener()
        {
		    HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.CatchFish,KillFishReq,false);
		    HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.FishTrace,AddFish,false);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.FishGroupTrace, FishGroupTrace, false);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.SweepFish, SweepFishReq, false);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.SweepFishRes, SweepFishRes, false);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.UnLockFish, BeginFishMove, false);

        }

        private void RemoveListener()
        {
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.CatchFish,KillFishReq);
		    HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.FishTrace,AddFish);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.FishGroupTrace, FishGroupTrace);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.SweepFish, SweepFishReq);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.SweepFishRes, SweepFishRes);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.UnLockFish, BeginFishMove);

        }

	    public void AddFish(Fish f)
        {
		    if(f!=null)
		    {
			    fishList.Add (f);
		    }
	    }

        /// <summary>
        /// Also true when the listed fish are already marked dead but not yet removed.
        /// </summary>
        public bool HasFish()
        {
            return fishList != null  && fishList.Count > 0;
        }
        public  void SetFastFish()
        {
            foreach (Fish fish in fishList)
            {
                fish.AddSpeed();
            }
        }
        public void Init()
        {
            AddListener();
        }
        /// <summary>
        /// Handles a bomb catch for any seat. The bomb is killed with the seat's new total, taken
        /// from the platform's label plus the bomb score; if the label does not parse, TryParse
        /// leaves 0. Only the local seat then asks the server to sweep other fish, and the return
        /// ends the whole handler for other seats.
        /// </summary>
        void SweepFishReq(IEvent eve)
        {
            CMD_S_CatchSweepFishEvent ret = eve as CMD_S_CatchSweepFishEvent;
            foreach (Fish f in fishList) {
                if (f.fishId == (int)ret.data.fish_id) {
                    Debug.LogError("申请炸鱼:" + f.kind);
                    ShootPlatform plat = FishGameUI.instance.platforms[GameLogicTable.Instance.LogicToViewSeatNoForFish(ret.data.chair_id)];
                    long l = -1;
                    long.TryParse(plat.moneyLabel.text.ToString(), out l);
                    fishGroupPoint = f.transform.position;
                    fishGroupPoint.z = 0;
                    KillFish(f, (int)ret.data.chair_id, ret.data.i64FishSocre, l + ret.data.i64FishSocre);
                    if (ret.data.chair_id != GameLogicTable.Instance.myInfo.LogicSeat) {
                        Debug.LogError("不是自己不处理");
                        return;
                    }
                    // Kinds 17 and 30 sweep fish of their ex_kind, and any other kind sweeps fish
                    // of its own kind.
                    int kind  = f.kind;
                    if (kind == 17) {
                        kind = f.ex_kind;
                    }
                    if (kind == 30) {
                        kind = f.ex_kind;
                    }
                    SweepFish(f.fishId, kind);
                    break;
                }
            }
            
        }



        /// <summary>
        /// Projects the fish through the scene camera and accepts it only when the point lies
        /// within the screen rectangle, edges included.
        /// </summary>
        bool checkFishInScreen(Transform transform) {
            Vector3 point = FishGameUI.instance.sceneCamera.WorldToScreenPoint(transform.position);
            if (point.x < 0) {
                return false;
            }
            if (point.x > Screen.width) {
                return false;
            }
            if (point.y < 0) {
                return false;
            }
            if (point.y > Screen.height) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects the target fish ids and sends them in one request together with the bomb id and
        /// the local seat. The server result comes back through SweepFishRes.
        /// </summary>
        void SweepFish(int fishId, int kind = -1) {
            List<int> list = new List<int>();
            foreach (Fish fish in fishList) {
                // Only live fish visible to the scene camera, the bomb aside, are included, and
                // kind -1 selects every such fish.
                if (fish != null && !fish.isDead && fish.fishId != fishId && checkFishInScreen(fish.transform)) {
                    if (kind == fish.kind) {
                        list.Add(fish.fishId);
                    }else if (kind == -1) {
                        list.Add(fish.fishId);
                    }
                }
            }
            Debug.LogError("炸出:" + list.Count + "条鱼");
            CMD_C_CatchSweepFish request;
            request = new CMD_C_CatchSweepFish();
            request.Init();
            HNNetToolKit.Instance.memcpy(request.catch_fish_id, list.ToArray());
            request.catch_fish_count = list.Count;
            request.chair_id = (short)GameLogicTable.Instance.myInfo.LogicSeat;
            request.fish_id = fishId;
            GameLogicTable.Instance.SweepFishReq(request);
        }

        /// <summary>
        /// Kills the bomb with the summed score, then each caught fish with its own score. All of
        /// them receive the same final total, lastCore, and ids no longer in fishList are skipped
        /// inside KillFish.
        /// </summary>
        void SweepFishRes(IEvent eve) {
            Debug.LogError("炸鱼结果处理");
            CameraShake.Shake(5, Vector3.one, Vector3.zero, 0.1f, 50, 0, 0, false);
            CMD_S_CatchSweepFishResultEvent ret = eve as CMD_S_CatchSweepFishResultEvent;
            int fishId = ret.data.fish_id;
            int seat = ret.data.chair_id;
            long getScore = ret.data.fish_score_Sum;
            long lastCore = ret.data.i64UserFishScore_;
            Fish f =  GetFishById(fishId);
            KillFish(f, seat, getScore, lastCore);
            for (int i = 0; i < ret.data.catch_fish_count; ++i) {
                int getScorel = (int)ret.data.fish_score[i];
                Fish fish = GetFishById((int)ret.data.catch_fish_id[i]);
                KillFish(fish, seat, getScorel, lastCore);
            }
        }

        /// <summary>
        /// Spreads the group fish evenly around fishGroupPoint. The guide object turns by 360/count
        /// before each spawn and each fish leaves along the guide's up vector; with 8 fish they sit
        /// 45 degrees apart. A count of 0 spawns nothing.
        /// </summary>
        void FishGroupTrace(IEvent eve) {
            Debug.LogError("32号鱼轨迹处理");
            CMD_S_GroupFishTraceEvent ret = eve as CMD_S_GroupFishTraceEvent;
            // The guide is created once and reused, and its rotation is reset so each ring starts
            // from the same heading.
            if (guide == null) {
                guide = new GameObject("guide");
            }
            guide.transform.position = fishGroupPoint;
            guide.transform.localEulerAngles = Vector3.zero;

            float count = ret.data.fish_count;
            float angle = 360 / count;
            Debug.LogError("爆出" +  count +"条鱼");
            for (int i = 0; i < ret.data.fish_count; ++i) {

                guide.transform.Rotate(Vector3.forward, angle);

                int fishId = (int)ret.data.fish_id[i];
                int fishKind = (int)ret.data.fish_kind[i];
                Fish f = Fish.GetInstance(fishId, fishKind, fishGroupPoint, guide.transform.up, 8);
                AddFish(f);
            }
        }
        /// <summary>
        /// Spawns each traced fish except kinds above 26, with 30 as the one exception; 27, 28, 29
        /// and 31 are ignored here.
        /// </summary>
        private void AddFish(IEvent eve)
        {
            FishTraceEvent ret = eve as FishTraceEvent;
            for (int i = 0; i < ret.data.Count; i++) {
                if (ret.data[i].fish_kind > 26 && ret.data[i].fish_kind != 30) {
                    continue;
                }
                if (ret.data[i].fish_kind == 22) {
                    Debug.LogError("fuck...........................收到海底火山 : " + ret.data[i].fish_kind);
                }
                AddFishByServerPoint(ret.data[i]);
                
            }
        }

        public void ShowXY(string str, FPoint pos) {
        }

        

        /// <summary>
        /// Mirrors a server point through the 1400 by 900 field for the rotated seat view; for
        /// example (100, 200) becomes (1300, 700).
        /// </summary>
        public FPoint ViewSeatTranFishPos(FPoint p) {
            FPoint ret = new FPoint();
            ret.x = 1400 - p.x;
            ret.y = 900 - p.y;
            return ret;
        }

        /// <summary>
        /// Uses the first three init_pos points, so the trace must carry at least three. Each is
        /// mirrored when the view is rotated, converted to world space and placed at the fish
        /// container's depth, and then passed to Fish.GetInstance as the path points.
        /// </summary>
        private void AddFishByServerPoint(FishTrace tr) {
            FPoint[] fishServerPoss = tr.init_pos;
            float z = FishGameScene.instance.fishList.position.z;
            FPoint p;
            p = new FPoint();
            FPoint fromPos = fishServerPoss[0];
           
            if (GameLogicTable.Instance.IsViewTran())
            {
                p = ViewSeatTranFishPos(fromPos);
            }
            else {
                p = fromPos;
            }
            Vector3 fishPos0 = Util.instance.TransPos(new UnityEngine.Vector2(p.x, p.y));
            fishPos0.z = z;
            fromPos = fishServerPoss[1];
            if (GameLogicTable.Instance.IsViewTran())
            {
                p = ViewSeatTranFishPos(fromPos);
            }
            else
            {
                p = fromPos;
            }
            Vector3 fishPos1 = Util.instance.TransPos(new UnityEngine.Vector2(p.x, p.y));
            fishPos1.z = z;
            fromPos = fishServerPoss[2];
            if (GameLogicTable.Instance.IsViewTran())
            {
                p = ViewSeatTranFishPos(fromPos);
            }
            else
            {
                p = fromPos;
            }
            
            Vector3 fishPos2 = Util.instance.TransPos(new UnityEngine.Vector2(p.x, p.y));
            fishPos2.z = z;
            AddFish(Fish.GetInstance(tr, fishPos0, fishPos1, fishPos2));
        }

        /// <summary>
        /// Handles an ordinary catch. A bullet_ion value of 1 also triggers super power on the
        /// local cannon before the kill is processed.
        /// </summary>
        private void KillFishReq(IEvent e)
        {
            CMD_S_CatchFishEvent ret = e as CMD_S_CatchFishEvent;
            if(ret.data.fish_kind >=16)
            {
                Debug.LogError(ret.data.fish_kind);
            }
            Fish f = GetFishById(ret.data.fish_id);
            if(ret.data.bullet_ion == 1)
            {
                FishGameManager.instance.myConnon.SetSuperPower();
            }
            KillFish(f , ret.data.chair_id, ret.data.fish_score,ret.data.i64UserFishScore_);
        }

        private void StopFishMove()
        {
            foreach (Fish fish in fishList)
            {
                fish.StopMove();
            }
        }
        /// <summary>
        /// Resumes every fish after a kind 18 kill froze them in KillFish.
        /// </summary>
        private void BeginFishMove(IEvent e)
        {
            foreach (Fish fish in fishList)
            {
                fish.BeginMove();
            }
        }

        /// <summary>
        /// Central kill path shared by single catches and sweeps. A null fish, for example an id
        /// not found by GetFishById, is ignored.
        /// </summary>
        private void KillFish(Fish fish, int seat, long getScore, long lastScore)
        {
            if (fish == null)
            {
                return;
            }
            if (fish.kind > 25)
            {
                AudioClip audioClip = ResourcesLoader.instance.LoadAudioClip("bingo");
                HNAudioManager.Instance.Play(audioClip, false, 0.0f);
            }
            // Marked dead first, so collision and sweep searches skip this fish from here on.
            fish.isDead = true;
            // Kill counts and the session total grow only for the local player's seat.
            if (seat == GameLogicTable.Instance.myInfo.LogicSeat)
            {
                killedFishList[fish.kind]++;
                HNSingleton<GameConfig>.Instance.totalCount += getScore;
            }
            
            if (CheckShake(fish.kind))
            {
                Debug.LogError("抖动...");
                CameraShake.Shake(10, Vector3.one, Vector3.zero, 0.1f, 50, 0, 0, false);
            }
            if (ChekcSounds(fish.kind))
            {
                // Random.Range with integer bounds excludes the upper bound, so the suffix is 1 or
                // 2.
                AudioClip audioClip = ResourcesLoader.instance.LoadAudioClip("fish"+fish.kind+"_"+UnityEngine.Random.Range(1,3)+"");
                HNAudioManager.Instance.Play(audioClip, false, 0.8f);
            }
            // Logic seats are mapped to view seats only when the view is rotated, because
            // platforms are indexed by view seat.
            int vSeat = -1;
            if (GameLogicTable.Instance.IsViewTran())
            {
                vSeat = GameLogicTable.Instance.LogicToViewSeatNoForFish(seat);
            }
            else {
                vSeat = seat;
            }
            ShootPlatform plat = FishGameUI.instance.platforms[vSeat];
            // Money is set at once here and again by FishGameUI.AddMoney after the coin delay.
            plat.SetMoney(lastScore);
            // A fish with an effectId above zero skips the 2-second coin delay in FishGameUI.Dead.
            FishGameUI.instance.initCoins(1, plat, fish.transform.position, getScore, getScore, vSeat, lastScore, fish.effectId > 0);
            if (fish.effectId != 0)
            {
                Effect.GetInstance(fish.effectId, fish.transform.parent, fish.transform.position);
            }
            // Kind 18 freezes all listed fish until an UnLockFish event calls BeginFishMove.
            if (fish.kind == 18)
            {
                StopFishMove();
            }
            fish.KillFish();
        }

        #region 验证配置音效 震动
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
        #endregion
        /// <summary>
        /// Linear search that returns the first fish with the id, or null when none matches.
        /// </summary>
        public  Fish GetFishById(int id)
        {
            for(int i=0;i<fishList.Count;i++)
			{
				if(fishList[i].fishId == id)
				{
					return fishList[i];
				}
			}
			return null;
        }

        /// <summary>
        /// Only in lock mode: locks the cannon on the first listed fish whose xy position lies
        /// within 1.0 world unit of the hit point and shows its kind on the platform.
        /// </summary>
        public bool CheckLockFish(Vector3 hitPoint,ShootPlatform plat)
        {
            if (!lockedFish)
            {
                return false;
            }
            
            Vector2 c = new Vector2(hitPoint.x, hitPoint.y);
            for (int i = 0; i < fishList.Count; i++)
            {
                float dis = Vector2.Distance(new Vector2(fishList[i].transform.position.x, fishList[i].transform.position.y), c);
                if (dis < 1.0f)
                {
                    Fish ff = instance.fishList[i];
                    FishGameManager.instance.myConnon.lockFish = ff;
                    plat.SetLockedFish(ff.kind, ff.ex_kind);
                    return true;
                }
            }
            return false;
        }
        #region 验证配置音效 检测音效
        bool  ChekcSounds(int id)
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
        #endregion
        /// <summary>
        /// A fish being removed that is the cannon's target also clears the lock, so the cannon no
        /// longer references it.
        /// </summary>
        public void RemoveFish(Fish f)//删除单条鱼
        {
            if (FishGameManager.instance.myConnon.lockFish == f)
            {
                SetLockFish(null);
            }
            fishList.Remove(f);
        }

        public void ClearFish()
        {
            Debug.LogError("clearFish");
            foreach (Fish fish in fishList)
            {
                fish.DestroySelf();
            }
            fishList.Clear();
        }
        /// <summary>
        /// Clears fish first and then unsubscribes; Init must run again before events are handled.
        /// </summary>
        public void ClearData()
        {
            ClearFish();
            RemoveListener();
            for(int i = 0; i<killedFishList.Length; i++)
            {
                killedFishList[i] = 0;
            }
        }
        public void SetLockFish(Fish f)
        {
            FishGameManager.instance.myConnon.lockFish = f;
        }
        //子弹跟鱼发生碰撞
        public void  BullectHitReq(Bullect bul)
        {
            // A living locked target is the only fish tested, and the method returns even on a
            // miss, so a locked bullet never hits another fish.
            if (bul.lockFish && !bul.lockFish.isDead)
            {
                hitRight(bul.lockFish, bul);
                return;
            }
            // Otherwise the first fish in list order that the bullet overlaps takes the hit, and
            // the search stops there.
            for (int i = 0;i < instance.fishList.Count;i++)
            {
                Fish f = instance.fishList[i];
                if (hitRight(f, bul))
                {
                    break;
                }
             }
        }
        /// <summary>
        /// Kinds 18 and 19 use a 2-unit radius and kind 20 a 3-unit radius around the heart child.
        /// Other fish use an axis-aligned box of half the sprite bounds minus border/100 per axis,
        /// at least minDis, plus 0.05.
        /// </summary>
        private bool CheckHitFish(Fish f, Vector3 hitPoint, float minDis) {
            Transform hearStav = f.transform.FindChild("obj/heart");
            if (f.kind >= 18  && f.kind <= 19) {
                return Vector3.Distance(hearStav.position, hitPoint) < 2.0f;
            }
            if (f.kind == 20) {
                return (Vector3.Distance(hearStav.position, hitPoint)) < 3.0f;
            }
            
            SpriteRenderer sr = f.transform.FindChild("obj").GetComponent<SpriteRenderer>();

            float dWidth =   (sr.sprite.border.x + sr.sprite.border.z) / 100;
            float dHeight  =  (sr.sprite.border.y + sr.sprite.border.w) / 100;
            // For example, a 2.0-wide sprite with borders of 20 and 20 gives 1.0 - 0.4 = 0.6, then
            // max(0.6, 0.55) + 0.05 = 0.65.
            float sWidth = Mathf.Max(sr.sprite.bounds.size.x / 2 - dWidth, minDis) + 0.05f;
            float sHeight = Mathf.Max(sr.sprite.bounds.size.y / 2 - dHeight, minDis)+ 0.05f;
            Vector3 euler = f.transform.localEulerAngles;
            // When the fish is turned about x by roughly 90 or 270 degrees (60 to 120 or 240 to
            // 300), width and height swap so the box follows its orientation.
            if ((euler.x >= 240 && euler.x <= 300) || (euler.x >= 60 && euler.x <= 120)) {
                float tmp = sWidth;
                sWidth = sHeight;
                sHeight = tmp;
            }

            return Mathf.Abs(hearStav.position.x - hitPoint.x) < sWidth
                            && Mathf.Abs(hearStav.position.y - hitPoint.y) < sHeight;
        }
        /// <summary>
        /// On a hit, destroys the bullet, passes it to the fish with the firing platform's index,
        /// and spawns a net at the bullet position.
        /// </summary>
        bool hitRight(Fish f, Bullect bul)
        {
            if (f == null || f.isDead) return false;
            if (CheckHitFish(f,bul.transform.position,0.55f))
            {
                GameObject.Destroy(bul.gameObject);
                f.HitFish(bul, (short)bul.myConnon.platform.index);
                Net.GetInstance(f, bul.transform.position, 1);
                return true;
            }
            return false;
        }
    }
}
