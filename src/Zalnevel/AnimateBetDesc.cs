/*
 * Holds the settings for one chip-bet animation: owner, amount, chip type, target cell, start
 * point, timing, sound flag, a change amount with its own start point, and an optional custom chip
 * list. It has no behaviour beyond a text dump of its fields.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Tools;
using Classes;

namespace Zalnevel
{
    public class AnimateBetDesc
    {
        public PlayerRoulette Owner { get; set; }

        public long BetAmount { get; set; }

        public ChipType BetChip { get; set; }

        public Cell TargetCell { get; set; }

        public Vector3 Source { get; set; }

        public bool TopOfStack { get; set; }

        public float Delay { get; set; }

        public bool PayFromPlayerPlace { get; set; }

        public float Duration { get; set; }

        public bool PlaySound { get; set; }

        public long Change { get; set; }

        public Vector3 ChangeSource { get; set; }

        public List<ChipType> CustomChips { get; set; }

        public override string ToString()
        {

            // Reads Owner and TargetCell, so both must be set before calling. BetAmount, PlaySound
            // and CustomChips are left out of the output.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine("Owner logicSeat:" + Owner.LogicSeat);
            sb.AppendLine("BetChip Type:"+ BetChip);
            sb.AppendLine("TargetCell:"+ TargetCell.Type);
            sb.AppendLine("Change:"+ Change);
            sb.AppendLine("PayFromPlayerPlace:"+ PayFromPlayerPlace);
            sb.AppendLine("TopOfStack:"+ TopOfStack);
            sb.AppendLine("Delay:"+ Delay);
            sb.AppendLine("Duration:"+ Duration);
            sb.AppendLine("Source:"+ Source);
            sb.AppendLine("ChangeSource:"+ ChangeSource);
            return sb.ToString();
        }
    }
}
