/*
 * Spawns fish prefabs through ResourcesLoader, hangs child fish on the "ext1", "ext2" and later
 * anchors of a parent fish, and moves each fish along a Bezier curve that is sampled into the
 * shared vs buffer and replayed by a linear DOTween path tween. Freezing and fast-forwarding act
 * only on that tween's timeScale, so they do nothing before a path exists. A fish leaves play
 * either when its path completes (ItweenAnimationEnd) or when the server confirms a catch
 * (KillFish). Both routes call FishManager.RemoveFish and end in DestroySelf, which recurses into
 * the child fish and restores the tint and effect id that kind 30 changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HNPlat;
using DG.Tweening;
namespace BelveNia
{
	// fish 结构体
	public class Fish : MonoBehaviour
	{
		public Transform body;
		public int fishId;					// 鱼的唯一标识
		public int kind;						// 鱼的类型
		public int ex_kind;					// 巡游 子类型
		public int effectId;					// 特效  
		/// <summary>
		/// Holds effectId as it was at spawn, so DestroySelf can undo the override to 3 that kind
		/// 30 applies.
		/// </summary>
		private int tempEffectId;

		private Animator animator;					// 鱼的帧动画
		private Tweener tweener;						// 鱼的转向动画
		public int lockFishSize = 40;  		// 锁定鱼的大小
		public bool isDead;					// 标记死亡

		private float speed = 15;					// 游动速度
		/// <summary>
		/// Reused by every path this fish builds; each path call overwrites it with points sampled
		/// from the new curve before handing it to DOPath.
		/// </summary>
		private Vector3[] vs = new Vector3[100];	// 寻址点

		public float bodySize = 0.5f;  //鱼的直径

		/// <summary>
		/// Child fish riding on the ext anchors; DestroySelf destroys each of them together with
		/// the parent.
		/// </summary>
		public List<Fish> extfish = new List<Fish> ();

		private void Awake ()
		{
			body = transform.Find ("obj");

			animator = body.GetComponent<Animator> ();
		}

		// 轨迹鱼
		public static Fish GetInstance (FishTrace tr, Vector3 start, Vector3 middle, Vector3 end)
		{
			// For kind 30 the model comes from fish_kind_ex[0] while kind keeps 30. ex_kind reads
			// fish_kind_ex[0] for every kind, so the trace needs at least one entry. One child
			// fish is loaded per fish_kind_ex entry, stopping at the first missing ext anchor.
			int fish_kind = tr.fish_kind;
			if (tr.fish_kind == 30) {
				fish_kind = tr.fish_kind_ex [0];
			}
			// 先获取鱼的模型 
			Transform fish = ResourcesLoader.instance.Load ("fish_" + fish_kind, FishGameScene.instance.fishList, true).GetComponent<Transform> ();
			if (fish == null) {
				return null;
			}
			fish.parent = FishGameScene.instance.fishList; 
			fish.name = "fish_" + fish_kind;
			fish.gameObject.SetActive (true);
			Fish fishData = fish.GetComponent<Fish> ();
			fish.transform.position = start;
			fishData.fishId = tr.fish_id;
			fishData.kind = tr.fish_kind;
			fishData.ex_kind = tr.fish_kind_ex [0];

			// Snapshot taken before the kind 30 branch below can replace effectId.
			fishData.tempEffectId =fishData.effectId;

			if (tr.fish_kind == 30) {
				fishData.transform.FindChild ("obj").GetComponent<SpriteRenderer> ().color = Color.red;
				fishData.effectId = 3;
			}

			// 游骑子鱼
			for (int i = 0; i < tr.fish_kind_ex.Length; i++) {
				Transform name = fish.transform.FindChild ("ext" + (i + 1) + "");
				if (name == null) {
					break;
				}
				// 这里不能用init 这样出来的字鱼都放到fishList下
				Transform extFish = ResourcesLoader.instance.Load ("fish_" + tr.fish_kind_ex [i], FishGameScene.instance.fishList, true).GetComponent<Transform> ();
				extFish.parent = name;
				extFish.localPosition = Vector3.zero;
				extFish.gameObject.SetActive (true);

				Fish ext = extFish.GetComponent<Fish> ();

				fishData.extfish.Add (ext);
			}


			// Speed is looked up by the trace's kind, not the model kind. A config value of 5
			// gives 18, which SetFishPath turns into a duration of distance / 1.8 seconds.
			fishData.speed = FishManager.fishSpeedConfig [tr.fish_kind] * 3.6f;
		
			fishData.SetFishPath (start, middle, end);





			return fishData;
		}

		// 组鱼与群鱼和跑控制 都是用另一个协议，将鱼以一定的方式排列 统一处理，这里无需处理
		public static Fish GetInstance (int id, int type, Vector3 start, int exType = 0, Transform parent = null)
		{
			// This overload places the fish without starting a path. Every child uses exType, at
			// most four anchors are filled, and the parent defaults to the scene's fish list.
			if (parent == null) {
				parent = FishGameScene.instance.fishList;
			}
			int _kind = type;
			if (type == 30) {
				_kind = exType;
			}
			  
			Transform fish = ResourcesLoader.instance.Load ("fish_" + _kind, FishGameScene.instance.fishList, true).GetComponent<Transform> ();
			fish.parent = parent;
			if (fish == null) {
				return null;
			}
			fish.name = "fish_" + type;
			fish.gameObject.SetActive (true);
			Fish fishData = fish.GetComponent<Fish> ();
			fish.transform.position = start;
			// The (0, 90, 0) rotation given here to the fish and to each child is their
			// orientation until a path's look-at rotates them.
			fish.transform.localEulerAngles = new Vector3 (0, 90, 0);

			fishData.fishId = id;
			fishData.kind = type;
			fishData.ex_kind = exType;
			fishData.SetRedFish ();

			// 游骑子鱼
			for (int i = 0; i < 4; i++) {
				Transform name = fish.transform.FindChild ("ext" + (i + 1));
				if (name == null) {
					break;
				}
				// 这里不能用init 这样出来的字鱼都放到fishList下
				Transform extFish = ResourcesLoader.instance.Load ("fish_" + exType, FishGameScene.instance.fishList, true).GetComponent<Transform> ();
				extFish.gameObject.SetActive (true);
				extFish.parent = name;
				extFish.localPosition = Vector3.zero;
				extFish.localEulerAngles = new Vector3 (0, 90, 0);
				extFish.gameObject.SetActive (true);

				Fish ext = extFish.GetComponent<Fish> ();
				ext.kind = exType;

				fishData.extfish.Add (ext);
			}


			return fishData;
		}

		// 变色鱼
		private void SetRedFish ()
		{
			if (kind == 30) {
				transform.FindChild ("obj").GetComponent<SpriteRenderer> ().color = Color.red;
				effectId = 3;
			}
		}

		public static Fish GetInstance (int id, int type, Vector3 start, Vector3 forward, int sp = 15, Transform parent = null)
		{
			// Delegates spawning, then starts the forward swim. DoSwim yields before it builds the
			// tween, so the sp assigned on the next line sets the path duration, not SwimForward's
			// default of 15.
			Fish fishData = GetInstance (id, type, start, 0, parent); 
			if (fishData) {
				fishData.SwimForward (start, forward);
				fishData.speed = sp;
			} 
			return fishData;
		}


		public void SwimToMid (Vector3 start, Vector3 forward, float speed = 15)
		{
			this.speed = speed;
			// Example: start (0,0,0) and forward (1,0,0) give middle (1.5,0,0) and end (3,0,0).
			Vector3 middle = start + forward * 1.5f;
			Vector3 end = start + forward * 3f;
			StartCoroutine (DoSwimMid (start, middle, end, forward, 0));
		}

		private void SetFishPath (Vector3 s, Vector3 m, Vector3 z, float delay = 0)
		{
			// The world origin is the third control point of every curve. vs gets one point per
			// 0.01 step of t.
			Bezier path = new Bezier (s, m, Vector3.zero, z);
			for (int i = 0; i < (int)(1 / 0.01f); i++) {
				Vector3 v = path.GetPointAtTime (i * (float)0.01);
				vs [i] = v;
			}
			// Duration uses the two straight legs through m, not the curve length. Legs of 10 and
			// 10 at speed 15 give 20 / 1.5, about 13.3 seconds.
			float distance = Vector3.Distance (s, m) + Vector3.Distance (m, z);
			tweener = transform.DOPath (vs, distance / (speed * 0.1f))
					  .SetLookAt (-1, null, null)
					  .SetEase (Ease.Linear)
					  .OnComplete (ItweenAnimationEnd);
			if (kind > 25) {
				//若是组鱼 或 群鱼 每 0.3秒改变坐标系 出现s型游动
				InvokeRepeating ("SetFishSide", 1f, 0.3f);
			}
		}

		/// <summary>
		/// Moves each ext anchor to world z -0.5 on every tick, up to five anchors and stopping at
		/// the first missing one.
		/// </summary>
		private void SetFishSide ()
		{


			for (int i = 0; i < 5; i++) {
				Transform name = transform.FindChild ("ext" + (i + 1) + "");
				if (name == null) {
					break;
				}
					name.transform.position = new Vector3 (name.position.x, name.position.y, -0.5f);
			}
		}

		public void Swim (Vector3 from, Vector3 mid, Vector3 end, float delay = 0, float s = 0)
		{
			// An s of 0 keeps the current speed.
			if (s != 0) {
				speed = s;
			}
			StartCoroutine (DoSwim (from, mid, end, delay));
		}

		private IEnumerator DoSwimMid (Vector3 from, Vector3 mid, Vector3 end, Vector3 forward, float delay)
		{
			// The first leg ends in ItweenAnimationMid, which does nothing, so the fish survives
			// it. After delay + 38 seconds the fish is snapped to end, and a second leg of 5 and
			// 10 units along forward runs with the normal end-of-path destruction.
			transform.position = from;
			yield return new WaitForSeconds (delay);
			// 路径运动
			SetFishPathEx (from, mid, end, delay);
			yield return new WaitForSeconds (delay + 38);
			transform.position = end;

			Vector3 mid1 = end + forward * 5f;
			Vector3 end1 = end + forward * 10f;
			SetFishPath (end, mid1, end1, delay);
		}

		private void SetFishPathEx (Vector3 s, Vector3 m, Vector3 z, float delay = 0)
		{
			Bezier path = new Bezier (s, m, Vector3.zero, z);
			for (int i = 0; i < (int)(1 / 0.01f); i++) {
				Vector3 v = path.GetPointAtTime (i * (float)0.01);
				vs [i] = v;
			}
			float distance = Vector3.Distance (s, m) + Vector3.Distance (m, z);
			tweener = transform.DOPath (vs, distance / (speed * 0.1f))
					  .SetLookAt (-1, null, null)
					  .SetEase (Ease.Linear)
					  .OnComplete (ItweenAnimationMid);
		}

		private void ItweenAnimationMid ()
		{

		}

		private IEnumerator DoSwim (Vector3 from, Vector3 mid, Vector3 end, float delay)
		{
			transform.position = from;
			yield return new WaitForSeconds (delay);

			// 路径运动
			SetFishPath (from, mid, end, delay);
		}

		public void SwimForward (Vector3 start, Vector3 forward, float speed = 15)
		{
			this.speed = speed;
			// Example: start (0,0,0) and forward (1,0,0) give middle (10,0,0) and end (20,0,0).
			Vector3 middle = start + forward * 10f;
			Vector3 end = start + forward * 20f;
			StartCoroutine (DoSwim (start, middle, end,0));

		}

		public void BeginMove ()
		{
			// Cancels any freeze in progress and restores normal speed; a fish with no path tween
			// yet has no speed to restore.
			if (tweener != null) {
				tweener.timeScale = 1f;
			}
			StopCoroutine ("DoStopMove");
		}

		public void StopMove ()
		{
			// Started by name so that BeginMove can stop it with StopCoroutine("DoStopMove").
			StartCoroutine ("DoStopMove");

		}

		private IEnumerator DoStopMove ()
		{
			// Freezes the path tween for 15 seconds, then resumes it at normal speed, which also
			// ends any AddSpeed boost.
			if (tweener != null) {
				tweener.timeScale = 0;
			}
			yield return new WaitForSeconds (15);
			if (tweener != null) {
				tweener.timeScale = 1;
			}
		}

		public void AddSpeed ()
		{
			if (tweener != null) {
				// Runs the tween at twenty times normal speed until BeginMove or the end of
				// DoStopMove resets timeScale.
				tweener.timeScale = 20f;
			}
		}
		// fis游动完毕 摧毁之
		private void ItweenAnimationEnd ()
		{
			// Reached when the path tween completes.
			if (gameObject) {
				DestroySelf ();
			}
			FishManager.instance.RemoveFish (this);
		}

		// 吃鱼
		public void HitFish (Bullect bul, short i)
		{
			// Sends a catch request built from the bullet and its cannon's current multiple. The
			// fish stays in play until the server's answer leads to KillFish.
			CMD_C_CatchFish cmd = new CMD_C_CatchFish ();
			cmd.bullet_id = bul.bid;
			cmd.bullet_kind = bul.bKind;
			cmd.bullet_mulriple = bul.myConnon.platform.bullet_mulriple;
			cmd.chair_id = i;
			cmd.fish_id = fishId;
			GameLogicTable.Instance.CatchFishReq (cmd);

		}

		// 打中鱼 收服务器返回的消息KillFish
		public void KillFish ()
		{
			// Removal comes first so the manager stops seeing the fish. DOKill(false) kills the
			// path tween without completing it, so ItweenAnimationEnd does not run a second
			// removal.
			FishManager.instance.RemoveFish (this);
			transform.DOKill (false);
			animator.Play ("dead");
			StartCoroutine (Dead ());						
		}

		private IEnumerator Dead ()
		{
			// Leaves two seconds for the "dead" animation before destroying the fish.
			yield return new WaitForSeconds (2f);
			DestroySelf ();				
		}

		/// <summary>
		/// Faces the dir.
		/// </summary>
		/// <returns>The dir.</returns>
		public Vector3 FaceDir ()
		{
			// Returns the unit vector from the "obj/heart" child to the "obj/head" child.
			Transform eye = transform.Find ("obj/head");
			Transform heart = transform.Find ("obj/heart");
			return (eye.position - heart.position).normalized;
		}

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
			if (!gameObject) {
				return;
			}
			// Children are destroyed first and the list is cleared, so this fish holds no
			// references to them afterwards.
			for (int i = 0; i < extfish.Count; i++) {
				Fish atFish = extfish [i];
				atFish.DestroySelf ();
			}
			extfish.Clear ();

			// Restores the white tint and the saved effect id that kind 30 changed.
			SpriteRenderer srRender =transform.Find("obj").GetComponent<SpriteRenderer>();

			if (srRender != null) {
				srRender.color = Color.white;
			}
			effectId = tempEffectId;
			if (gameObject.activeSelf) {
				
				Destroy (gameObject);
			}
		}
	}
}
