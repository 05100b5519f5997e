/*
 * Keeps 24 animal items on a ring that turns in 15-degree steps. It tracks the stop number the
 * ring was last sent to and maps a ring position back to the animal standing there. LayoutAgain
 * resets each item from the round's base order and snaps the ring to 0. rotate and
 * RotateImmediately set stopNum, which GetSpecifyAnimal relies on.
 */
using UnityEngine;
using DG.Tweening;

namespace ForestPartyGame
{
    /// <summary>
    /// 动物转盘：24个动物，每个位置15度。转盘转到停止编号 n 时，第 i 个动物在位置 (i + n) % 24。
    /// </summary>
    public class AnimalItemControl : MonoBehaviour
    {
        public static AnimalItemControl Instance;
        public bool IsRotating;

        private AnimalItem[] items = new AnimalItem[24];
        private Transform Ring;
        private int stopNum;

        void Awake()
        {
            Instance = this;
            Ring = transform.FindChild("AnimalRing");
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = Ring.FindChild("Animal" + i).GetComponent<AnimalItem>();
            }
        }

        /// <summary>
        /// 按本局开始的排列摆放动物，转盘回到0
        /// </summary>
        public void LayoutAgain()
        {
            byte[] order = ReceiveData.Instance.BaseAnimalOrder;
            for (int i = 0; i < items.Length; i++)
            {
                items[i].animalType = order[i];
                items[i].MoveBack();
            }
            System.Array.Copy(order, ReceiveData.Instance.CurruntAnimalOrder, order.Length);
            RotateImmediately(0);
        }

        /// <summary>
        /// 转两圈以上后停在停止编号
        /// </summary>
        public void rotate(int stopPosition, float time)
        {
            IsRotating = true;
            stopNum = stopPosition;
            float y = Ring.localEulerAngles.y;
            // Spins two full turns plus the forward gap to the target; e.g. y 30 and stop 5 give
            // 720 + 45, ending at 795 degrees, which equals 75.
            float to = 720f + (stopPosition * 15f - y + 360f) % 360f;
            Ring.DOLocalRotate(new Vector3(0, y + to, 0), time, RotateMode.FastBeyond360).SetEase(Ease.OutQuart).OnComplete(() => IsRotating = false);
        }

        public void RotateImmediately(int stopPosition)
        {
            StopRotate();
            stopNum = stopPosition;
            Ring.localEulerAngles = new Vector3(0, stopPosition * 15f, 0);
        }

        public void StopRotate()
        {
            // DOKill skips OnComplete, so IsRotating is cleared here.
            Ring.DOKill();
            IsRotating = false;
        }

        public AnimalItem GetSpecifyAnimal(int position)
        {
            // Inverse of (i + n) % 24: with stopNum 5, position 2 gives item 21; position must be
            // 0 to 23.
            return items[(position - stopNum + 24) % 24];
        }

        public void AnimalMoveToCenterImmediately(int position)
        {
            GetSpecifyAnimal(position).MoveToCenterImmediately();
        }
    }
}
