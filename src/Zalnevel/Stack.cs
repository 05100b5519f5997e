/*
 * A list of chips animated as one pile. Update lerps each chip from Source to Target by the phase,
 * and Finish snaps them onto Target and plays a pile sound once per Stack, chosen by its chip
 * count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalnevel
{
	public class Stack
	{
		public List<Chip> Chips = new List<Chip>();
		bool SoundPlayed = false;

		public Stack()
		{}

		public int Count
		{ 
			get {
				return Chips.Count;
			}
		}

		public void Add (Chip _Chip) {
			Chips.Add(_Chip);
		}

		public void Remove (Chip _Chip) {
			Chips.Remove (_Chip);
		}

		public void Clear ()
		{
			foreach (var chip in Chips) {
				if (chip != null) {
					// Chips are removed but the list keeps them, so Count is unchanged.
					chip.Remove ();
				}
			}
		}

		public void Finish()
		{
			for (int i = 0; i < Chips.Count; i++)
			{
				Chip chip = Chips[i];
				if (chip != null)
					chip.transform.position = chip.Target;
			}

			if (!SoundPlayed)
			{				
				int _ChipCount = Chips.Count;
				RouletteSoundStore.Instance.PlayChipStackSound (_ChipCount);
				SoundPlayed = true;
			}	
		}

		public void Update(float _Phase)
		{
			foreach (var chip in Chips)
			{
				if (chip != null)
					chip.transform.position = UnityEngine.Vector3.Lerp(chip.Source, chip.Target, _Phase);
			}
		}
	}
}
