/*
 * Listens for the SendCard event and, two seconds after each one, passes up to six card values to
 * Pai.GetInstance in an interleaved order. Awake publishes the instance through the static field
 * and registers the handler. OnDestroy unregisters the handler.
 */
using EventHandleModel;
using System.Collections;
using System.Collections.Generic;
using Tools;
using UnityEngine;

namespace Baccarat
{
public class PaiPathScene : MonoBehaviour
{
    public static PaiPathScene Intance;
    // 牌库
    private byte[] m_pai = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13,
                             1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13,
                             1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13,
                             1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13,
                             50, 100 };
    void Awake()
    {
        Intance = this;
        AddListener();
    }
    void AddListener()
    {
        HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.SendCard, SendCardFun, false);
    }
    void RemoveListener()
    {
        // Returns early when the event center instance is null, so RemoveEventListener is never
        // called on a null reference.
        if (HNBehaviourSingleton<EventCenter>.Instance == null)
            return;
        HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.SendCard, SendCardFun);
    }
    void OnDestroy()
    {
        RemoveListener();
    }
    void SendCardFun(IEvent e)
    {
        var data = e as SendCard_Event;
        // The coroutine is started by its name string, so renaming SendCards makes this call stop
        // finding it.
        StartCoroutine("SendCards", data.data);
    }

    IEnumerator SendCards(S_C_SendCard data)
    {
        yield return new WaitForSeconds(2);
        // Slots 0-2 and 3-5 form two groups tagged 0 and 1, and the label pairs group with
        // position ("10" is group 1, slot 0). Delays step by 0.5s in the order 0,3,1,4,2,5, so the
        // groups alternate. A zero value skips its slot without shifting the later delays.
        if (data.byUserCard[0] > 0)
        {
            Pai.GetInstance(data.byUserCard[0], "00", 0f, 0);
        }
        if (data.byUserCard[3] > 0)
        {
            Pai.GetInstance(data.byUserCard[3], "10", 0.5f,1);
        }
        if (data.byUserCard[1] > 0)
        {
            Pai.GetInstance(data.byUserCard[1], "01", 1f, 0);
        }
        if (data.byUserCard[4] > 0)
        {
            Pai.GetInstance(data.byUserCard[4], "11", 1.5f, 1);
        }
        if (data.byUserCard[2] > 0)
        {
            Pai.GetInstance(data.byUserCard[2], "02",2f,0);
        }
        if (data.byUserCard[5] > 0)
        {
            Pai.GetInstance(data.byUserCard[5],"12", 2.5f,1);
        }
    }
}
}
