/*
 * Spawns an effect prefab by id under a parent, at a world position with zero local rotation.
 * GetInstance schedules its destruction 4 seconds later through Invoke.
 */
using DG.Tweening;
using UnityEngine;

namespace BelveNia
{
    public class Effect :  MonoBehaviour {
        public static Effect GetInstance(int id,Transform parent,Vector3 pos)
        {
            GameObject effect = ResourcesLoader.instance.Load("effect" + id, parent,true);
            effect.SetActive(true);
            effect.name = ("effect" + id);
            effect.transform.position = pos;
            effect.transform.localEulerAngles = new Vector3(0, 0, 0);
            Effect script = effect.GetComponent<Effect>();
            script.SetDestory();
            return script;
        }

        private void SetDestory()
        {
            Invoke("DestoryEffect", 4.0f);
        }

        private void DestoryEffect()
        {
            Destroy(this.gameObject);
        }
    }
}
