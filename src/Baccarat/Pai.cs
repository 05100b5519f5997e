using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Baccarat
{
    /// <summary>
    /// One dealt card. The card byte is suit * 16 + value (value 1-13, A = 1); slot "HC" names the
    /// child of PaiPathScene for hand H (0 闲, 1 庄) and card C.
    /// </summary>
    public class Pai : MonoBehaviour
    {
        static List<Pai> pais = new List<Pai>();

        public byte card;
        public int hand;
        /// <summary>
        /// Turned face up once it reached its slot.
        /// </summary>
        public bool isOpen;

        public static Pai GetInstance(byte card, string slot, float delay, int hand)
        {
            GameObject go = ResourcesLoader.instance.Load("Pai", PaiPathScene.Intance.transform.FindChild(slot));
            Pai pai = go.GetComponent<Pai>();
            pai.card = card;
            pai.hand = hand;
            pais.Add(pai);
            // Flies from the shoe to its slot after the delay, then turns over.
            go.transform.position = PaiPathScene.Intance.transform.FindChild("Shoe").position;
            go.transform.DOLocalMove(Vector3.zero, 0.3f).SetDelay(delay).OnComplete(pai.Open);
            return pai;
        }

        void Open()
        {
            isOpen = true;
            transform.DOLocalRotate(new Vector3(0, 0, 180), 0.2f);
        }

        /// <summary>
        /// 清除桌上的牌
        /// </summary>
        public static void ClearAll()
        {
            foreach (Pai pai in pais)
            {
                if (pai != null)
                {
                    Destroy(pai.gameObject);
                }
            }
            pais.Clear();
        }
    }
}
