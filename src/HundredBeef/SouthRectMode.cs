/*
 * Click target for betting area 1 on the 3D table. OnMouseDown plays the bet sound, then stops
 * unless GameConfig.iState is 21, no UI element is under the pointer, the player is not the
 * current banker, and i64MaxNote still covers the selected chip's value. Only then does it build a
 * TagXiaZhu with iBetArea 1, send it through GameLogicTable, and restart the click effect.
 */
using UnityEngine;
using ShareData;
using Tools;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace HundredBeef
{
	/// <summary>
	/// Click handler for betting area 1; every bet it sends uses iBetArea 1.
	/// </summary>
	public class SouthRectMode : SingletonMono<SouthRectMode> 
	{
		private Transform tfClickedEffect;
		void Awake()
		{
			tfClickedEffect = transform.Find ("pEffect");
			if (tfClickedEffect == null) {
				Debug.LogError ("No Such Object");
			}
		}

		/// <summary>
		/// 是否经过UI框体
		/// </summary>
		/// <returns></returns>
		public bool IsPointerOverUIObject() 
		{  
			PointerEventData eventData = new PointerEventData(EventSystem.current);  
			eventData.position= new Vector2(Input.mousePosition.x, Input.mousePosition.y) ;  
			List<RaycastResult> results = new List<RaycastResult>();  
			EventSystem.current.RaycastAll(eventData, results);  
			// Any UI hit at the mouse position counts, so a panel covering the table blocks the
			// bet.
			return results.Count > 0;
		}

		void OnMouseDown()
		{
			// The sound comes before every check, so even refused clicks play it.
			AudioClip ad = Singleton<ResoucesLoader>.GetInstance.LoadAudio ("music/Bet");
			Tools.HNBehaviourSingleton<HNAudioManager>.Instance.Play (ad, false, 0.8f);

			//非正常下注状态
			if (Singleton<GameConfig>.GetInstance.iState != 21) 
			{
				return;
			}

			if(IsPointerOverUIObject())
			{
				return ;
			}

			if (Singleton<GameConfig>.GetInstance.iNowZhuang == 
				Tools.HNSingleton<ShareData.PersonalData>.Instance.UserInfo.LogicSeat) 
			{
				SingletonMono<NoteUI>.GetInstance.Note ("庄家是自己，不能下注！");
				return;
			}

			// The selected chip's value is what must fit: e.g. with 500 left, a 1000 chip is
			// refused but a 100 chip is sent.
			if (Singleton<GameConfig>.GetInstance.i64MaxNote < 
				Singleton<GameConfig>.GetInstance.i64ChoumaValue[Singleton<GameConfig>.GetInstance.iChouMaType])
			{
				SingletonMono<NoteUI>.GetInstance.Note ("已到最大下注数！");
				return;
			}


			TagXiaZhu st = new TagXiaZhu();
			st.byStation =(byte)Tools.HNSingleton<ShareData.PersonalData>.Instance.UserInfo.LogicSeat;
			st.iChouMaType = Singleton<GameConfig>.GetInstance.iChouMaType;
			st.iBetArea = 1;
			st.bIsAi = 0;

			GameLogicTable.Instance.PlayerBet(st);

			// Deactivating first lets SetActive(true) re-enable the effect even if it is still
			// showing.
			if(tfClickedEffect.gameObject.activeSelf)
			{
				tfClickedEffect.gameObject.SetActive(false);
			}
			tfClickedEffect.gameObject.SetActive(true);
		}
	}
}
