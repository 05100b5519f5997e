/*
 * Shows one of four child animal models at a time and plays an animation on whichever one is
 * shown. Awake caches the four children and publishes the static Instance, and Start hides them
 * all. AppearOne then hides every model, activates the one for the given Animal and records it in
 * Currunt, which PlayAwrardAni later animates.
 */
using UnityEngine;
namespace ForestPartyGame
{
    public class BigThreeAnimalManager : MonoBehaviour
    {
        public static BigThreeAnimalManager Instance;

        Transform lion;
        Transform panda;
        Transform monkey;
        Transform Rabbit;

        public Transform Currunt;


        /// <summary>
        /// Children are looked up here, before Start calls HideAll, so HideAll never sees unset
        /// fields.
        /// </summary>
        void Awake()
        {
            Instance = this;
            FindChild();
        }

        void Start()
        {
            HideAll();
        }


        /// <summary>
        /// FindChild searches only direct children and matches names exactly, including case, so
        /// the children must be named as written. A missing child leaves its field null, and
        /// HideAll then throws.
        /// </summary>
        void FindChild()
        {
            lion = transform.FindChild("lion");
            panda = transform.FindChild("Panda");
            monkey = transform.FindChild("monkey");
            Rabbit = transform.FindChild("Rabbit");
        }

        public void HideAll()
        {
            lion.gameObject.SetActive(false);
            panda.gameObject.SetActive(false);
            monkey.gameObject.SetActive(false);
            Rabbit.gameObject.SetActive(false);
        }

        /// <summary>
        /// 展示动物
        /// </summary>
        public void AppearOne(Animal animaltype)
        {
            // Each gold variant reuses the model of its plain animal. Animal.none and unmatched
            // values leave every model hidden and keep the previous Currunt.
            HideAll();
            switch (animaltype)
            {
                case Animal.none:
                    break;
                case Animal.lion:
                case Animal.GoldenLion:
                    lion.gameObject.SetActive(true);
                    Currunt = lion;
                    break;
                case Animal.monkey:
                case Animal.GoldMonkey:
                    monkey.gameObject.SetActive(true);
                    Currunt = monkey;
                    break;
                case Animal.panda:
                case Animal.GoldPanda:
                    panda.gameObject.SetActive(true);
                    Currunt = panda;
                    break;
                case Animal.rabbit:
                case Animal.GoldRabbit:
                    Rabbit.gameObject.SetActive(true);
                    Currunt = Rabbit;
                    break;

                default:
                    Debug.LogError("no find animal:" + animaltype.ToString());
                    break;
            }
        }

        public void PlayAwrardAni()
        {
            // Animates whatever Currunt last held, so that object must carry an Animation
            // component.
            Currunt.GetComponent<Animation>().Play("3");
        }
    }
}
