/*
 * Lays out a two-ring formation of fish from a scene-switch message. Draw walks the message's
 * fish_id and fish_kind arrays in order: three concentric rings around cricle1, a centre fish,
 * then the same rings around cricle2 and a second centre fish, 242 entries in all. AddCricle1 and
 * AddCricle2 share the fishIndex cursor with Draw, so each spawn takes the next entry. Finish
 * clears the managed fish and destroys the formation object.
 */
using UnityEngine;
namespace BelveNia
{
    public class FishArray3 : FishArrayBase
    {
        public Transform cricle1;
        public Transform cricle2;
        /// <summary>
        /// Cursor into sceneData's arrays; it starts at 0 and is only ever advanced, so one
        /// instance lays out one message.
        /// </summary>
        int fishIndex;
        CMD_S_SwitchScene sceneData;
        /// <summary>
        /// Instantiates the FishArray3 prefab under the scene's fishList and returns its component.
        /// </summary>
        public static FishArray3 GetInstance()
        {
            GameObject obj = ResourcesLoader.instance.Load("FishArray3", FishGameScene.instance.fishList);
            FishArray3 arry4Scene = obj.GetComponent<FishArray3>();
            return arry4Scene;
        }
        void Start()
        {
            // On a flipped view the whole formation is turned 180 degrees about Z.
            if (GameLogicTable.Instance.IsViewTran())
                transform.Rotate(0, 0, 180);
            else
                transform.Rotate(0, 0, 0);
        }
        void AddCricle1(Transform parent, float angle, float rid, int ftype)
        {
            // The ring centre is turned so its right axis points along the slot's angle, and the
            // spawn point is rid units out along that axis. For example, angle -7.2 with rid 3.7
            // puts the fish 3.7 units from the centre at -7.2 degrees.
            parent.Rotate(Vector3.forward, angle);

            Vector3 point = (parent.right * rid + parent.position);
            int fishId = sceneData.fish_id[fishIndex];
            int fishKind = sceneData.fish_kind[fishIndex];
            // The cursor advances even when no fish is created, so later slots stay aligned with
            // their message entries.
            fishIndex++;
            Fish f = Fish.GetInstance(fishId, fishKind, point, ftype);
            if (f == null)
            {
                // The centre goes back to zero on every exit, so the next slot's Rotate starts
                // from the same base.
                parent.localEulerAngles = Vector3.zero;
                return;
            }
            if (fishKind == 30)
                f.transform.FindChild("obj").GetComponent<SpriteRenderer>().color = Color.red;
            parent.localEulerAngles = Vector3.zero;
            f.transform.localEulerAngles = new Vector3(0, 270, 0);
            // Parenting happens after the reset, so the fish keeps its world spot and from then on
            // moves with the ring transform.
            f.transform.parent = parent;
            if (f != null)
            {
                FishManager.instance.AddFish(f);
            }
        }
        /// <summary>
        /// Same as AddCricle1, except it leaves the fish's rotation as Fish.GetInstance set it.
        /// </summary>
        void AddCricle2(Transform parent, float angle, float rid, int ftype)
        {
            parent.Rotate(Vector3.forward, angle);
            Vector3 point = (parent.right * rid + parent.position);
            int fishId = sceneData.fish_id[fishIndex];
            int fishKind = sceneData.fish_kind[fishIndex];
            fishIndex++;
            Fish f = Fish.GetInstance(fishId, fishKind, point, ftype);
            if (f == null)
            {
                parent.localEulerAngles = Vector3.zero;
                return;
            }
            if (fishKind == 30)
                f.transform.FindChild("obj").GetComponent<SpriteRenderer>().color = Color.red;
            parent.localEulerAngles = Vector3.zero;
            f.transform.parent = parent;
            if (f != null)
            {
                FishManager.instance.AddFish(f);
            }
        }
        void Add1(float fishCount, Transform parent, float raido, int fishType)
        {
            for (int i = 0; i < fishCount; i++)
            {
                // fishCount is a float, so the division is fractional: 50 fish give steps of 7.2
                // degrees, 40 give 9 and 30 give 12. The angle is negated when it is passed on.
                float jiaodu = 360 * i / fishCount;
                AddCricle1(parent, -jiaodu, raido, fishType);
            }
        }
        void Add2(float fishCount, Transform parent, float raido, int fishType)
        {
            for (int i = 0; i < fishCount; i++)
            {
                float jiaodu = 360 * i / fishCount;
                AddCricle2(parent, -jiaodu, raido, fishType);
            }
        }
        public override void Draw(CMD_S_SwitchScene data)
        {
            sceneData = data;
            // Rings of 50, 40 and 30 take entries 0–49, 50–89 and 90–119, and the centre takes
            // 120. The second set takes 121–240 and its centre takes 241. Each ring's type comes
            // from its first entry.
            Add1(50, cricle1, 3.7f, GetFishType(0));
            Add1(40, cricle1, 2.90f, GetFishType(50));
            Add1(30, cricle1, 2.10f, GetFishType(90));
            // Centre fish are read by fixed index rather than through the cursor, so fishIndex is
            // bumped by hand to step past entry 120.
            Fish f = Fish.GetInstance(data.fish_id[120], data.fish_kind[120], cricle1.position, 0);
            if (f != null)
            {
                f.transform.parent = cricle1;
                f.transform.localEulerAngles = new Vector3(0, 270, 0);
            }
            fishIndex++;

            Add2(50, cricle2, 3.7f, GetFishType(121));
            Add2(40, cricle2, 2.90f, GetFishType(171));
            Add2(30, cricle2, 2.10f, GetFishType(211));
            Fish f1 = Fish.GetInstance(data.fish_id[241], data.fish_kind[241], cricle2.position, 0);
            if (f1 != null)
            {
                f1.transform.parent = cricle2;
                f1.transform.localEulerAngles = new Vector3(0, 90, 0);
                FishManager.instance.AddFish(f1);
            }
            if (f != null)
                FishManager.instance.AddFish(f);
        }
        /// <summary>
        /// 中间的特殊处
        /// </summary>
        int GetFishType(int i)
        {
            // Returns the kind at index i, except that a kind-30 entry defers to the entry after
            // it: kinds [30, 7] starting at i give 7.
            if (sceneData.fish_kind[i] == 30)
                i++;
            return sceneData.fish_kind[i];
        }

        public override void Finish()
        {
            // Clears all managed fish, then destroys this object if it is still active.
            FishManager.instance.ClearFish();
            if (gameObject.activeSelf)
                Destroy(gameObject);
        }
    }
}
