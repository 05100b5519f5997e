/*
 * Spawns fish from loaded prefabs, hangs companion fish on the prefab's ext1, ext2, … points, and
 * moves each fish along a sampled Bezier curve with a DOTween path tween. The trace-based
 * GetInstance sets ids, kind and speed and starts the path at once. The group overloads only spawn
 * the fish and leave the movement to the caller or to SwimForward. The shared tweener field is
 * what StopMove, BeginMove and AddSpeed scale and what KillFish kills. A fish ends through
 * ItweenAnimationEnd when a final path completes, or through KillFish, and both reach DestroySelf.
 */
using UnityEngine;
using System.Collections;
using Common;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

namespace WuKongWithSeaEx
{

	public class Fish : MonoBehaviour
	{
		public Transform body;


		public int fishId;

		public int kind;
		public int ex_kind;

		public int effectId;
		/// <summary>
		/// effectId as the prefab set it, captured by the trace-based GetInstance so DestroySelf
		/// can undo the override to 3 applied to kind 24.
		/// </summary>
		private int tempEffectId;

		/// <summary>
		/// Read by ShootPlatform as the y and z scale of the locked-fish preview.
		/// </summary>
		public int lockFishSize = 40;
		private float speed = 15f;

		/// <summary>
		/// Path points, overwritten by every SetFishPath or SetFishPathEx call: 100 samples at t =
		/// 0, 0.01, …, 0.99.
		/// </summary>
		private Vector3[] vs = new Vector3[100]; //设定点个数

		public Transform heart;

		public float bodySize = 0.5f;

		private Animator animator;


		public Tweener tweener;

		public bool isDead;
		public bool isInScreen;

		/// <summary>
		/// Companion fish attached under the ext points; DestroySelf destroys them recursively and
		/// then clears the list.
		/// </summary>
		public List<Fish> extfish = new List<Fish>();

		void Awake()
		{
			// KillFish plays its animation through this animator, so the prefab needs an "obj"
			// child that carries an Animator.
			body = transform.FindChild("obj");

			animator = body.GetComponent<Animator>();


		}


		public static Fish GetInstance(FishTrace tr, Vector3 start, Vector3 middle, Vector3 end)
		{          
			// For kind 24 the prefab comes from fish_kind_ex[0] while kind still stores 24, so
			// later checks in SetRedFish and DestroySelf see 24. fish_kind_ex needs at least one
			// entry, because [0] is read unconditionally below.
			int kind = tr.fish_kind;
			if(tr.fish_kind ==24){//字母类型为外型
				kind = tr.fish_kind_ex[0];
			}
            Transform fish = ResourcesLoader.instance.Load("fish_" + kind, FishGameScene.instance.fishList).GetComponent<Transform>();
			if (fish == null)
			{
				return null;
			}
			fish.parent = FishGameScene.instance.fishList;

			fish.name = "fish_" + kind;
			fish.gameObject.SetActive(true);
			Fish _fish = fish.GetComponent<Fish>();
			fish.transform.position = start;
			_fish.fishId = tr.fish_id;
			_fish.kind = tr.fish_kind;
			_fish.ex_kind = tr.fish_kind_ex[0];
			_fish.tempEffectId = _fish.effectId;
			_fish.heart = _fish.transform.FindChild("obj/heart");
			
			if(tr.fish_kind == 24){//字母类型为外型
                if(_fish.ex_kind == 6){
                    _fish.transform.FindChild("obj").GetComponent<SpriteRenderer>().color = new Color(1f,0,0,1f);
                }else{
                    _fish.transform.FindChild("obj").GetComponent<SpriteRenderer>().color = Color.red;
                }

				_fish.effectId =3;
			}
			
			if(_fish.kind == 21){
                AudioClip clip = ResourcesLoader.instance.LoadAudioClip("DaShengGe");
                HNAudioManager.Instance.Play(clip, false);
			}

			// Attaches one companion per fish_kind_ex entry to ext1, ext2, … and stops at the
			// first missing point. With three entries but only ext1 and ext2 present, two
			// companions are made.
			for (int i = 0; i < tr.fish_kind_ex.Length; i++)
			{
				Transform cpoint = fish.transform.FindChild("ext" + (i + 1) + "");
				if (cpoint == null)
					break;
				Transform comFish = ResourcesLoader.instance.Load("fish_" + tr.fish_kind_ex[i],FishGameScene.instance.fishList).GetComponent<Transform>();
				comFish.parent = cpoint;
				comFish.localPosition = Vector3.zero;
				comFish.localEulerAngles = Vector3.zero;
				comFish.gameObject.SetActive(true);
				Fish ft = comFish.GetComponent<Fish>();
				_fish.extfish.Add(ft);
			}
			// Speed is the configured value for the kind times 3.6: a config value of 5 gives 18,
			// so the path below runs at 18 × 0.1 = 1.8 units per second.
			_fish.speed = FishManager.fishSpeedConfig[tr.fish_kind] * 3.6f;
			_fish.SetFishPath(start, middle, end, 0f);
			return _fish;
		}

		//鱼群内产生的鱼
		public static Fish GetInstance(int id, int type, Vector3 start, int exType = 0, Transform parent = null)
		{
			// Group spawn: no path is started here, and the parent defaults to the fish list.
			if (parent == null)
				parent = FishGameScene.instance.fishList;

			int kind = type;
			if(type == 24){
				kind = exType;
			}

			Transform fish = ResourcesLoader.instance.Load("fish_" + kind, FishGameScene.instance.fishList).GetComponent<Transform>();
			fish.parent = parent;
			if (fish == null)
			{
				return null;
			}
			// Unlike the trace overload, the name uses type, so a kind-24 fish is named fish_24
			// although it was loaded from fish_exType.
			fish.name = "fish_" + type;
			fish.gameObject.SetActive(true);
			Fish _fish = fish.GetComponent<Fish>();
			fish.transform.position = start;
			fish.transform.localEulerAngles = new Vector3(0, 90, 0);
			_fish.fishId = id;
			_fish.kind = type;
            _fish.ex_kind = exType;
			_fish.heart = _fish.transform.FindChild("obj/heart");
			_fish.SetRedFish();


            // Fills up to four ext points, and every companion gets the exType prefab and kind.
            for (int i = 0; i < 4; i++)
            {
                Transform cpoint = fish.transform.FindChild("ext" + (i + 1) + "");
                if (cpoint == null)
                    break;
                Transform comFish = ResourcesLoader.instance.Load("fish_" + exType, FishGameScene.instance.fishList).GetComponent<Transform>();
				comFish.gameObject.SetActive(true);
                comFish.parent = cpoint;
				comFish.localPosition = Vector3.zero;
				comFish.localEulerAngles = new Vector3(0, 0, 0);
				comFish.gameObject.SetActive(true);
				Fish ft = comFish.GetComponent<Fish>();
                ft.kind = exType;
				_fish.extfish.Add(ft);
			}

			return _fish;
		}

		private void SetRedFish(){
			if(kind ==24){//字母类型为外型
                transform.FindChild("obj").GetComponent<SpriteRenderer>().color = Color.red;
				effectId =3;
			}
		}

		/// <summary>
		/// SwimForward's coroutine builds the path only after its WaitForSeconds(0) resumes on a
		/// later frame, so the sp assigned after the call is the speed that sets the duration.
		/// </summary>
		public static Fish GetInstance(int id, int type, Vector3 start, Vector3 forward, int ext_type, int sp = 15, Transform parent = null)
		{
			Fish fh = Fish.GetInstance(id, type, start, ext_type, parent);
			if (fh)
			{
				fh.SwimForward(start, forward, 15);
				fh.speed = sp;
			}
			return fh;
		}

		private void SetFishPath(Vector3 s, Vector3 m, Vector3 z, float delay = 0, bool isEnd = true)
		{


			// The third control point is always the origin, which pulls the curve toward it.
			// Sampling stops at t = 0.99, one step short of z.
			Bezier bezier = new Bezier(s, m, Vector3.zero, z);
			for (int i = 0; i < 100; i++)
			{
				Vector3 p = bezier.GetPointAtTime(i * 0.01f);
				vs[i] = p;

			}

			//获得总长度   
			float length = Vector3.Distance(s, m) + Vector3.Distance(m, z);
			// Duration is the s–m–z polyline length divided by speed × 0.1; for example, 20 units
			// at speed 15 take 20 / 1.5 ≈ 13.3 s. With isEnd the fish is destroyed and removed on
			// completion; otherwise it rests at the last sample.
			if (isEnd)
			{
				tweener = transform.DOPath(vs, length / (speed * 0.1f), PathType.Linear, PathMode.TopDown2D, 10).SetLookAt(-1).SetEase(Ease.Linear).OnComplete(ItweenAnimationEnd);
			}
			else
			{
				tweener = transform.DOPath(vs, length / (speed * 0.1f), PathType.Linear, PathMode.TopDown2D, 10).SetLookAt(-1).SetEase(Ease.Linear).OnComplete(ItweenAnimationWait);
			}

			// Kinds above 25 have their ext points pinned to world z -0.5, starting after 1 s and
			// repeating every 0.3 s, until DestroySelf cancels it.
			if (kind > 25)
			{
				InvokeRepeating("SetFishSide", 1f, 0.3f);
			}
		}

		void SetFishSide()
		{
			for (int i = 0; i < 5; i++)
			{

				Transform cpoint = transform.FindChild("ext" + (i + 1) + "");
				if (cpoint == null)
					break;
				cpoint.transform.position = new Vector3(cpoint.position.x, cpoint.position.y, -0.5f);
			}
		}

		/**
	 * 中场事件游动
	 * **/
		public void Swim(Vector3 from, Vector3 mid, Vector3 end, float delay = 0, float s = 0)
		{
			// A zero s keeps the current speed.
			if (s != 0)
				speed = s;
			StartCoroutine(DoSwim(from, mid, end, delay));
		}

		/// <summary>
		/// Runs the short mid path first. After a further delay + 38 s it snaps to end and swims 10
		/// units along forward on a path that ends in removal.
		/// </summary>
		private IEnumerator DoSwimMid(Vector3 from, Vector3 mid, Vector3 end, Vector3 forward, float delay)
		{
			transform.position = from;
			yield return new WaitForSeconds(delay);
			SetFishPathEx(from, mid, end, delay);
			yield return new WaitForSeconds(delay + 38f);
			transform.position = end;
			Vector3 mid2 = end + forward * 5;
			Vector3 end2 = end + forward * 10;
			SetFishPath(end, mid2, end2, delay);
		}

		/// <summary>
		/// Moves 3 forward-lengths on a path whose completion handler does nothing, so the fish
		/// waits there for DoSwimMid's second stage.
		/// </summary>
		public void SwimToMid(Vector3 start, Vector3 forward,float speed = 15)
		{
			this.speed = speed;
			Vector3 mid = start + forward * 1.5f;
			Vector3 end = start + forward * 3f;
			StartCoroutine(DoSwimMid(start, mid, end, forward, 0));
		}

		private void SetFishPathEx(Vector3 s, Vector3 m, Vector3 z, float delay = 0)
		{
			Bezier bezier = new Bezier(s, m, Vector3.zero, z);
			for (int i = 0; i < 100; i++)
			{
				Vector3 p = bezier.GetPointAtTime(i * 0.01f);
				vs[i] = p;

			}

			//获得总长度   
			float length = Vector3.Distance(s, m) + Vector3.Distance(m, z);
			tweener = transform.DOPath(vs, length / (speed * 0.1f), PathType.Linear, PathMode.TopDown2D, 10).SetLookAt(-1).SetEase(Ease.Linear).OnComplete(ItweenAnimationMid);
		}

		private void ItweenAnimationMid()
		{

		}

		private IEnumerator DoSwim(Vector3 from, Vector3 mid, Vector3 end, float delay, bool isEnd = true)
		{
			transform.position = from;
			yield return new WaitForSeconds(delay);
			SetFishPath(from, mid, end, delay, isEnd);
		}

		/// <summary>
		/// mid and end lie 10 and 20 forward-lengths out; with a unit forward the path is 20 units
		/// long and ends in removal.
		/// </summary>
		public void SwimForward(Vector3 start, Vector3 forward, float speed = 15)
		{
			this.speed = speed;
			Vector3 mid = start + forward * 10;
			Vector3 end = start + forward * 20;
			StartCoroutine(DoSwim(start, mid, end, 0));
		}

		/// <summary>
		/// mid and end are both start + forward × forwardLength. Both coroutines start now, so
		/// timeToEnd counts from this call, not from arrival. With forwardLength 0 the fish stays
		/// at start until the second leg.
		/// </summary>
		public void SwinForwardToSecond(Vector3 start, Vector3 forward, int forwardLength, float timeToEnd, float speed = 3)
		{
			this.speed = speed;
			Vector3 mid = start + forward * forwardLength;
			Vector3 end = Vector3.zero;
			if (forwardLength != 0)
			{
				end = start + forward * forwardLength;
				StartCoroutine(DoSwim(start, mid, end, 0, false));
			}
			else
			{
				end = start;
			}
			StartCoroutine(SwinForwarToEnd(end, forward, timeToEnd));
		}

		private IEnumerator SwinForwarToEnd(Vector3 start, Vector3 forward, float _timer)
		{
			yield return new WaitForSeconds(_timer);
			Vector3 mid = start + forward * 2;
			Vector3 end = start + forward * 10;
			StartCoroutine(DoSwim(start, mid, end, 0));
		}



		/// <summary>
		/// Stopping by name works because StopMove starts DoStopMove by name. This cancels the
		/// pending 15 s resume.
		/// </summary>
		public void BeginMove()
		{
			if (tweener != null)
			{
				tweener.timeScale = 1f;
				StopCoroutine("DoStopMove");
			}

		}

		public void StopMove()
		{
			StartCoroutine("DoStopMove");
		}

		/// <summary>
		/// Freezes the tween for 15 s and then resumes it. Nothing happens if no tween exists yet.
		/// </summary>
		private IEnumerator DoStopMove()
		{
			if (tweener != null)
			{
				tweener.timeScale = 0;
				yield return new WaitForSeconds(15);
				tweener.timeScale = 1;
			}
		}

		/// <summary>
		/// Runs the current tween 20 times faster until BeginMove or DoStopMove sets timeScale
		/// again.
		/// </summary>
		public void AddSpeed()
		{
			if (tweener != null)
			{
				tweener.timeScale = 20;
			}
		}

		private void ItweenAnimationEnd()
		{
			if (gameObject)
			{
				DestroySelf();
			}
			FishManager.instance.RemoveFish(this);

		}

		private void ItweenAnimationWait()
		{

		}

		//client
		public void HitFish(Bullect bul, short i)
		{

			ShareData.IUserInfo user = GameLogicTable.Instance.GetUserByDeskStation(i);
			// Packs the bullet id, bullet kind, the platform's current multiple, the chair and
			// this fish's id into a catch request. The fish itself is left untouched here.
			CMD_C_CatchFish fish = new CMD_C_CatchFish();
			fish.bullet_id = bul.bid;
			fish.bullet_kind = bul.bKind;
			fish.bullet_mulriple = bul.myConnon.platform.bullet_mulriple;
			fish.chair_id = i;
			fish.fish_id = fishId;
			GameLogicTable.Instance.CatchFishReq(fish);
		}



		/// <summary>
		/// Removes the fish from the manager first, then kills its tweens without completing them,
		/// so ItweenAnimationEnd does not fire. The object is destroyed 2 s later, after the death
		/// animation.
		/// </summary>
		public void KillFish()
		{
			FishManager.instance.RemoveFish(this);
			transform.DOKill(false);
			animator.Play("dile");
			StartCoroutine(Dead());
		}

		private IEnumerator Dead()
		{
			yield return new WaitForSeconds(2f);
			DestroySelf();
		}

		#region
		public Vector3 FaceDir()
		{
			Transform point1 = transform.FindChild("obj/head");

			Transform point2 = transform.FindChild("obj/heart");

			// Unit vector from the heart child to the head child.
			return (point1.position - point2.position).normalized;

		}

		/// <summary>
		/// Destroys the companions first, then sets the obj sprite back to white and effectId to
		/// its spawn value. This object is destroyed only while it is active.
		/// </summary>
		public void DestroySelf()
		{
			if (!gameObject)
				return;

			for (int i = 0; i < extfish.Count; i++)
			{
				Fish _fish = extfish[i];
				_fish.DestroySelf();
			}
			//清空
			extfish.Clear();

			SpriteRenderer sr = transform.FindChild("obj").GetComponent<SpriteRenderer>();

			if (sr != null)
				sr.color = Color.white;

			effectId = tempEffectId;

			if (gameObject.activeSelf)
			{
				Destroy(gameObject);
			}
			// Kind 21 starts the DaShengGe clip at spawn, so its removal stops all music.
			if(kind ==21){
                HNAudioManager.Instance.StopAllMusic();
			}
			CancelInvoke("CheckInScreen");
			CancelInvoke("SetFishSide");
		}

		public void CheckInScreen()
		{
			Vector3 pos = FishGameUI.instance.sceneCamera.WorldToScreenPoint(transform.position);
			// Bounds are strict, so a point lying exactly on a screen edge counts as off screen.
			if (pos.x > 0 && pos.y > 0 && pos.y < Screen.height && pos.x < Screen.width)
			{
				isInScreen = true;
			}
			else
			{
				isInScreen = false;
			}
		}
		#endregion

	}

}
