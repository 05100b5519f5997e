/*
 * Packed bomb-catch request: a short chair id, the bomb's id, a count, then a fixed span of 300
 * ints for fish ids.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CMD_C_CatchSweepFish
    {
        public short chair_id;//椅子ID
        public int fish_id;//炸弹ID
        public int catch_fish_count;//吸附的鱼ID量
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 300)]
        public int[] catch_fish_id;//吸附的鱼ID量

        public void Init()
        {
            // Init gives catch_fish_id the 300 slots its SizeConst declares; a default-constructed
            // struct leaves the array null.
            catch_fish_id = new int[300];
        }
    }
}
