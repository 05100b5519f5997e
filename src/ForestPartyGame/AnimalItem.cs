/*
 * Drives one wheel animal. It remembers its local start position on Awake and swaps between the
 * win and idle animations. It moves to the fixed centre point either by tween or instantly, and in
 * both cases registers itself as the result screen's centre animal.
 */
using UnityEngine;
using DG.Tweening;

namespace ForestPartyGame
{
    /// <summary>
    /// 转盘上的一个动物：中奖时播放胜利动画，走到舞台中心，结算后回到原位
    /// </summary>
    public class AnimalItem : MonoBehaviour
    {
        public byte animalType;
        private bool isWinner;
        private Vector3 home;

        void Awake()
        {
            home = transform.localPosition;
        }

        public Animal GetAnimalType()
        {
            return (Animal)animalType;
        }

        public bool IsWinner
        {
            get { return isWinner; }
            set
            {
                isWinner = value;
                GetComponent<Animation>().Play(value ? "win" : "idle");
            }
        }

        public void MoveToCenterMyItween(float time)
        {
            transform.DOMove(CenterPosition(), time);
            // Registered at once, before the tween reaches the centre.
            State_ShowResultUI.GetInstance().CenterAnimal = this;
        }

        public void MoveToCenterImmediately()
        {
            transform.position = CenterPosition();
            State_ShowResultUI.GetInstance().CenterAnimal = this;
        }

        public void MoveBack()
        {
            // Killing tweens first stops an unfinished centre move from overwriting the restored
            // position.
            transform.DOKill();
            transform.localPosition = home;
        }

        Vector3 CenterPosition()
        {
            return new Vector3(Datacinfig.Center[0], Datacinfig.Center[1], Datacinfig.Center[2]);
        }
    }
}
