/*
 * Keeps a player's chip tray stocked to match their money and gives other code the point where
 * chips enter the tray. Awake attaches a ChipStack to the TrayPos child and finds the owning
 * PlayerRoulette. Refresh works out how many chips of each type the money affords, scales that
 * down to the table limit and appends only the shortfall through AddChipInTheEnd. RemoveChip and
 * RemoveChipWithType take chips out and call Refresh when the tray runs short.
 */
using System.Collections.Generic;
using Tools;
using UnityEngine;

namespace Zalnevel
{

	public class GUIChipTray : MonoBehaviour
	{
		private const float Push_Int_Tray_Animation_Time = 0.3f;
		private const float Push_Int_Tray_Height = 0.3f;
		private const float Minimun_Push_Animation_Time_Offset = 0.005f;

		private const int Chips_With_Label_Num = 2;

		private const int Change_Chips_Delta = 1;
		
		[SerializeField] private ChipStack m_TrayPos;
		[SerializeField] private PlayerRoulette player;

		private void Awake ()
		{
			this.m_TrayPos = this.transform.FindChild ("TrayPos").gameObject.AddComponent<ChipStack> ();

			this.m_TrayPos.ScaleSmall = true;

			this.m_TrayPos.MaxCount = 20;

			player = UGUITools.GetComponentInParent<PlayerRoulette>(this.transform);
		}

		public Vector3 GetInputPos ()
		{
			Vector3 pos = m_TrayPos.transform.position;
			// With chips present, the stack is laid out again first so TopChip's position is
			// current; an empty tray uses the tray origin.
			if (m_TrayPos.Count > 0) {
				this.m_TrayPos.ResetPosition (true);
				pos = this.m_TrayPos.TopChip.transform.position;
			} 
			// The z offset is +0.07 for the local player, -0.07 for others, and 0 when no
			// PlayerRoulette was found among the parents.
			float jb = 0;
			if (player != null) {
				if (player.IsPlayer) {
					jb = 0.07f;
				} else {
					jb = -0.07f;
				}
			}

			// Height ignores the pile and is always 0.21 above the shared base Y; e.g. a top chip
			// at (1, y, 2) for the local player gives (1.2, baseY + 0.21, 2.07).
			pos = new Vector3 (pos.x + 0.2f, ChipAnimator.GetBaseY () + 0.21f, pos.z + jb);
			return pos;
		}

		public void Clear ()
		{
			this.m_TrayPos.Release (false);
		}

		public void AddChipInTheEnd (ChipType _ChipType, bool _SequencedAnimation = true, bool _Refresh = false)
		{
			if (this.m_TrayPos.Count > GameLogicTable.Instance.MaxChipNumInTray) {
				return;
			}
			Chip chip = Tools.HNBehaviourSingleton <ChipStore>.Instance.CreateChip (this.player, _ChipType, true);
			if (chip == null)
				return;

			chip.transform.localPosition = new Vector3 (-0.055f, 0f, 0);
			float lastAngle = 90f;
			chip.transform.localEulerAngles = new Vector3 (0, 0, lastAngle);
			// Chips line up along local x, 0.055 apart, starting at -0.055; with 3 chips already
			// in the tray the new one sits at x = 0.11.
			chip.transform.localPosition += this.m_TrayPos.Count * 0.055f * Vector3.right;

			chip.Enable (true);
			chip.LabelDisabled = true;

			// The laid-out spot becomes Target and the chip starts 0.3 above it, so the stack
			// animates it dropping into place; only this branch adds the chip to the stack.
			if (chip != null && _SequencedAnimation) {
				chip.Target = chip.transform.position;
				chip.Source = chip.transform.position + Push_Int_Tray_Height * Vector3.up;
				chip.transform.position = chip.Source;
				chip.LabelDisabled = true;
				this.m_TrayPos.AddChip (chip, _SequencedAnimation);
			}
		}

		public void RemoveChip (ChipType _Type)
		{
			if (!m_TrayPos.Remove (_Type)) {
				Refresh ();
			}
		}

		public Chip RemoveChipWithType (ChipType _Type)
		{
			if (this.m_TrayPos.Count < 5) {
				Refresh ();
			}
			Chip _Chip = m_TrayPos.RemoveWithType(_Type);
			if (_Chip == null) {
				_Chip = Tools.HNBehaviourSingleton <ChipStore>.Instance.CreateChip (_Type, true);
				_Chip.ClonePosition (m_TrayPos.TopChip);
			}
			return _Chip;
		}

		public void Refresh ()
		{
			if (player == null || player.Leave) {
				Clear ();
				return;
			}
			//refresh tray in relation between player money and tray rules

			Dictionary<ChipType, long> _ChangeAmount = new Dictionary<ChipType, long> ();
			// Money is split evenly over the affordable types, of which there is at least one;
			// e.g. 900 over 3 types gives 300, so a type costing 100 wants 3 chips.
			long _Money = player.Money / GetActualChipTypesForChange ();
			_ChangeAmount [ChipType.Red] = _Money / Roulette.Instance.GetChipCostByType (ChipType.Red);
			_ChangeAmount [ChipType.Green] = _Money / Roulette.Instance.GetChipCostByType (ChipType.Green);
			_ChangeAmount [ChipType.Blue] = _Money / Roulette.Instance.GetChipCostByType (ChipType.Blue);
			_ChangeAmount [ChipType.Yellow] = _Money / Roulette.Instance.GetChipCostByType (ChipType.Yellow);
			_ChangeAmount [ChipType.Purple] = _Money / Roulette.Instance.GetChipCostByType (ChipType.Purple);
			int _Sum = 0;
			foreach (int _Value in _ChangeAmount.Values) {
				_Sum += _Value;
			}
			// Over the limit, each count is divided by sum/limit and rounded up; e.g. sum 30 and
			// limit 20 give 1.5, turning 4 into 3, so the total can end slightly above the limit.
			if (_Sum > GameLogicTable.Instance.MaxChipNumInTray) {
				float _Delta = (float)_Sum / GameLogicTable.Instance.MaxChipNumInTray;
				foreach (ChipType _Key in new Dictionary<ChipType, long> (_ChangeAmount).Keys) {
					_ChangeAmount [_Key] = Mathf.CeilToInt (_ChangeAmount [_Key] / _Delta);
				}
			}
			// Subtracts the chips already in the tray and clamps at 0, so the tray is only ever
			// topped up and surplus chips stay.
			foreach (ChipType _Key in new Dictionary<ChipType, long> (_ChangeAmount).Keys) {
				long _Remove = _ChangeAmount [_Key] - ChipNum (_Key);
				if (_Remove < 0) {
					_Remove = 0;
				}
				_ChangeAmount [_Key] = _Remove;
			}
			foreach (ChipType _ChipType in _ChangeAmount.Keys) {
				long _Num = _ChangeAmount [_ChipType];
				for (int i = 0; i < _Num; i++) {
					AddChipInTheEnd (_ChipType, true, true);
				}
			}
		}

		public void AddExistingChipInTheEnd (Chip chip)
		{
			m_TrayPos.AddChip (chip, true );
		}

		public ChipStack GetTrayStack ()
		{
			return m_TrayPos;
		}

		int GetActualChipTypesForChange ()
		{
			// Red always counts; each other type counts when its cost is strictly below the money,
			// so the result runs from 1 to 5.
			int _Num = 1;
			if (Roulette.Instance.GetChipCostByType (ChipType.Green) < player.Money) {
				_Num += 1;
			}
			if (Roulette.Instance.GetChipCostByType (ChipType.Blue) < player.Money) {
				_Num += 1;
			}
			if (Roulette.Instance.GetChipCostByType (ChipType.Yellow) < player.Money) {
				_Num += 1;
			}
			if (Roulette.Instance.GetChipCostByType (ChipType.Purple) < player.Money) {
				_Num += 1;
			}
			return _Num;
		}

		int ChipNum (ChipType _Type)
		{
			return m_TrayPos.ChipNumWithType (_Type);
		}

		Vector3 GetStackCrd ()
		{
			return m_TrayPos.transform.position;
		}
	}
}
