/*
 * Shows an empty-chair graphic for each remote seat. On wake-up it collects child transforms named
 * "0" to "4". It hides the matching chair when a player joins a view seat and shows it again when
 * that player leaves. It can also show or hide the whole chair group.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalnevel
{
    public class GUIChair : MonoBehaviour
    {
        public List<Transform> Chairs = new List<Transform>();

        private void Awake()
        {
            FindChild();
        }

        void FindChild()
        {
            // Children are added in name order, so each list index equals the child's name. A
            // missing child adds null at its index.
            for (int i = 0; i < 5; i++)
            {
                string s = i.ToString();
                Transform chair = this.transform.FindChild(s);
                Chairs.Add(chair);
            }
        }

        /// <summary>
        /// View seat 0 is ignored. Seats 1 to 5 map to Chairs[seat - 1], so seat 3 uses the child
        /// named "2".
        /// </summary>
        public void PlayerJoin(int viewSeat)
        {
            if(viewSeat == 0)
            {
                return;
            }
            var chair = GetPlayerChair(viewSeat);
            chair.gameObject.SetActive(false);
        }

        public void PlayerLeave(int viewSeat)
        {
            if (viewSeat == 0)
            {
                return;
            }
            var chair = GetPlayerChair(viewSeat);
            chair.gameObject.SetActive(true);
        }

        private Transform GetPlayerChair(int viewSeat)
        {
            return Chairs[viewSeat - 1];
        }

        public void Show()
        {
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }
    }
}
