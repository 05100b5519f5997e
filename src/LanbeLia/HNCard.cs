/*
 * Holds one card's ID together with a selection flag, which starts as false.
 */
using UnityEngine;

namespace LanbeLia
{
	public class HNCard
    {
        public int cardID;
        public bool isSelect = false;

        public HNCard()
        {
        }
	}
}
