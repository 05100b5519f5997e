/*
 * A singleton component with an empty Awake and no behavior of its own.
 */
using UnityEngine;

namespace HundredBeef
{
	public class CoinBtnUI : SingletonMono<CoinBtnUI> 
	{

		void Awake()
		{
		}
	}
}
