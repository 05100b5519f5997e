/*
 * Gathers the chips of one bet result into stacks and works out where each chip travels in the
 * current animation step. Link and each Move, Payout and PayChange method set every chip's Source
 * and Target. Update then interpolates all chips between the two, and Finish snaps them onto
 * Target and marks the group Complete. Grid layouts come from GetStackPos, which turns a running
 * chip index into a column, a row and a height through m_StackChipsNumMap and m_MaxRowCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App;
using Tools;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zalnevel
{
	public class Group
	{
		public PlayerRoulette Owner;
		public bool LoseChips = false;
		public Dictionary<long, Stack> Stacks = new Dictionary<long, Stack>();
		public long Wins = 0;
		public bool PlayerLeave
		{
			get
			{
				// && binds tighter than ||, so this is true when the Owner has left, or when there
				// is no Owner and Wins lies strictly between 0 and int.MaxValue; Link sets Wins to
				// int.MaxValue for chips added without an owner.
				return Wins > 0 && Wins < int.MaxValue && Owner == null || (Owner != null && Owner.Leave);
			}
		}
		public bool Complete = false;

		public int ChipsQty = 0;

		//max qantity of rows with chips
		public int m_MaxRowCount = 15;

		//0-19 indexes stands for chips count in stacks
		//20 and more indexes stands for chips quantity in the rest chips quantity
		private int[] m_StackChipsNumMap = new int[20];

		public Group ()
		{
			// Fills the per-stack capacity map before any layout reads it.
			UpdateChipsNumInStacks (true);			
		}

		UnityEngine.Vector3 GetPlaceForChip (ChipType chip)
		{
			return ChipAnimator.Instance.GetPlaceForChip (Owner, chip);
		}

		public void Link (long _Cost, Chip _chip, bool _WinChip = false)
		{
			Stack stack = null;

			if (!Stacks.TryGetValue(_Cost, out stack))
			{
				Stacks.Add(_Cost, stack = new Stack());
			}

			_chip.Source = _chip.transform.position;
			_chip.transform.SetParent(ChipAnimator.Instance.NotWinChipsPlace);

			UnityEngine.Vector3 pos = GetPlaceForChip(_chip.Type);
			// The index is this stack's own count, so each cost key lays its chips out from index
			// 0 at that type's place.
			_chip.Target = GetStackPos (_chip, pos, stack.Count);
			_chip.Enable (true);
			_chip.LabelDisabled = true;
			if (_WinChip == false)
			{
				if (Owner != null)
					Wins += _chip.Wins;
				else
					Wins = int.MaxValue;
			}
			stack.Add (_chip);
			this.ChipsQty ++;
		}

		public void GetChipsFromBank ()
		{
			Complete = false;
			//get chips from payout bank vertical rows
			m_MaxRowCount = 10;
			foreach (var stack in Stacks.Values) {
				int i = 0;
				foreach (var chip in stack.Chips) {
					if (chip != null) {
						chip.Source = ChipAnimator.Instance.GetChipPosInPayoutBank (chip.Type);
						UnityEngine.Vector3 pos = GetPlaceForChip (chip.Type);
						// These targets only seed the anchor; the reorder below recomputes every
						// target from the first chip's one.
						chip.Target = GetStackPos (chip, pos, i);
						i++;
					}
				}
			}
			if (Owner != null && Owner.IsPlayer) {
				ReorderTargetByStackTyped (false);
			}else{
				ReorderTargetByStack (false);
			}
		}

		public void MoveLoseChipsOut ()
		{
			Complete = false;
			Dictionary<ChipType, int> chipsIndexes = new Dictionary<ChipType, int>() {
				{ ChipType.Red, 0 },
				{ ChipType.Green, 0 },
				{ ChipType.Blue, 0 },
				{ ChipType.Yellow, 0 },
				{ ChipType.Purple, 0 },
			};

			foreach (var stack in Stacks.Values)
			{
				foreach (var chip in stack.Chips)
				{
					if (chip != null)
					{
						int index = chipsIndexes[chip.Type];
						chip.Source = chip.transform.position;
						// Chips of one type pile up 0.055 apart at that type's lose spot, counted
						// across all stacks; the side depends on whether the chip's owner is the
						// local player.
						chip.Target = ChipAnimator.Instance.GetLoseChipPlace (chip.Type, !chip.Owner.IsPlayer) + UnityEngine.Vector3.up * index  * 0.055f;
						chipsIndexes[chip.Type] = index + 1;
					}
				}
			}
		}

		public void MoveLoseChipsInBank()
		{
			Complete = false;
			Dictionary<ChipType, int> chipsIndexes = new Dictionary<ChipType, int>() {
				{ ChipType.Red, 0 },
				{ ChipType.Green, 0 },
				{ ChipType.Blue, 0 },
				{ ChipType.Yellow, 0 },
				{ ChipType.Purple, 0 },
				{ ChipType.Unknown, 0 },
			};

			foreach (var stack in Stacks.Values)
			{
				foreach (var chip in stack.Chips)
				{
					if (chip != null)
					{
						int index = chipsIndexes[chip.Type];
						chip.Source = chip.transform.position;
						// Same per-type piling as MoveLoseChipsOut, but into the lose bank, and
						// Unknown chips are counted too.
						chip.Target = ChipAnimator.Instance.GetChipPosInLoseBank (chip) + index  * UnityEngine.Vector3.up * 0.055f;
						chipsIndexes[chip.Type] = index + 1;
					}
				}
			}
		}

		public void PayoutChipsToPlayers(bool _RowUp)
		{
			if (Owner != null) {
				m_MaxRowCount = 15;
			}
			foreach (var stack in Stacks.Values)
			{
				int i = 0;
				foreach (var chip in stack.Chips)
				{
					if (chip == null)
						continue;
					chip.Source = chip.transform.position;
					chip.Target = GetStackPos(chip, GetPlaceForChip(chip.Type), i);
					i++;
				}
			}
			// The local player and ownerless groups get per-type columns; other players get one
			// running layout, with rows and columns swapped when the animator asks for inverse
			// stacks.
			if (Owner != null && Owner.IsPlayer) {
				ReorderTargetByStackTyped (false, _RowUp);
			} else if(Owner == null){
				ReorderTargetByStackTyped (false, _RowUp);
			} else {
				ReorderTargetByStack (Roulette.Instance.ChipAnimator.NeedInversePlayerWinStack (), _RowUp);
			}
		}

		public void PayChange()
		{
			if (Owner == null || Owner.Leave)
				return;
			foreach (var stack in Stacks.Values)
			{
				foreach (var chip in stack.Chips)
				{
					if (chip == null)
						continue;
					chip.Enable (true);
					chip.Invisible = false;
					chip.LabelDisabled = false;
					chip.Source = chip.transform.position;
					GUIChipTray chipTray = null;
					if (Roulette.Instance.GetChipTray (Owner, ref chipTray) && chipTray != null) {
						// Every chip is sent to the same tray input point, because the tray does
						// not change while these targets are set.
						chip.Target = chipTray.GetInputPos ();
					}
				}
			}
		}

		public void Clear()
		{
			// Stack.Clear removes the chips themselves before the dictionary drops the stacks;
			// Wins and Owner are kept.
			foreach (var stack in Stacks.Values)
				stack.Clear();
			Stacks.Clear();
			ChipsQty = 0;
		}

		public void Finish()
		{
			Complete = true;
			foreach (var stack in Stacks.Values)
			{
				stack.Finish();
			}
		}

		/// <summary>
		/// _Phase 0 means Source and 1 means Target; Vector3.Lerp clamps values outside that range.
		/// </summary>
		public void Update(float _Phase)
		{
			foreach (var stack in Stacks.Values)
			{
				stack.Update(_Phase);
			}
		}

		List<Chip> GetAllChips()
		{
			List<Chip> _Chips = new List<Chip>();
			foreach (var stack in Stacks.Values)
			{
				foreach (Chip chip in stack.Chips)
				{
					_Chips.Add(chip);
				}
			}
			return _Chips;
		}

		void UpdateChipsNumInStacks (bool _RandomStacks)
		{
			for (int i = 0; i < 20; i++) {
				// Random.Range with equal int bounds returns that bound, so every stack holds 20
				// chips whichever branch runs.
				m_StackChipsNumMap [i] = _RandomStacks == false ? 
					20 : UnityEngine.Random.Range (20, 20);
			}
		}

		void ReorderTargetByType(bool _InverseStacks = false, bool _RowsUp = false)
		{
			Dictionary<ChipType, int> chipsIndexes = new Dictionary<ChipType, int>();

			float y = ChipAnimator.GetBaseY ();

			foreach (var stack in Stacks.Values)
			{	
				Chip first = null;
				foreach (var chip in stack.Chips)
				{
					if (first == null)
						first = chip;
					if (!chipsIndexes.ContainsKey(chip.Type))
						chipsIndexes[chip.Type] = 0;
					int index = chipsIndexes[chip.Type];
					chip.Target = GetStackPos (chip, new UnityEngine.Vector3 (first.Target.x, y, first.Target.z), index, _InverseStacks, _RowsUp) ;
					chipsIndexes[chip.Type] = index + 1;
				}
			}
		}

		Stack GetStackOfType(ChipType _TargetType)
		{
			foreach (var stack in Stacks.Values) {
				foreach (var chip in stack.Chips)
				{
					if (chip != null && chip.Type == _TargetType) {
						// Returns the first stack holding any chip of this type, even if that
						// stack also holds other types.
						return stack;
					}
				}
			}
			return null;
		}

		void SortStacksByChipType()
		{
			Dictionary<long, Stack> _SortedStacks = new Dictionary<long, Stack> ();

			Stack stack_red = GetStackOfType (ChipType.Red);
			Stack stack_green = GetStackOfType (ChipType.Green);
			Stack stack_blue = GetStackOfType (ChipType.Blue);
			Stack stack_yellow = GetStackOfType (ChipType.Yellow);
			Stack stack_purple = GetStackOfType (ChipType.Purple);

			if (stack_red != null)
				_SortedStacks.Add (1, stack_red);
			if (stack_green != null)
				_SortedStacks.Add (2, stack_green);
			if (stack_blue != null)
				_SortedStacks.Add (3, stack_blue);
			if (stack_yellow != null)
				_SortedStacks.Add (4, stack_yellow);
			if (stack_purple != null)
				_SortedStacks.Add (5, stack_purple);

			// Replaces the cost-keyed map with keys 1 to 5 in Red, Green, Blue, Yellow, Purple
			// order; a stack holding none of these types is dropped.
			Stacks = _SortedStacks;
		}

		void ReorderTargetByStackTyped(bool _InverseStacks = false, bool _RowsUp = false)
		{
			float y = ChipAnimator.GetBaseY ();

			int _EmptyIndex = 0;

			int _ActualIndex = 0;

			UnityEngine.Vector3 _CenterPointPos = UnityEngine.Vector3.zero;

			SortStacksByChipType ();

			foreach (var stack in Stacks.Values)
			{	
				Chip first = null;
				foreach (var chip in stack.Chips)
				{
					if (chip != null) {
						// The first non-null chip's current target becomes the anchor for the
						// whole layout.
						_CenterPointPos = chip.Target;
						first = chip;
						break;
					}
				}

				if (first != null)
					break;
			}

			foreach (var stack in Stacks.Values)
			{	
				foreach (var chip in stack.Chips)
				{	
					chip.Target = GetStackPos (chip, new UnityEngine.Vector3 (_CenterPointPos.x, y, _CenterPointPos.z), _EmptyIndex + _ActualIndex, _InverseStacks, _RowsUp) ;
					_ActualIndex += 1;
				}
				// Skips the rest of the stack just filled so the next type starts a fresh one;
				// e.g. 7 red chips leave index 7 in stack 0 with capacity 20 and fill 7, so 13
				// places are skipped and green starts at index 20.
				_EmptyIndex += GetStackCapacityForIndex(_ActualIndex + _EmptyIndex) - GetChipsNumInStackForIndex(_ActualIndex + _EmptyIndex);
			}
		}

		List<ChipType> GetChipsOfType(ChipType _TargetType, List<ChipType> _Chips)
		{
			List<ChipType> _OfType = new List<ChipType>();
			foreach (ChipType _Chip in _Chips) {
				if (_Chip == _TargetType) {
					_OfType.Add (_Chip);
				}
			}
			return _OfType;
		}

		void ReorderTargetByStack(bool _InverseStacks = false, bool _RowsUp = false)
		{
			float y = ChipAnimator.GetBaseY ();
			Chip first = null;
			int i = 0;
			foreach (var stack in Stacks.Values)
			{	
				foreach (var chip in stack.Chips)
				{
					if (first == null)
						first = chip;
					// One running index over all stacks; the first chip has index 0, which adds no
					// offset, so rewriting its target keeps the anchor in place.
					chip.Target = GetStackPos (chip, new UnityEngine.Vector3 (first.Target.x, y, first.Target.z), i, _InverseStacks, _RowsUp) ;
					i++;
				}
			}
		}

		UnityEngine.Vector3 GetStackPos (Chip _Chip, UnityEngine.Vector3 _Pos, int _Index, bool _Inverse = false, bool _RowsUp = false)
		{
			// Example with 20 chips per stack and 15 rows: index 25 is in stack 1 at height 5,
			// giving x +0.4 and 0.2 up; stack 16 lands in column 1, row 1, adding 0.4 on both x
			// and z, with z negated when _RowsUp is set.
			int _TargetStackIndex = GetStackIndex (_Index);
			int _HorizontalIndex = Mathf.FloorToInt ((float)_TargetStackIndex / (float)m_MaxRowCount);
			int _VerticalIndex = _TargetStackIndex % m_MaxRowCount;
			// Swapping column and row makes successive stacks advance along z instead of x.
			if (_Inverse) {
				int tmp = _VerticalIndex;
				_VerticalIndex = _HorizontalIndex;
				_HorizontalIndex = tmp;
			}
			float _ChipSizeDelta = 0.4f;
			return _Pos + (_Index - GetChipsNumInPrevStacks(_TargetStackIndex)) % 20 * UnityEngine.Vector3.up * 0.04f + new UnityEngine.Vector3 (_VerticalIndex * _ChipSizeDelta, 0, _HorizontalIndex * _ChipSizeDelta * (_RowsUp == false ? 1 : -1));
		}

		int GetChipsNumInStackForIndex(int _Index)
		{	
			int _StackIndex = GetStackIndex (_Index);

			// This is the chip's position inside its stack; e.g. index 25 gives 25 - 20 = 5.
			return _Index - GetChipsNumInPrevStacks (_StackIndex);
		}

		int GetStackCapacityForIndex(int _Index)
		{
			int _StackIndex = GetStackIndex (_Index);

			if (_StackIndex > 20 - 1) {
				return 20;
			} else {
				return m_StackChipsNumMap [_StackIndex]; 
			}
		}

		int GetStackIndex(int _ChipIndex)
		{	
			int _StackIndex = 0;

			for (int i = 0; i < 20; i++) {
				if (_ChipIndex < GetChipsNumInPrevStacks (i) + m_StackChipsNumMap [i]) {
					break;
				}
				_StackIndex++;
			}

			// Past the 20 mapped stacks, further stacks hold 20 chips each; e.g. index 430 gives
			// 20 + floor(30 / 20) = 21.
			if (_StackIndex >= 20) {
				int _StartIndex = GetChipsNumInPrevStacks(20);

				_StackIndex += Mathf.FloorToInt ((_ChipIndex - _StartIndex) / 20f);
			}
			return _StackIndex;
		}

		int GetChipsNumInPrevStacks(int _StackIndex)
		{
			if (_StackIndex < 20) {
				int _Chips = 0;
				for (int i = 0; i < _StackIndex; i++) {
					_Chips += m_StackChipsNumMap [i];
				}
				return _Chips;
			} else {
				int _Chips = 0;
				for (int i = 0; i < 20; i++) {
					_Chips += m_StackChipsNumMap [i];
				}

				// Each stack beyond the map adds 20; e.g. stack 22 starts after 400 + 2 * 20 = 440
				// chips.
				return _Chips + (_StackIndex - 20) * 20;
			}
		}

		int GetChipsNum ()
		{
			int _Chips = 0;
			foreach (var stack in Stacks.Values)
			{
				_Chips += stack.Chips.Count;
			}
			return _Chips;
		}

		List<Chip> GetChips ()
		{
			List<Chip> _Chips = new List<Chip> ();
			foreach (var stack in Stacks.Values)
			{
				_Chips.AddRange (stack.Chips);
			}
			return _Chips;
		}


	}
}
