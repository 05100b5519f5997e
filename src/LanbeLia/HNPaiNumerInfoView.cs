/*
 * Shows how many cards two players still hold, as two-digit sprite numbers on a left and a right
 * side. Finishing the deal sets both sides to 17, and the landlord's bottom cards raise one side
 * to 20. Each play result and the state-four restore read the counts from HNGame's
 * m_byHandCardCount. The begin and result-hide events hide the view. Seats map to sides through
 * HNGame.GetViewSeat: view seat 0 drives the left digits, 1 drives the right, and other view seats
 * are not drawn here.
 */
using System;

using HNMulLandLordsClass;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace LanbeLia
{
	public class HNPaiNumerInfoView : HNView
	{
		
		/// <summary>
		/// Tens and units digit images for each side, found in Awake.
		/// </summary>
		private Image imgRightShi;
		private Image imgRightGe;
		private Image imgLeftShi;
		private Image imgLeftGe;
		
		public override string Name 
		{ 
			get 
			{ 
				return "V_PaiNumberInfoView"; 
			}
		}
		
		// View's topic EventSubecribe
		public override void RegisterEvents()
		{
			this.AttationEvents.Add("R_SendCardFinish_PaiNumerInfoView");
			this.AttationEvents.Add("R_OutCardResult_PaiNumerInfoView");	
			this.AttationEvents.Add("R_ResultPlaneHide_PaiNumberInfoView");
			this.AttationEvents.Add("R_GameStateThree_PaiNumberInfoView");
			this.AttationEvents.Add("R_GameStateFour_PaiNumberInfoView");
			this.AttationEvents.Add("R_GameBegin_PaiNumberView");
			this.AttationEvents.Add("R_BackCard_PaiNumberView");
		}

		public override void Execute(String eventName, System.Object data)
		{
			switch (eventName)
			{
			case "R_SendCardFinish_PaiNumerInfoView":
				Show();
				// Both sides start from a fixed 17 after the deal.
				ShowPaiNumber(17, true);
				ShowPaiNumber(17, false);
				break;
			case "R_BackCard_PaiNumberView":	
				// The payload is unboxed as byte, so the sender must box a byte. A boxed value of
				// another type throws InvalidCastException.
				byte seat = (byte)data; 
				int viewSeat = HNGame.GetInstance.GetViewSeat(seat);
				switch (viewSeat)
				{
				case 0:
					// The landlord's side is set to a fixed 20, not computed from the number of
					// bottom cards.
					ShowPaiNumber(20, true);
					break;
				case 1:
					ShowPaiNumber(20, false);
					break;
				}
				break;
			case "R_OutCardResult_PaiNumerInfoView":
				OutCardMsg ptrOption = (OutCardMsg)data;
				// The count is read after the coroutine's yield, so it reflects m_byHandCardCount
				// as it stands on the next frame.
				StartCoroutine(HandleOutCardResultForPaiNumber(ptrOption));
				break;
			case "R_ResultPlaneHide_PaiNumberInfoView":
				Hide();
				// After hiding, both sides are reset to 17 so they are ready for the next deal.
				ShowPaiNumber(17, true);
				ShowPaiNumber(17, false);
				break;
			case "R_GameStateThree_PaiNumberInfoView":
				Show();
				break;
			case "R_GameStateFour_PaiNumberInfoView":
				Show();
				GameStation_4 objBuffer = (GameStation_4)data;
				// All three seats are checked, and only seats whose payload count is above zero
				// are redrawn. The shown value comes from HNGame's hand count, not from the
				// payload.
				for (int i = 0; i < 3; i++)
				{
					if (objBuffer.iUserCardCount[i] > 0)
					{
						int seatView = HNGame.GetInstance.GetViewSeat(i);
						if (seatView == 0)
						{
							ShowPaiNumber(HNGame.GetInstance.m_byHandCardCount[i], true);
						}
						else if (seatView == 1)
						{
							ShowPaiNumber(HNGame.GetInstance.m_byHandCardCount[i], false);
						}
					}
				}
				break;
			case "R_GameBegin_PaiNumberView":
				Hide();
				break;
			default:
				break;
			}
		}
		
		void Awake()
		{
			// allocate temp object
			Transform tf = null; 
			tf = this.transform.Find("RightPaiNumber/RightPaiNumText/ShiImg");
			if (null == tf)
			{
				Debug.LogError("No Such Object");
			}
			
			imgRightShi = tf.GetComponent<Image>();
			if (null == imgRightShi)
			{
				Debug.LogError("No Such Component");
			}
			tf = this.transform.Find("RightPaiNumber/RightPaiNumText/GeImg");
			if (null == tf)
			{
				Debug.LogError("No Such Object");
			}
			
			imgRightGe = tf.GetComponent<Image>();
			if (null == imgRightGe)
			{
				Debug.LogError("No Such Component");
			}
			tf = this.transform.Find("LeftPaiNumber/LeftPaiNumText/ShiImg");
			if (null == tf)
			{
				Debug.LogError("No Such Object");
			}
			
			imgLeftShi = tf.GetComponent<Image>();
			if (null == imgLeftShi)
			{
				Debug.LogError("No Such Component");
			}
			tf = this.transform.Find("LeftPaiNumber/LeftPaiNumText/GeImg");
			if (null == tf)
			{
				Debug.LogError("No Such Object");
			}
			
			imgLeftGe = tf.GetComponent<Image>();
			if (null == imgLeftGe)
			{
				Debug.LogError("No Such Component");
			}
		} 
		
		private void Show()
		{ 
			this.gameObject.SetActive(true);
		} 
		
		private IEnumerator HandleOutCardResultForPaiNumber(OutCardMsg node)
		{
			// WaitForSeconds(0) resumes no earlier than the next frame.
			yield return new WaitForSeconds(0);
			Show();
			// A result with no cards played leaves the displayed counts unchanged.
			if (node.iCardCount > 0)
			{
				int viewSeat = HNGame.GetInstance.GetViewSeat(node.bDeskStation);
				
				if (viewSeat == 0)
				{
					ShowPaiNumber(HNGame.GetInstance.m_byHandCardCount[node.bDeskStation], true);
				}
				else if (viewSeat == 1)
				{
					ShowPaiNumber(HNGame.GetInstance.m_byHandCardCount[node.bDeskStation], false);
				}
			}
		}
		
		private void Hide()
		{
			this.gameObject.SetActive(false);
		}
		
		
		private void ShowPaiNumber(int count, bool isLeftPlayer = true)
		{
			Image Shi = null;
			Image Ge = null;
			if (isLeftPlayer)
			{
				Shi = imgLeftShi;
				Ge = imgLeftGe;
			}
			else
			{
				Shi = imgRightShi;
				Ge = imgRightGe;
			}
			// Only two digits are drawn. For 17 the tens image shows "paiNum_1" and the units
			// "paiNum_7". For 5 the tens image is hidden and the units show "paiNum_5".
			int shi = count / 10;
			if (shi > 0)
			{
				Shi.gameObject.SetActive(true);
				Sprite sp = ResourceCacheManager.Instance.GetSprite("paiNum_" + shi + "");
				Shi.sprite = sp;
			}
			else
			{
				Shi.gameObject.SetActive(false);
			}
			
			// The units digit is always shown, so a count of 0 displays "paiNum_0".
			int ge = count % 10;
			Sprite sp1 = ResourceCacheManager.Instance.GetSprite("paiNum_" + ge + "");
			Ge.sprite = sp1;
			Ge.gameObject.SetActive(true);
		}
	}
}
