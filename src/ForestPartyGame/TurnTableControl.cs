/*
 * Turns the pointer over the 24 wheel positions with a DOTween rotation and shows or hides the
 * stage. IsRotating is true from rotate until the tween completes or StopRotate kills it, and
 * SystemControl reads it to learn when turning is over.
 */
using UnityEngine;
using DG.Tweening;

namespace ForestPartyGame
{
    /// <summary>
    /// 中间的指针和舞台：指针指向24个位置之一，每个位置15度
    /// </summary>
    public class TurnTableControl : MonoBehaviour
    {
        public static TurnTableControl Instance;
        public bool IsRotating;

        private Transform Pointer;
        private GameObject Stage;

        void Awake()
        {
            Instance = this;
            Pointer = transform.FindChild("Pointer");
            Stage = transform.FindChild("Stage").gameObject;
        }

        /// <summary>
        /// 转两圈以上后停在位置
        /// </summary>
        public void rotate(int position, float time)
        {
            IsRotating = true;
            float y = Pointer.localEulerAngles.y;
            // Two full turns are added to the forward distance to the target. Example: with the
            // pointer at 30° and position 5 (75°), (75 - 30 + 360) % 360 = 45, so it turns 765°
            // and ends at 795°, which is 75°.
            float to = 720f + (position * 15f - y + 360f) % 360f;
            Pointer.DOLocalRotate(new Vector3(0, y + to, 0), time, RotateMode.FastBeyond360).SetEase(Ease.OutQuart).OnComplete(() => IsRotating = false);
        }

        public void RotateImmediately(int position)
        {
            // Any running tween is killed first, or it would keep moving the pointer after the
            // jump.
            StopRotate();
            SetPointPosition(position);
        }

        public void SetPointPosition(int position)
        {
            Pointer.localEulerAngles = new Vector3(0, position * 15f, 0);
        }

        public void StopRotate()
        {
            Pointer.DOKill();
            IsRotating = false;
        }

        /// <summary>
        /// 收起舞台
        /// </summary>
        public void ReSetState()
        {
            Stage.SetActive(false);
        }

        /// <summary>
        /// 升起舞台，中奖动物走上去
        /// </summary>
        public void DisplayStage()
        {
            Stage.SetActive(true);
        }
    }
}
