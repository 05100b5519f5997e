using UnityEngine;
using UnityEngine.EventSystems;

namespace ClientPlat
{
    public class AwardClick : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Accepts pointer clicks and does nothing with them.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            
        }
    }
}
