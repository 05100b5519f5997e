/*
 * Shows the landlord's bottom cards as a row of cloned card images and keeps the shared game state
 * in step when those cards are handed out. On "V_LandLordPai" it appends the bottom cards to the
 * landlord's hand in the HNGame singleton, records them and their multiplier, and re-sorts that
 * hand. It then rebuilds the card row and relays the landlord seat to the hand and card-count
 * views. The two game-state events redraw the row from the singleton's stored bottom-card list,
 * and the begin and result-hide events hide the view. Every drawing path uses the template card
 * and multiplier text that Awake looks up.
 */
using System;
using HNMulLandLordsClass;
using UnityEngine;
using UnityEngine.UI;

namespace LanbeLia
{
	public class HNLandLordPaiView : HNView
	{

		// Local object's transform cache;
		private Transform tfDemo;
		/// <summary>
		/// Shows the bottom-card multiplier.
		/// </summary>
		private Text textBackBeiShu;

		public override string Name 
		{ 
			get 
			{ 
				return "V_LandLordPai"; 
			}
		}

		// View's topic EventSubecribe
		public override void RegisterEvents()
		{
			// Execute switches on these same strings, so a new event needs an entry here and a
			// case there.
			this.AttationEvents.Add("V_LandLordPai");
			this.AttationEvents.Add("R_GameBegin_LandLordView");
			this.AttationEvents.Add("R_ResultPlaneHide_LandLordPaiView");
			this.AttationEvents.Add("R_GameStateFour_LandLordView");
			this.AttationEvents.Add("R_GameStateThree_LandLordView");
		}

		public override void Execute(string eventName, System.Object data)
		{
			switch (eventName)
			{
			case "V_LandLordPai":
				{
					// The payload is cast without a check, so data of another type throws
					// InvalidCastException.
					BackCardExStruct objBackCard = (BackCardExStruct)data;  
					// The landlord seat is stored first because the hand indexing below is keyed
					// by it.
					HNSingletonMono<HNGame>.GetInstance.m_byNtPeople = objBackCard.iGiveBackPeople; 

					HNSingletonMono<HNGame>.GetInstance.m_byBackCard = new byte[objBackCard.iBackCardCount];
					HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sBackCardMutiple = objBackCard.gameTask.byBackCardMutiple;

					for (int i = 0; i < objBackCard.iBackCardCount; i++)
					{
						// Bottom cards go after the landlord's last card. With 17 cards and 3
						// bottom cards they land at indices 17, 18 and 19. The count is raised
						// only after the loop, so the base index stays fixed while it runs.
						HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[HNSingletonMono<HNGame>.GetInstance.m_byNtPeople][HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[HNSingletonMono<HNGame>.GetInstance.m_byNtPeople]
						                                                                                                                      	+ i] = objBackCard.iBackCard[i];
						HNSingletonMono<HNGame>.GetInstance.m_byBackCard[i] = objBackCard.iBackCard[i];

					}
					HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[HNSingletonMono<HNGame>.GetInstance.m_byNtPeople] += objBackCard.iBackCardCount;
					// Sorts the landlord's hand over its new, larger count, passing null as the
					// second argument.
					HNSingletonMono<HNGame>.GetInstance.SortCard(HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[HNSingletonMono<HNGame>.GetInstance.m_byNtPeople],
					                                                         null,
					                                                         HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[HNSingletonMono<HNGame>.GetInstance.m_byNtPeople]);

					Show();
					// Old clones are cleared first, otherwise repeated events would stack extra
					// cards in the row.
					DeleteLandLordPai();
					for (int i = 0; i < HNSingletonMono<HNGame>.GetInstance.m_byBackCard.Length; i++)
					{
						InitLandLordPai(HNSingletonMono<HNGame>.GetInstance.m_byBackCard[i]);
					}
					// The landlord seat is relayed so the hand view and the card-count view can
					// add the bottom cards on their side.
					HNSingletonMono<HNGame>.GetInstance.SendRelation("R_BackCard_PaiShowView", objBackCard.iGiveBackPeople);
					HNSingletonMono<HNGame>.GetInstance.SendRelation("R_BackCard_PaiNumberView", objBackCard.iGiveBackPeople);
					// A multiplier of 0 or 1 both display as "1".
					if (objBackCard.gameTask.byBackCardMutiple > 1)
					{  
						textBackBeiShu.text = objBackCard.gameTask.byBackCardMutiple.ToString();
					}
					else
					{
						textBackBeiShu.text = "1";
					}
				}
				break;
			case "R_GameBegin_LandLordView":
				Hide();
				break;
			case "R_ResultPlaneHide_LandLordPaiView":
				Hide();
				break;
			case "R_GameStateFour_LandLordView":
				{
					Show();
					DeleteLandLordPai();
					// Restores from the stored bottom-card list instead of the event payload. The
					// state-three branch below does the same.
					for (int i = 0; i < HNSingletonMono<HNGame>.GetInstance.m_byBackCardCount; i++)
					{
						InitLandLordPai(HNSingletonMono<HNGame>.GetInstance.m_byBackCardList[i]);
					}
				}
				break;
			case "R_GameStateThree_LandLordView":
				{
					Show();
					DeleteLandLordPai();
					for (int i = 0; i < HNSingletonMono<HNGame>.GetInstance.m_byBackCardCount; i++)
					{
						InitLandLordPai(HNSingletonMono<HNGame>.GetInstance.m_byBackCardList[i]);
					}
				}
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Awake this instance. Find your target object's transform and get your target's component, so you can reduce the
		/// cost when use the transform.find(path), because it will create a lot temp string when execute concat operation.
		/// </summary>
		void Awake()
		{
			tfDemo = this.transform.Find("paiPlane/Demo");
			if (null == tfDemo)
			{
				Debug.LogError("No Such Object");
			}
			// allocate temp object
			Transform tf = null;
			// Component child object find and assignment
			tf = this.transform.Find("Text");
			if (null == tf)
			{
				Debug.LogError("No Such Object");
			}
			textBackBeiShu = tf.GetComponent<Text>();
			if (null == textBackBeiShu) 
			{
				Debug.LogError("No Such Component");
			}
		}

		private void Show()
		{
			this.gameObject.SetActive(true);
		}

		private void Hide()
		{
			this.gameObject.SetActive(false);
		} 


		/// <summary>
		/// 显示牌点数
		/// </summary>
		/// <param name="landLordIndex">牌本地点数</param> 
		private void InitLandLordPai(int landLordIndex)
		{ 
			// Each call adds one active clone beside the template. The card value indexes
			// SmallPais, so it must lie within that array.
			GameObject cardObject = (GameObject)Instantiate(tfDemo.gameObject);

			cardObject.name = "DemoIns";
			cardObject.transform.parent = tfDemo.parent;
			cardObject.transform.localScale = Vector3.one;
			cardObject.SetActive(true); 

			Image icom = cardObject.GetComponent<Image>(); 
			if (null == icom)
			{
				Debug.LogError("No Such Component");
			}
			icom.sprite = HNStaticView.GetInstance.SmallPais[landLordIndex];      
		}


		private void DeleteLandLordPai()
		{  
			// Unity's Destroy takes effect at the end of the frame, so removing children while
			// iterating them is allowed. Clones made right after this call are not touched.
			foreach (Transform item in tfDemo.parent)
			{ 
				if (item == tfDemo)
				{
					continue;
				}
				Destroy(item.gameObject);
			}
		}
	}
}
