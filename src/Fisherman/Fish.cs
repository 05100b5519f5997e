/*
 * Drives one on-screen fish. The static GetInstance overloads load a fish prefab under the scene's
 * fish list, add sub-fish into slots named ext1, ext2 and so on, and tint kind 30 red. A movement
 * call samples a curve into the shared vs buffer and runs a DOTween path whose duration comes from
 * path length and speed. Pausing, freezing and speeding up all act on that one tweener. When the
 * path completes or KillFish runs, the fish leaves FishManager, and DestroySelf removes it and its
 * sub-fish and cancels the repeating invokes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;


namespace Fisherman
{
    public class Fish : MonoBehaviour
    {
        //-------标记主体------
        public Transform body;
        /// <summary>
        /// Id taken from the server trace; HitFish sends it back in the catch request.
        /// </summary>
        public int fishId;
        public int kind;
        public int ex_kind;
        public int effectId;
        /// <summary>
        /// Holds effectId as loaded, before SetRedFish may overwrite it with 3; DestroySelf copies
        /// it back. Only the FishTrace overload of GetInstance fills it.
        /// </summary>
        private int tempEffectId;
        /// <summary>
        /// ShootPlatform.SetLockedFish uses this as the y and z local scale of the preview copy.
        /// </summary>
        public int lockFishSize = 40;
        //-------红心和脸部------
        public Transform heart;
        public Transform head;
        //-------鱼的物理参数-----
        private float speed = 15;
        private Animator animator;
        //-------鱼的移动轨迹------
        private Vector3[] vs = new Vector3[100];
        /// <summary>
        /// The current path tween. BeginMove, StopMove and AddSpeed change only its timeScale, and
        /// it stays null until a path is built.
        /// </summary>
        private Tweener tweener;

        //-----判断鱼是否已经死亡-----
        public bool isDead;
        //-------鱼的物理尺寸------
        public float bodySize = 0.5f;
        //-------组合鱼------
        public List<Fish> extfish = new List<Fish>();
        //-----判断是否游在场景里面-----
        public bool isInScreen;
        /// <summary>
        /// Every fish prefab needs a child named obj with an Animator, because KillFish plays that
        /// Animator's dead state.
        /// </summary>
        void Awake()
        {
            body = transform.FindChild("obj");
            animator = body.GetComponent<Animator>();


        }
        //-----获取鱼的实例------
        public static Fish GetInstance(FishTrace tr, Vector3 start, Vector3 middle, Vector3 end)
        {
            // Kind 30 takes its prefab from the first extra kind, so fish_kind_ex needs at least
            // one entry. For example, kind 30 with extras [7] loads fish_7 and SetRedFish then
            // tints it red.
            int type = tr.fish_kind;
            if (tr.fish_kind == 30)
            {
                type = tr.fish_kind_ex[0];
            }
            Transform t = ResourcesLoader.instance.Load("fish_" + type, FishGameScene.instance.fishList,true).GetComponent<Transform>();
            t.gameObject.SetActive(true);
            if (t == null)
                return null;
            t.parent = FishGameScene.instance.fishList;
            t.name = "fish_" + type;
            t.gameObject.SetActive(true);
            Fish fish = t.GetComponent<Fish>();
             t.transform.position = start;
            fish.fishId = tr.fish_id;
            fish.kind = tr.fish_kind;
            fish.ex_kind = tr.fish_kind_ex[0];
            fish.tempEffectId = fish.effectId;
            fish.heart = fish.transform.FindChild("obj/heart");
            fish.head = fish.transform.FindChild("obj/head");
            // A missing heart only logs the obj child count and the kind; the fish is still
            // returned.
            if (fish.heart == null)
            {
                Debug.LogError(fish.transform.FindChild("obj").childCount+"heart:" + fish.kind);
            }
            fish.SetRedFish();
            // Sub-fish go into ext1, ext2 and so on, one per extra kind. The loop stops at the
            // first slot the prefab lacks, so extras beyond the available slots are dropped.
            for (int i = 0; i < tr.fish_kind_ex.Length; i++)
            {
                Transform child = t.transform.FindChild("ext" + (i + 1) + "");
                if (child == null)
                    break;

                Transform tx = ResourcesLoader.instance.Load("fish_" + tr.fish_kind_ex[i], FishGameScene.instance.fishList,true).GetComponent<Transform>();
                tx.gameObject.SetActive(true);
                tx.parent = child;
                tx.localPosition = Vector3.zero;
                tx.gameObject.SetActive(true);
                Fish f = tx.GetComponent<Fish>();
                f.kind = tr.fish_kind_ex[i];
                fish.extfish.Add(f);
            }
            // Speed is the per-kind config scaled by 3.6. Config 5 gives 18, so a path of total
            // length 36 takes 36 / 1.8 = 20 seconds.
            fish.speed =  FishManager.fishSpeedConfig[tr.fish_kind] * 3.6f;
            fish.SetFishPath(start, middle, end, 0);
            return fish;
        }



        /// <summary>
        /// Builds a fish without starting movement, and without setting speed, heart or head. Kind
        /// 30 uses exType's prefab but names the object by type. Every ext slot, up to ext4, gets a
        /// sub-fish of exType.
        /// </summary>
        public static Fish GetInstance(int id, int type, Vector3 start, int exType = 0, Transform parent = null)
        {
            if (parent == null)
            {
                parent = FishGameScene.instance.fishList;
            }
            int tempType = type;
            if (type == 30)
            {
                tempType = exType;
            }
            Transform t = ResourcesLoader.instance.Load("fish_" + tempType, FishGameScene.instance.fishList,true).GetComponent<Transform>();
            t.gameObject.SetActive(true);
            t.parent = parent;
            if (t == null)
                return null;
            t.name = "fish_" + type;
            t.gameObject.SetActive(true);
            Fish fish = t.GetComponent<Fish>();
            t.transform.position = start;
            fish.fishId = id;
            fish.kind = type;
            fish.ex_kind = exType;
            for (int i = 0; i < 4; i++)
            {
                Transform child = t.transform.FindChild("ext" + (i + 1));
                if (child == null)
                    break;

                Transform tx = ResourcesLoader.instance.Load("fish_" + exType, FishGameScene.instance.fishList,true).GetComponent<Transform>();
                tx.gameObject.SetActive(true);
                tx.parent = child;
                tx.localPosition = Vector3.zero;
                tx.gameObject.SetActive(true);
                Fish f = tx.GetComponent<Fish>();
                f.kind = exType;
                fish.extfish.Add(f);
            }
            fish.SetRedFish();
            return fish;
        }


        /// <summary>
        /// SwimForward gets 15, but its coroutine waits at least one frame before building the
        /// path. The speed = sp set right afterwards is therefore the value the path duration uses.
        /// </summary>
        public static Fish GetInstance(int id, int type, Vector3 start,Vector3 forward, int exType = 0,int sp=15, Transform parent = null)
        {
            // parent is forwarded; a null parent falls back to fishList.
            Fish fish = GetInstance(id, type, start, exType, parent);
            if (fish)
            {
                fish.SwimForward(start, forward,15);
                fish.speed = sp;
            }
            return fish;
        }

        /// <summary>
        /// Only kind 30 changes here: the obj sprite turns red and effectId becomes 3. DestroySelf
        /// later puts back white and the saved id.
        /// </summary>
        void SetRedFish()
        {
            if (kind == 30)
            {
                transform.FindChild("obj").GetComponent<SpriteRenderer>().color = new Color(1, 0, 0);
                effectId = 3;
            }
        }/// <summary>
         /// 设置鱼的路线
         /// </summary>

        void SetFishPath(Vector3 s, Vector3 m, Vector3 z, float delay = 0)
        {
            // The curve is sampled at t = 0, 0.01 … 0.99 into vs, giving 100 points, the last at t
            // = 0.99.
            Bezier b = new Bezier(s, m, Vector3.zero, z);
            for (int i = 0; i < 100; i++)
            {
                Vector3 sv = b.GetPointAtTime((float)(i * .01));
                vs[i] = sv;
            }
            // Duration uses the straight distances s–m and m–z, not the curve length. With lengths
            // 10 and 10 at speed 15, the tween lasts 20 / 1.5 ≈ 13.3 seconds.
            float duration = Vector3.Distance(s, m) + Vector3.Distance(m, z);
            tweener = transform.DOPath(vs, (duration / (speed * .1f)), PathType.Linear, PathMode.Full3D, 10).SetLookAt(-1f).SetEase(Ease.Linear).OnComplete(ItweenAnimationEnd);
            // Kinds above 25 pin their ext slots to world z = -0.5, first after 1 second and then
            // every 0.3 seconds, until DestroySelf cancels it.
            if (kind > 25)
            {
                InvokeRepeating("SetFishSide", 1, 0.3f);
            }

        }
        void SetFishSide()
        {

            // Checks ext1 to ext5 and stops at the first missing slot.
            for (int j = 0; j < 5; j++)
            {
                Transform child = transform.FindChild("ext" + (j + 1) + "");
                if (child == null)
                    break;

                child.transform.position = new Vector3(child.position.x, child.position.y, -0.5f);

            }
        }
        /// <summary>
        /// 鱼开始游动
        /// </summary>
        /// <param name="from">开始点坐标</param>
        /// <param name="mid">控制点坐标</param>
        /// <param name="end">终点坐标</param>
        /// <param name="delay">延时时间</param>
        /// <param name="s">移动速度</param>
        public void Swim(Vector3 from, Vector3 mid, Vector3 end, float delay = 0, float s = 0)
        {
            // A speed of 0 keeps the current speed.
            if (s != 0)
            {
                speed = s;
            }
            StartCoroutine(DoSwim(from, mid, end, delay));
        }

        IEnumerator DoSwim(Vector3 from, Vector3 mid, Vector3 end, float delay)
        {
            // The fish sits at from for the whole delay, and only then does the path begin.
            transform.position = from;
            yield return new WaitForSeconds(delay);
            SetFishPath(from, mid, end, delay);
        }

        IEnumerator DoSwimMid(Vector3 from, Vector3 mid, Vector3 end,Vector3 forward, float delay)
        {
            transform.position = from;
            // The path is flattened to z = 0, while the fish's own position keeps its original z
            // until the tween moves it.
            from.z = 0;
            yield return new WaitForSeconds(delay);
            // The first leg ends in ItweenAnimationMid, which does nothing, so the fish stays
            // registered. After delay + 38 seconds it jumps to the first leg's end and starts a
            // second leg 5 and 10 units along forward, which ends in ItweenAnimationEnd.
            SetFishPathEx(from, mid, end, delay);
            yield return new WaitForSeconds(delay+38);
            transform.position = end;
            Vector3 mid2 = end + forward * 5;
            mid2.z = 0;
            Vector3 end2 = end + forward * 10;
            end2.z = 0;
            SetFishPath(end, mid2, end2, delay);
        }

        public void SwimToMid(Vector3 start, Vector3 forward,float speed=15)
        {
            this.speed = speed;
            start.z = 0;
            // The first leg runs 1.5 and 3 units along forward, all at z = 0.
            Vector3 mid1 = start + forward * 1.5f;
            mid1.z = 0;
            Vector3 end1 = start + forward * 3;
            end1.z = 0;
            StartCoroutine(DoSwimMid(start, mid1, end1, forward,0));
        }

        void SetFishPathEx(Vector3 s, Vector3 m, Vector3 z, float delay = 0)
        {
            Bezier b = new Bezier(s, m, Vector3.zero, z);
            for (int i = 0; i < 100; i++)
            {
                Vector3 sv = b.GetPointAtTime((float)(i * .01));
                vs[i] = sv;
            }
            float duration = Vector3.Distance(s, m) + Vector3.Distance(m, z);
            tweener = transform.DOPath(vs, (duration / (speed * .1f)), PathType.Linear, PathMode.Full3D, 10).SetLookAt(-1f).SetEase(Ease.Linear).OnComplete(ItweenAnimationMid);
        }
        void ItweenAnimationMid()
        {
        }
        /// <summary>
        /// 鱼向方向游动
        /// </summary>
        /// <param name="start">鱼的初始坐标</param>
        /// <param name="forward">鱼游动方向</param>
        /// <param name="speed">鱼的游动速度</param>
        public void SwimForward(Vector3 start,Vector3 forward,float speed=15)
        {
            this.speed = speed;
            // Forward is used unscaled: a unit vector gives a 20-unit path, about 13.3 seconds at
            // speed 15.
            Vector3 mid = start + forward * 10;
            Vector3 end = start + forward *20;
            StartCoroutine(DoSwim(start, mid, end, 0));
        }
        /// <summary>
        /// 鱼的开始游动
        /// </summary>
        public void BeginMove()
        {
            tweener.timeScale = 1;
            // Cancels a pending DoStopMove so it cannot reset timeScale later; stopping by name
            // works because StopMove starts it by name.
            StopCoroutine("DoStopMove");
        }
        /// <summary>
        /// 鱼的停止游动
        /// </summary>
        public void StopMove()
        {
            // Freezes the tween for 15 seconds and then resumes it, unless BeginMove runs first.
            StartCoroutine("DoStopMove");
        }
        IEnumerator DoStopMove()
        {
            tweener.timeScale = 0;
            yield return new WaitForSeconds(15);
            tweener.timeScale = 1;
        }
        /// <summary>
        /// 鱼的加速
        /// </summary>
        public void AddSpeed()
        {
            if (tweener!=null)
            {
                // Plays the rest of the path 20 times faster.
                tweener.timeScale = 20f;
            }
        }

        /// <summary>
        /// 鱼游动完成
        /// </summary>
        void ItweenAnimationEnd()
        {
            // Destroys the object and its sub-fish first, then drops this fish from FishManager.
            if (gameObject)
                DestroySelf();
            FishManager.instance.RemoveFish(this);
        }
        /// <summary>
        /// 鱼受到攻击
        /// </summary>

        public void HitFish(Bullect bul, short i)
        {
            // Only sends a catch request built from the bullet's id, kind and multiple, the given
            // chair and this fish's id. The fish itself is not changed here.
            CMD_C_CatchFish ch = new CMD_C_CatchFish();
            ch.bullet_id = bul.bid;
            ch.bullet_kind = bul.bKind;
            ch.bullet_mulriple = bul.myConnon.platform.bullet_mulriple;
            ch.chair_id = i;
            ch.fish_id = fishId;
            GameLogicTable.Instance.CatchFishReq(ch);
        }
        /// <summary>
        /// 鱼直接死亡
        /// </summary>
        public void KillFish()
        {
            // Leaves the manager first. DOKill(false) stops the path without completing it, so
            // ItweenAnimationEnd does not run.
            FishManager.instance.RemoveFish(this);
            transform.DOKill(false);
            animator.Play("dead");
            // An inactive object cannot run coroutines, so the delayed destroy is scheduled only
            // when active. The 2 seconds give the dead animation time to play.
            if (gameObject.activeSelf)
            {
                StartCoroutine(Dead());
            }
        }
        IEnumerator Dead()
        {
            yield return new WaitForSeconds(2f);
            DestroySelf();
        }
        public Vector3 FaceDir()
        {
            // Returns the unit vector from heart to head, looked up again rather than read from
            // the cached fields.
            Transform trHead = transform.FindChild("obj/head");
            Transform trBody = transform.FindChild("obj/heart");
            Vector3 dir = (trHead.position - trBody.position).normalized;
            return dir;
        }
        /// <summary>
        /// 销毁鱼自身
        /// </summary>
        public void DestroySelf()
        {
            if (!gameObject)
            {
                return;
            }
            // Sub-fish go first, each one clearing its own extras in the same way.
            for (int i = 0; i < extfish.Count; i++)
            {
                Fish f = extfish[i];
                f.DestroySelf();
            }
            extfish.Clear();
            // Colour and effectId go back to their state before SetRedFish.
            SpriteRenderer sp = transform.FindChild("obj").GetComponent<SpriteRenderer>();
            if (sp != null)
            {
                sp.color = Color.white;
            }
            effectId = tempEffectId;
            // Destroy takes effect at the end of the frame, so the CancelInvoke calls after it
            // still run.
            if (gameObject.activeSelf)
                Destroy(gameObject);
            CancelInvoke("CheckInScreen");
            CancelInvoke("SetFishSide");
        }

        public void CheckInScreen()
        {
            // A fish counts as in screen only when strictly inside the screen rectangle; a point
            // exactly on an edge counts as outside.
            Vector3 rPos = FishGameUI.instance.sceneCamera.WorldToScreenPoint(transform.position);
            if (rPos.x > 0 && rPos.y > 0 && rPos.y < Screen.height && rPos.x < Screen.width)
            {
                isInScreen = true;
            }
            else
            {
                isInScreen = false;
            }
        }

    }
}
