/*
 * Moves a marker object by tween between its starting position and a point just above the winning
 * cell, and plays a sound when each move ends. The start position is captured in Start, and
 * ResetToDefault snaps back to it without a tween. Both tween methods share one stored callback,
 * which fires once on completion and is then cleared.
 */
using UnityEngine;
using DG.Tweening;

namespace Zalnevel
{
    public class Weight : MonoBehaviour
    {
        //配重球动作时间
        public const float Movetime = 0.5f;

        /// <summary>
        /// World position captured in Start; every return move and every reset goes to this point.
        /// </summary>
        Vector3 m_Default;
        //弹起的高度
        float Height=0.1f;

        /// <summary>
        /// Set only when a non-null callback is passed, so passing null keeps one stored by an
        /// earlier call.
        /// </summary>
        Tools.CallBack onFinished;

        public Vector3 GetDefaultPos()
        {
            return m_Default;
        }

        // Use this for initialization
        void Start()
        {
            m_Default = transform.position;
			Renderer BallShadowRender = transform.FindChild("WeightShadow").GetComponent<Renderer>();
            
			// Queue 3001 draws the shadow after materials at Unity's default transparent queue of
			// 3000.
			BallShadowRender.material.renderQueue = 3001;
        }

        /// <summary>
        /// 移动到结果Cell
        /// </summary>
        public void MoveToResultCell(float MoveTime, Tools.CallBack onFinished = null, float Delay = 0)
        {
            if (onFinished != null)
            {
                this.onFinished = onFinished;
            }
            // The target is the cell for the current Roulette result, and the tween lands Height
            // above it.
            var targetCell = Roulette.Instance.FindCellWithType(Roulette.Instance.Result);
            Vector3 TargetPos = targetCell.transform.position;
            TargetPos.y += Height;
            // The tween length is the Movetime constant.
            var showTween = transform.DOMove(TargetPos, Weight.Movetime).SetEase(Ease.InCubic);

            if (Delay > 0)
            {
                showTween.SetDelay(Delay);
            }
            //完成后回调
            showTween.OnComplete(MoveToResultCellCallBack);
        }

        public void MoveBackDefault(Tools.CallBack onFinished = null, float Delay = 0)
        {
            if (onFinished != null)
            {
                this.onFinished = onFinished;
            }
            var showTween = transform.DOMove(m_Default, Weight.Movetime).SetEase(Ease.InCubic);

            if (Delay > 0)
            {
                showTween.SetDelay(Delay);
            }
            //完成后回调
            showTween.OnComplete(MoveToResultCellCallBack);
        }

        /// <summary>
        /// Runs after either move: it plays the weight sound, runs the stored callback and then
        /// clears it so it fires only once.
        /// </summary>
        private void MoveToResultCellCallBack()
        {
            RouletteSoundStore.Instance.PlayWeightSound();

            if (onFinished != null)
            {
                onFinished();
            }
            onFinished = null;
        }

        //重置到默认位置!
        public void ResetToDefault()
        {
            transform.position = m_Default;
        }

    }
}
