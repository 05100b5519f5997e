/*
 * Turns a state number into a prompt in one label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	/// <summary>
	/// 游戏状态提示
	/// </summary>
	public class StateUI : SingletonMono<StateUI>
	{
		private Text StateText;
		void Awake()
		{
			StateText = transform.Find ("StateText").GetComponent<Text> ();
		}

		public void SetStateUI(int state)
		{
			// Four states have their own prompt; any other value, including one outside GameState,
			// shows 空闲时间.
			switch ((GameState)state)
			{
			case GameState.GS_PLACE_JETTON:
				StateText.text = "请下注";
				break;
			case GameState.GS_SEND_CARD:
				StateText.text = "开牌中";
				break;
			case GameState.GS_PLAY_GAME:
				StateText.text = "结算中";
				break;
			case GameState.GS_WAIT_NEXT:
				StateText.text = "等待下一局";
				break;
			default:
				StateText.text = "空闲时间";
				break;
			}
		}
	}
}
