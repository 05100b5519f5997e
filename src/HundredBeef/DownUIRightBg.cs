/*
 * Highlights the selected chip type by showing one of six child effect objects, chouma0 to
 * chouma5, and hiding the rest.
 */
using UnityEngine;

namespace HundredBeef
{
	public class DownUIRightBg : SingletonMono<DownUIRightBg> 
	{
		private Transform[] coinTypeEffs = new Transform[6];
		void Awake()
		{
			for (int i = 0; i < 6; i++) {
				coinTypeEffs[i] = transform.Find("chouma"+i);
				if(coinTypeEffs[i] == null)
				{
					Debug.LogError("No Such Object");
				}
			}
		}

		public void ShowCoinTypeEffect(int index)
		{
			// An index outside 0 to 5 hides all six.
			for (int i = 0; i < 6; i++) {
				//索引符合的筹码显示框体
				if(i == index)
				{
					coinTypeEffs[i].gameObject.SetActive(true);
				}
				else
				{
					coinTypeEffs[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
