/*
 * Exposes two public methods with empty bodies, so calling them has no effect.
 */
using UnityEngine;

namespace Fisherman
{
    public class Connonbg : MonoBehaviour
    {
        public void ShootButtel()
        {

        }

        public void ShootOver()
        {

        }
    }
}
