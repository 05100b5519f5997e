using UnityEngine;
using UnityEngine.EventSystems;

namespace ClientPlat
{
    public class AwardClick : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Opens the hall's awards window (share, first-register, bind-phone and online awards).
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            HallUI.HallPrpWindowManager.Instance.ShowAllAwardWindow();
        }
    }
}
