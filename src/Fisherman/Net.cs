/*
 * Spawns a net effect at a hit point under the bullet list, plays the animator state named net
 * plus the type (type 2 plays net2) and destroys it half a second later.
 */
using UnityEngine;
using System.Collections;

namespace Fisherman
{
    public class Net : MonoBehaviour
    {
        public Animator amimator;
        public static Net GetInstance(Fish fish, Vector3 hitPoint, int type)
        {
            GameObject go = ResourcesLoader.instance.Load("net", FishGameScene.instance.bulletList, true);
            go.SetActive(true);
            go.name = "net";
            go.transform.position = hitPoint;
            // Local z is set to 0 so the net lies on the bullet list's plane whatever the hit
            // point's depth.
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0f);
            Net net = go.GetComponent<Net>();
            net.amimator.Play("net"+ type);
            net.StartCoroutine(net.EndLife());
            return net;
        }

        IEnumerator EndLife()
        {
            yield return new WaitForSeconds(0.5f);
            Destroy(gameObject);
        }
    }

}
