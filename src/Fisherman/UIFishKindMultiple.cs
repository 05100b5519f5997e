/*
 * Shows a fish kind's multiplier on a label. Awake reads the kind from the number in parentheses
 * in the object name; for example "Fish(12)" becomes "Fish,12," and then ["Fish","12",""], so the
 * kind is 12. It then looks up FishManager.fishMultiple[12]. Start writes "X n" to the "num" child
 * only when the multiplier is positive.
 */
using UnityEngine;
using UnityEngine.UI;
using DataModel;

namespace Fisherman
{
    public class UIFishKindMultiple : MonoBehaviour
    {
        private Text multipleText;
        public FishKind KindType;
        public int Multi;
        public int kind;
        void Awake()
        {
            multipleText = transform.FindChild("num").GetComponent<Text>();
            string name = gameObject.name;
            string tempStr1 = name.Replace("(", ",");
            string tempStr2 = tempStr1.Replace(")", ",");
            string[] arrName = tempStr2.Split(',');
            string tempstr3 = arrName[1];
            kind = int.Parse(tempstr3);
            KindType = (FishKind)kind;
            Multi = FishManager.fishMultiple[kind];
        }

        void Start()
        {
            if (Multi > 0)
                multipleText.text = "X " + Multi;
        }
    }
}
