/*
 * Holds the scene's card and label sprite arrays for other code to read through the static
 * GetInstance, which Awake sets.
 */
using UnityEngine;

namespace LanbeLia
{
    //对所有场景资源的静态引用。
    public class HNStaticView : MonoBehaviour
    {
        public static HNStaticView GetInstance;
        //大牌素材.
        public Sprite[] BigPais;
        //小牌素材.
        public Sprite[] SmallPais;
        //抢地主
        public Sprite[] qiangSprites;
        //加倍
        public Sprite[] jiaBeiSprites;

        void Awake()
        {
            GetInstance = this;
        }
    }
}
