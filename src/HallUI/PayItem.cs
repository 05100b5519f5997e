/*
 * Pay-method button that hides itself in Awake if PayConfig reports its type unavailable, and
 * forwards each click to PayControl.SelectPay with that type.
 */
using UnityEngine;

namespace HallUI
{
    public class PayItem : MonoBehaviour
    {
        public PayType type;
            
	    // Use this for initialization
	    void Awake () {
            if(!Tools.HNSingleton<PayConfig>.Instance.IsAvaible(type))
            {
                gameObject.SetActive(false);
            }
            EventTriggerListener listenner = EventTriggerListener.Get(this.gameObject);
            listenner.onClick = OnClick;
	    }
	
	    void OnClick (GameObject go) {
            PayControl.Instance.SelectPay(type);
	    }
    }
}
