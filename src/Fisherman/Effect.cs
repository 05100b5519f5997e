/*
 * Spawns an effect<id> prefab at a world position under a parent, activates it, and destroys it
 * four seconds later through Invoke.
 */
using UnityEngine;
using DG.Tweening;
using Tools;

namespace Fisherman
{
    public class Effect : MonoBehaviour
    {
        public static Effect GetInstance(int id, Transform parent, Vector3 pos)
        {
            GameObject obj = ResourcesLoader.instance.Load("effect" + id, parent, true);
            obj.SetActive(true);
            obj.name = "effect" + id;
            obj.transform.position = pos;
            Effect e = obj.GetComponent<Effect>();
            
            e.SetDestory();
            return e;
        }

        private void SetDestory()
        {
            // The lifetime is a fixed four seconds, however long the effect's own animation runs.
            Invoke("DestoryEffect",4f);
        }

        private void DestoryEffect()
        {
            Destroy(gameObject);
        }
    }
}
