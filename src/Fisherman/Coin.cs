/*
 * Spawns a coin_<id> prefab at a world position under a parent and tweens it to the parent's local
 * origin.
 */
using UnityEngine;

namespace Fisherman
{
    public class Coin : MonoBehaviour
    {
        public static Coin GetInstance(int id,Transform parent,Vector3 pos)
        {
            GameObject obj = ResourcesLoader.instance.Load("coin_" + id, parent, true);
            obj.SetActive(true);
            obj.name = "coin_" + id;
            obj.transform.position = pos;

            TweenPosition tw = obj.GetComponent<TweenPosition>();
            tw.Form = obj.transform.localPosition;
            tw.To = Vector3.zero;
            tw.enabled = true;
            Coin c = obj.GetComponent<Coin>();
            // The tween's finish callback destroys the coin, so each coin lives only as long as
            // its flight.
            tw.AddOnFinished(c.Fishish);

            return c;
        }

        private void Fishish()
        {
            Destroy(this.gameObject);
        }
    }
}
