using UnityEngine;
using UnityEngine.UI;
using Tools;
using UnityEngine.EventSystems;
namespace ForestPartyGame
{
	public class ChipItemInit : MonoBehaviour {
        public static ChipItemInit Instance;
		[HideInInspector]
		public Text[] chipItem=new Text[5];	
		void Awake()
		{
            Instance = this;
            FindChild();
		}

        void FindChild()
        {
            for (int i = 1; i <= 5; i++)
            {
                string childpath = string.Format("item{0}/ChipItemCount{0}", i);
                Transform value = this.transform.FindChild(childpath);
                Text w = value.gameObject.GetComponent<Text>();
                chipItem[i - 1] = w;
            }
        }

		public void Init(){
			for (int i = 0; i < chipItem.Length; i++) {
				Text lable = chipItem [i];
				lable.text = ReceiveData.Instance.iNoteValue [i].ToString ();
			}
		}
	}
}
