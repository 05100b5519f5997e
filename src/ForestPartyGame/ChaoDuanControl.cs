using System;
using System.Collections.Generic;
using UnityEngine;
using Tools;
namespace ForestPartyGame
{
	public class ChaoDuanControl : MonoBehaviour {
		public static ChaoDuanControl Instance;
		List<SelectResultItem> GridItem = new List<SelectResultItem> ();
		void Awake()
		{
			Instance = this;
		}
		public void Close(){
			gameObject.SetActive (false);
		}

		public void Submit()
		{
			T_SC_chaoduankongzhi msg = new T_SC_chaoduankongzhi ();
			msg.init ();
			for (int i = 0; i < GridItem.Count; i++) {
				SelectResultItem item = GridItem [i];
				msg.byArea[i]=(byte)Toolkit.Instance.ToAreaCode(item.animal, item.colortype);
			}
			GameLogicTable.Instance.SendData (63u, msg);
			Close ();
		}

		public void AddItem(SelectResultItem item ){
			if (!GridItem.Contains (item)) {
				GridItem.Add (item);
			} else {
				HNLogger.WarningInfo ("GridItem already contains item:" + item.gameObject.name, "ChaoDuanControl", "AddItem");
			}
		}
	}
}
