/*
 * Places and animates the main camera with DOTween. The camera's parent transform serves as a rig
 * that turns about the vertical axis. GetRotateAngle turns a board slot into a signed yaw.
 * RotateToLookAtAnimal tweens the rig to that yaw, and RotateToLookAtAnimalImmediately sets it at
 * once. init stops tweens on the camera and restores its start pose with the rig at zero. MoveDown
 * and ZoomOut tween the camera's local pose to six-value poses read from Datacinfig. Parent is
 * cached in Start, so the rig methods need Start to have run first.
 */
using UnityEngine;
using DG.Tweening;

namespace ForestPartyGame
{
    public class MainCaremaControl : MonoBehaviour
    {
        public static MainCaremaControl Instance;
        Transform Parent;

        public Vector3 StartPosition;
        public Vector3 StartEulerAngles;

        /// <summary>
        /// Instance is set in Awake so the game states can reach the camera before any Start runs.
        /// </summary>
        void Awake()
        {
            Instance = this;
        }
        void Start()
        {
            // Parent has to be cached before init, which writes to its eulerAngles.
            Parent = transform.parent;
            init();
        }
        /// <summary>
        /// Only the camera's own rotation is tweened toward the animal at that slot; the rig stays
        /// where it is.
        /// </summary>
        public void LookToAnimal(int position, float time)
        {
            AnimalItem i = AnimalItemControl.Instance.GetSpecifyAnimal(position);

            transform.DOLookAt(i.transform.position, time, AxisConstraint.None);

        }

        public void RotateToLookAtAnimal(int position, float time)
        {
            int anglte = GetRotateAngle(position);
            if (anglte == 0 && Parent.localEulerAngles.y == 0)
            {               
                return;
            }
            // The rig turns by the negative angle with OutQuart easing, after a 0.1 s delay. A
            // zero angle turns the rig back to zero unless it is already there.
            Parent.DOLocalRotate(new Vector3(0, -anglte, 0), time).SetEase(Ease.OutQuart).SetDelay(0.1f);
        }
        /// <summary>
        /// Unlike the tweened version, a zero angle returns here without resetting, so any yaw
        /// already on the rig stays. This method writes world eulerAngles, while the tween uses
        /// local rotation.
        /// </summary>
        public void RotateToLookAtAnimalImmediately(int Position)
        {
            int anglte = GetRotateAngle(Position);
            if (anglte == 0)
            {
                return;
            }
            Parent.transform.eulerAngles = new Vector3(0, -anglte, 0);
        }
        /// <summary>
        /// 24 board positions at 15° each, taking the shorter way round. Opposite position 4 gives
        /// 60, 14 gives step 10 then -150, and 20 gives step 4 then -60. Opposite position 0 gives 0.
        /// </summary>
        public int GetRotateAngle(int position)
        {
            int OppositiPosition = Toolkit.Instance.GetOppositePosition(position);
            if (OppositiPosition == 0)
            {
                return 0;
            }
            int step = OppositiPosition;

            if (step > 10)
            {
                step = 24 - OppositiPosition;
            }
            int angel = step * 15;

            // The sign comes from the opposite slot, not from step. Slots 1 to 10 give +15 to
            // +150, and slot 12 gives step 12, which becomes -180.
            if (OppositiPosition > 10)
            {
                angel *= (-1);
            }
            return angel;
        }

        /// <summary>
        /// Snaps to face the target in one frame, with no tween.
        /// </summary>
        public void LookAtPositon(Transform t)
        {
            this.transform.LookAt(t);
        }


        public void init()
        {
            // DOKill only stops tweens that target the camera transform. A rig tween on Parent has
            // a separate target and keeps running.
            transform.DOKill();
            Parent.eulerAngles = Vector3.zero;
            transform.localPosition = StartPosition;
            transform.localEulerAngles = StartEulerAngles;
        }
        public void LookAtCenter()
        {
            // Elements 0 to 2 of Datacinfig.Center are read as x, y and z.
            transform.LookAt(new Vector3(Datacinfig.Center[0], Datacinfig.Center[1], Datacinfig.Center[2]));
        }
        /// <summary>
        /// Elements 0 to 2 of Datacinfig.MoveDown hold the position and 3 to 5 the Euler angles.
        /// The sequence waits delay seconds, optionally turns toward lookAt over 0.5 s, then moves
        /// and rotates together over time. From State_AnimalMove with DuraTime 2, it starts at 1 s,
        /// looks until 1.5 s and ends at 5.5 s.
        /// </summary>
        public void MoveDown(float time, float delay = 0, AnimalItem lookAt = null)
        {
            Vector3 Position = new Vector3(Datacinfig.MoveDown[0], Datacinfig.MoveDown[1], Datacinfig.MoveDown[2]);
            Vector3 Angles = new Vector3(Datacinfig.MoveDown[3], Datacinfig.MoveDown[4], Datacinfig.MoveDown[5]);
            Tween t = transform.DOLocalMove(Position, time);
            Tween r = transform.DOLocalRotate(Angles, time);
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(delay);
            if (lookAt != null)
            {
                Tween tween = transform.DOLookAt(lookAt.transform.position, 0.5f, AxisConstraint.None);
                sequence.Append(tween);
            }
            sequence.Append(t);
            sequence.Join(r);
        }
        /// <summary>
        /// Uses the same six-value layout from Datacinfig.ZoomOut. Both tweens move the camera's
        /// own transform, not Parent, running together over time seconds.
        /// </summary>
        public void ZoomOut(float time)
        {
            Vector3 ParentPosition = new Vector3(Datacinfig.ZoomOut[0], Datacinfig.ZoomOut[1], Datacinfig.ZoomOut[2]);
            Vector3 ParentAngles = new Vector3(Datacinfig.ZoomOut[3], Datacinfig.ZoomOut[4], Datacinfig.ZoomOut[5]);

            Tween parentT = transform.DOLocalMove(ParentPosition, time);
            Tween parentR = transform.DOLocalRotate(ParentAngles, time);

            Sequence sequence = DOTween.Sequence();
            sequence.Append(parentT);
            sequence.Join(parentR);
        }
    }
}
