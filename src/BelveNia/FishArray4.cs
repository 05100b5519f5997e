/*
 * Sends 64 fish along eight three-point paths, eight fish per path, with staggered start delays.
 * Draw stores the message and calls AddFish in a fixed order. AddFish takes the next
 * fish_id/fish_kind entry by the fishIndex cursor and picks start, middle and end points from
 * children of the point transforms. It hands those points to Fish.Swim and then registers the fish
 * with FishManager. Finish clears the fish and destroys the object.
 */
using UnityEngine;
namespace BelveNia
{
    // 回形梭鱼
    public class FishArray4 : FishArrayBase
    {
        public Transform point0;
        public Transform point1;
        public Transform point2;
        public Transform point3;
        public Transform point4;
        /// <summary>
        /// Shared cursor into sceneData; it is never reset, so each instance consumes one message.
        /// </summary>
        int fishIndex;
        CMD_S_SwitchScene sceneData;
        public static FishArray4 GetInstance()
        {
            GameObject obj = ResourcesLoader.instance.Load("FishArray4", FishGameScene.instance.fishList);
            FishArray4 arry4Scene = obj.GetComponent<FishArray4>();
            return arry4Scene;
        }
        void Start()
        {
        }
        void AddFish(int line, float delay, int fishType = 0, float spweed = 15)
        {
            // Entries are consumed in call order, so Draw's loop variables only shape the delays.
            // The cursor advances even if no fish is created.
            int fishId = sceneData.fish_id[fishIndex];
            int fishKind = sceneData.fish_kind[fishIndex];
            fishIndex++;
            Fish f = Fish.GetInstance(fishId, fishKind, Vector3.zero, 0, point0);
            if (f == null)
            {
                return;
            }
            if (fishKind == 30)
                f.transform.FindChild("obj").GetComponent<SpriteRenderer>().color = Color.red;
            Vector3 a = Vector3.zero;
            Vector3 b = Vector3.zero;
            Vector3 c = Vector3.zero;
            switch (line)
            {
                case 1:
                    a = point1.FindChild("1").position;
                    b = point0.FindChild("1").position;
                    c = point3.FindChild("1").position;
                    break;
                case -1:
                    a = point3.FindChild("1").position;
                    b = point0.FindChild("1").position;
                    c = point1.FindChild("1").position;
                    break;
                case 2:
                    a = point1.FindChild("2").position;
                    b = point0.FindChild("2").position;
                    c = point3.FindChild("2").position;
                    break;
                case -2:
                    a = point3.FindChild("2").position;
                    b = point0.FindChild("2").position;
                    c = point1.FindChild("2").position;
                    break;
                case 3:
                    a = point2.FindChild("3").position;
                    b = point0.FindChild("3").position;
                    c = point4.FindChild("3").position;
                    break;
                case -3:
                    a = point4.FindChild("3").position;
                    b = point0.FindChild("3").position;
                    c = point2.FindChild("3").position;
                    break;
                case 4:
                    a = point2.FindChild("4").position;
                    b = point0.FindChild("4").position;
                    c = point4.FindChild("4").position;
                    break;
                case -4:
                    a = point4.FindChild("4").position;
                    b = point0.FindChild("4").position;
                    c = point2.FindChild("4").position;
                    break;
            }
            // delay and spweed pass straight through; spweed defaults to 15.
            f.Swim(a, b, c, delay, spweed);
            FishManager.instance.AddFish(f);
        }
        public override void Draw(CMD_S_SwitchScene data)
        {
            // Rotate is relative, so each Draw call on a flipped view turns the layout 180 degrees
            // about Z.
            if (GameLogicTable.Instance.IsViewTran())
                transform.Rotate(0, 0, 180);
            else
                transform.Rotate(0, 0, 0);
            sceneData = data;
            int traderTime = 3;
            for (int i = 0; i < 8; i++)
            {
                AddFish(3, i * traderTime * 2 + 3);
            }
            for (int i = 8; i < 16; i++)
            {
                AddFish(4, (i - 8) * traderTime * 2 + 3);
            }
            for (int i = 16; i < 24; i++)
            {
                AddFish(-2, (i - 16) * traderTime * 1.2f + 3);
            }
            for (int i = 24; i < 32; i++)
            {
                AddFish(-1, (i - 24) * traderTime * 1.2f + 3);
            }
            for (int i = 32; i < 40; i++)
            {
                // The third argument here fills fishType, so speed keeps its default of 15.
                AddFish(-4, (i - 32) * traderTime * 1.25f + 2,15);
            }
            for (int i = 40; i < 48; i++)
            {
                AddFish(-3, (i - 40) * traderTime * 1.25f + 2,15);
            }
            for (int i = 48; i < 56; i++)
            {
                AddFish(1, (i - 48) * traderTime * 1.2f + 3);
            }
            for (int i = 56; i < 64; i++)
            {
                AddFish(2, (i - 56) * traderTime * 1.2f + 3);
            }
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
