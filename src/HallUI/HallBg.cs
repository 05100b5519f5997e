/*
 * Finds the hall background's two RawImage children, "Hall" and "Room", at Awake; its public
 * PlayHall and PlayRoom methods do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    /// <summary>
    /// 大厅背景
    /// </summary>
    public class HallBg : MonoBehaviour
    {
        RawImage imgHall;
        RawImage imgRoom;

        bool IsPlayingHall = false;
        bool IsPlayingRoom = false;
        void Awake()
        {
            FindChild();

        }

        void FindChild()
        {
            // Both children must exist, or these lookups throw.
            imgHall = transform.FindChild("Hall").GetComponent<RawImage>();
            imgRoom = transform.FindChild("Room").GetComponent<RawImage>();
        }


        public void PlayHall()
        {
        }

        public void PlayRoom()
        {
        }
    }
}
