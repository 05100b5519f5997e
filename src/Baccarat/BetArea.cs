/*
 * Destroys any object whose collider enters or exits this object's trigger, so whatever crosses
 * the bet area is removed from the scene.
 */
using UnityEngine;
using EventHandleModel;
using Sys_Event = EventHandleModel.IEvent;
using DG.Tweening;

namespace Baccarat
{
    public class BetArea : MonoBehaviour
    { 
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnTriggerEnter(Collider other)
        {
            Object.Destroy(other.gameObject);
        }

        void OnTriggerExit(Collider other)
        {
            Object.Destroy(other.gameObject);
        }

        
    }
}
