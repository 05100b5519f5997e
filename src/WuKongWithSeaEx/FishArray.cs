/*
 * Shows fish formations on scene switches. The FishArray singleton, once Init is called, listens
 * for the start and end events of a formation. On start it stores the scene data and asks
 * FishGameScene to change scene, passing SetArray as a callback. SetArray picks a formation class
 * by scene_kind and calls Draw. FishArray1 is one formation: a prefab that slides across the view
 * and places fish on six rings and one centre spot, taking ids and kinds from the scene data in
 * order.
 */
using Fisherman;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EventHandleModel;
namespace WuKongWithSeaEx
{
    public class FishArray
    {
        private static FishArray _instance;
        public static FishArray instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FishArray();
                }
                return _instance;
            }
        }
        CMD_S_SwitchScene sceneData;
        FishArrayBase currentArray;
        /// <summary>
        /// Each call registers the two handlers again, so this is meant to run once.
        /// </summary>
        public void Init()
        {
            AddListener();

        }
        private void AddListener()
        {
            EventCenter.Instance.AddEventListener(DataEventID.FishArry, ShowArray);
            EventCenter.Instance.AddEventListener(DataEventID.FishArryEnd, FinishArray);

        }

        public void ShowArray(IEvent i)
        {
            CMD_S_SwitchSceneEvent e = i as CMD_S_SwitchSceneEvent;
            FishManager.instance.SetFastFish();
            if (e.data.scene_kind == 0)
            {
                UnityEngine.Debug.LogError("f");
            }
            // SetArray reads sceneData, which is assigned on the next line, so the callback must
            // run after NextScene returns rather than inside it.
            FishGameScene.instance.NextScene(e.data.Scene_Style_, SetArray);
            sceneData = e.data;
        }


        private void SetArray()
        {
            // A scene_kind outside 0 to 4 leaves currentArray as it was before Draw is called.
            switch (sceneData.scene_kind)
            {
                case 0:
                    currentArray = FishArray1.GetInstance();
                    break;
                case 1:
                    currentArray = FishArray2.GetInstance();
                    break;
                case 2:
                    currentArray = FishArray3.GetInstance();
                    break;
                case 3:
                    currentArray = FishArray4.GetInstance();
                    break;
                case 4:
                    currentArray = FishArray5.GetInstance();
                    break;
            }
            currentArray.Draw(sceneData);
        }

        /// <summary>
        /// Clears the formation's fish and schedules its destruction; later StopMove and BeginMove
        /// calls are then ignored.
        /// </summary>
        public void FinishArray(IEvent i)
        {
            if (currentArray != null)
            {
                currentArray.Finish();
            }
            currentArray = null;
        }
        public void StopMove()
        {
            if (currentArray != null)
            {
                currentArray.StopMove();
            }
        }

        public void BeginMove()
        {
            if (currentArray != null)
            {
                currentArray.BeginMove();
            }
        }
    }


    /// <summary>
    /// Ring formation. Draw places 209 fish on six child rings and one more at the centre, and the
    /// prefab's TweenPosition carries the whole group across the view.
    /// </summary>
    public class FishArray1 : FishArrayBase
    {
        /// <summary>
        /// Set by DoStopMove, which fetches the TweenPosition component.
        /// </summary>
        TweenPosition tweener;
        public Transform cricle1;
        public Transform cricle2;
        public Transform cricle3;
        public Transform cricle4;
        public Transform cricle5;
        public Transform cricle6;
        public Transform bigFish;
        /// <summary>
        /// tempIndex is the next index into the scene data's id and kind arrays. fishIndex is where
        /// the next ring starts.
        /// </summary>
        int tempIndex;
        int fishIndex = 0;
        /// <summary>
        /// Kind passed to every fish of the current ring: the ring's first kind, or its second when
        /// the first is 24.
        /// </summary>
        int fishType;
        CMD_S_SwitchScene sceneData;
        public static FishArray1 GetInstance()
        {
            // When the view is transposed, the formation starts at x -11 and moves to 11;
            // otherwise it goes from 11 to -11. The tween is toggled off and on after its
            // endpoints are set.
            GameObject playerPrefab = ResourcesLoader.instance.Load("FishArray1", FishGameScene.instance.fishList, true);
            if (GameLogicTable.Instance.IsViewTran())
            {
                playerPrefab.transform.localPosition = new Vector3(-11, 0, 0);
                playerPrefab.transform.GetComponent<TweenPosition>().Form = new Vector3(-11, 0, 0);
                playerPrefab.transform.GetComponent<TweenPosition>().To = new Vector3(11, 0, 0);
            }
            else
            {
                playerPrefab.transform.localPosition = new Vector3(11, 0, 0);
                playerPrefab.transform.GetComponent<TweenPosition>().Form = new Vector3(11, 0, 0);
                playerPrefab.transform.GetComponent<TweenPosition>().To = new Vector3(-11, 0, 0);
            }
            playerPrefab.transform.GetComponent<TweenPosition>().enabled = false;
            playerPrefab.transform.GetComponent<TweenPosition>().enabled = true;
            FishArray1 fishArray = playerPrefab.GetComponent<FishArray1>();
            return fishArray;
        }

        /// <summary>
        /// Turns the whole formation 180° in a transposed view; the other branch does nothing.
        /// </summary>
        void Start()
        {
            if (GameLogicTable.Instance.IsViewTran())
            {


                transform.Rotate(0, 0, 180);

            }
            else
            {

                transform.Rotate(0, 0, 0);
            }
        }

        /// <summary>
        /// Rotates the ring by angle, takes the point rid along its right axis, then resets the
        /// rotation, so each fish's position depends only on its own angle. tempIndex advances
        /// before the null check, so a fish that fails to spawn still uses its slot and later fish
        /// keep their data.
        /// </summary>
        private void AddCricle1(Transform parent, float angle, float rid)
        {
            parent.Rotate(Vector3.forward, angle);
            Vector3 pos = parent.right * rid + parent.position;
            int fishId = sceneData.fish_id[tempIndex];

            int kind = sceneData.fish_kind[tempIndex];

            tempIndex++;

            parent.localEulerAngles = Vector3.zero;
            // Created with placeholder id 1000; the real id from the scene data is assigned below.
            Fish fish = Fish.GetInstance(1000, kind, pos, fishType);
            if (fish == null)
            {
                return;
            }
            fish.transform.parent = parent;
            fish.transform.localEulerAngles = new Vector3(180, 90, 0);
            fish.fishId = fishId;
            FishManager.instance.AddFish(fish);
            // Fish of kind 24 are tinted red.
            if (kind == 24)
            {
                fish.transform.FindChild("obj").GetComponent<SpriteRenderer>().color = Color.red;
            }
        }

        /// <summary>
        /// fishCount is a float, so i / fishCount is not truncated. For example, with 100 fish,
        /// fish 25 sits at 90°. Afterwards tempIndex is moved to the start of the next ring.
        /// </summary>
        void Add(float fishCount, Transform parent, float raido)
        {
            for (int i = 0; i < fishCount; i++)
            {
                float angle = 360 * (i / fishCount);
                AddCricle1(parent, -angle, raido);

            }
            fishIndex += (int)fishCount;
            tempIndex = fishIndex;
        }

        /// <summary>
        /// Ring sizes 100, 17, 17, 30, 30 and 15 add up to 209. Rings use indices 0 to 208 and the
        /// centre fish uses 209, so both data arrays need at least 210 entries. Each fishType
        /// lookup index is the start of its ring.
        /// </summary>
        public override void Draw(CMD_S_SwitchScene data)
        {
            this.sceneData = data;
            fishType = data.fish_kind[0];
            if (fishType == 24)
            {
                fishType = data.fish_kind[1];
            }
            Add(100, cricle1, 3.7f);

            fishType = data.fish_kind[100];
            if (fishType == 24)
            {
                fishType = data.fish_kind[101];
            }
            Add(17, cricle6, 1f);

            fishType = data.fish_kind[117];
            if (fishType == 24)
            {
                fishType = data.fish_kind[118];
            }
            Add(17, cricle3, 1f);

            fishType = data.fish_kind[134];
            if (fishType == 24)
            {
                fishType = data.fish_kind[135];
            }
            Add(30, cricle5, 1f);

            fishType = data.fish_kind[164];

            if (fishType == 24)
            {
                fishType = data.fish_kind[165];
            }
            Add(30, cricle4, 1);

            fishType = data.fish_kind[194];
            if (fishType == 24)
            {
                fishType = data.fish_kind[195];
            }
            Add(15, cricle2, 1f);

            // The centre fish is put under cricle2 at cricle1's local x and y, with a tiny
            // negative z.
            Fish fish =  Fish.GetInstance(data.fish_id[209], data.fish_kind[209], cricle2.position, 0, cricle2.parent);
            if (fish == null)
            {
                return;
            }
            fish.transform.parent = cricle2;
            fish.transform.localEulerAngles = new Vector3(90, 90, 0);
            fish.transform.localPosition = new Vector3(cricle1.transform.localPosition.x, cricle1.transform.localPosition.y, -0.00001f);
            fish.transform.localScale = Vector3.one;
            FishManager.instance.AddFish(fish);

        }
        IEnumerator DestoryFishArray()
        {
            yield return new WaitForSeconds(2);
            Destroy(gameObject);
            
        }
        /// <summary>
        /// Clears the fish now and destroys the formation object two seconds later.
        /// </summary>
        public override  void Finish()
        {
            FishManager.instance.ClearFish();
            StartCoroutine("DestoryFishArray");
 
        }

        /// <summary>
        /// Restores normal tween speed and cancels a pending DoStopMove. Stopping by name works
        /// because StopMove started the coroutine by name.
        /// </summary>
        public override void BeginMove()
        {
            tweener.SetTimeScale(1);
            StopCoroutine("DoStopMove");
        }
        public override  void StopMove()
        {
            StartCoroutine("DoStopMove");

        }
        /// <summary>
        /// Freezes the tween and resumes it after 10 seconds unless BeginMove ends the coroutine
        /// first.
        /// </summary>
        IEnumerator DoStopMove()
        {

            tweener = gameObject.transform.GetComponent<TweenPosition>();
            tweener.SetTimeScale(0);
            yield return new WaitForSeconds(10);
            tweener.SetTimeScale(1);
        }
    }
}
