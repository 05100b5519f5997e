/*
 * Moves the table camera between three views by playing two bezier camera paths forward or in
 * reverse. It also switches table UI and chip display when a change starts and ends. SwitchToView
 * updates CurrentMode at once, stops any running path and records ViewModeFrom and ViewModeTo. The
 * paths' start and finish events then run OnStartChangeView and OnFinishChangeView, which read
 * those two fields. Awake adds a physics raycaster limited to the cell layer, so this camera's
 * pointer events reach cells.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Core.Enums;

namespace Zalnevel
{
    public class GUICameraRoulette : MonoBehaviour
    {
        /// <summary>
        /// Overwritten by each Awake, so it refers to the instance awakened last.
        /// </summary>
        public static GUICameraRoulette Instance = null;

        /// <summary>
        /// These paths are siblings found under the parent. Each runs forward to leave perspective
        /// and in reverse to come back to it.
        /// </summary>
        CameraPathBezierAnimator PerspectiveToSpin;
        CameraPathBezierAnimator PerspectiveToOrthogonal;

        Camera _camera;

        public ViewMode CurrentMode;

        public ViewMode ViewModeFrom { get; private set; }

        public ViewMode ViewModeTo { get; private set; }
        
        void Awake()
        {
            Instance = this;
            _camera = gameObject.GetComponent<Camera>();
            
            PerspectiveToSpin = transform.parent.FindChild("PerspectiveToSpin").GetComponent<CameraPathBezierAnimator>();
            PerspectiveToSpin.playOnStart = false;
            PerspectiveToSpin.AnimationStarted += OnStartChangeView;
            PerspectiveToSpin.AnimationFinished += OnFinishChangeView;
            
            PerspectiveToOrthogonal = transform.parent.FindChild("PerspectiveToOrthogonal").GetComponent<CameraPathBezierAnimator>();
            PerspectiveToOrthogonal.playOnStart = false;
            PerspectiveToOrthogonal.AnimationStarted += OnStartChangeView;
            PerspectiveToOrthogonal.AnimationFinished += OnFinishChangeView;
            
            // Only colliders on Roulette's cell layer get pointer events from this camera, so
            // Roulette.Instance must already exist when this Awake runs.
            PhysicsRaycaster raycaster = gameObject.AddComponent<PhysicsRaycaster>();
            raycaster.eventMask = 1 << Roulette.Instance.LayerCell;
                   
            // Starting pose for the perspective view, matching the CurrentMode set below.
            transform.localPosition = new Vector3(-10f, 14f, -4.6f);
            transform.localEulerAngles = new Vector3(60f, 0f, 0f);
            Camera.fieldOfView = 60f;
            CurrentMode = ViewMode.Perspective;
        }

        public bool AnimationOver
        {
            get { return !IsPlaying; }
        }

        public bool IsPlaying
        {
            get
            {
                if (PerspectiveToOrthogonal.isPlaying) return true;
                if (PerspectiveToSpin.isPlaying) return true;

                return false;
            }
        }

        /// <summary>
        /// Does nothing when the requested mode is already current. CurrentMode switches before any
        /// animation starts, so callers see the target mode while IsPlaying is still true.
        /// </summary>
        public void SwitchToView(ViewMode _Mode)
        {
            if (CurrentMode != _Mode)
            {

                if (PerspectiveToOrthogonal.isPlaying)
                {
                    PerspectiveToOrthogonal.Stop();
                }

                if (PerspectiveToSpin.isPlaying)
                {
                    PerspectiveToSpin.Stop();
                }

                ViewModeFrom = CurrentMode;
                ViewModeTo = _Mode;

                CurrentMode = _Mode;


                switch (_Mode)
                {
                    case ViewMode.Spin:
                        {
                            // Entering spin plays the spin path forward from its start, whatever
                            // the previous mode was.
                            PerspectiveToSpin.Seek(0);
                            PerspectiveToSpin.mode = CameraPathBezierAnimator.modes.once;
                            PerspectiveToSpin.Play();
                            break;
                        }

                    case ViewMode.Perspective:
                        {
                            // Returning to perspective plays in reverse, from its end, whichever
                            // path was used to leave it.
                            if (ViewModeFrom == ViewMode.Spin)
                            {
                                PerspectiveToSpin.Seek(1);
                                PerspectiveToSpin.mode = CameraPathBezierAnimator.modes.reverse;
                                PerspectiveToSpin.Play();

                            }
                            else if (ViewModeFrom == ViewMode.Orthogonal)
                            {
                                PerspectiveToOrthogonal.Seek(1);
                                PerspectiveToOrthogonal.mode = CameraPathBezierAnimator.modes.reverse;
                                PerspectiveToOrthogonal.Play();
                            }
                            break;
                        }

                    case ViewMode.Orthogonal:
                        {
                            // Only a move from perspective starts a path. Coming from spin,
                            // CurrentMode changes but no path is started here.
                            if (ViewModeFrom == ViewMode.Perspective)
                            {
                                PerspectiveToOrthogonal.Seek(0);
                                PerspectiveToOrthogonal.mode = CameraPathBezierAnimator.modes.once;
                                PerspectiveToOrthogonal.Play();
                            }
                            break;
                        }

                }
            }
        }

        public void GoToSpin()
        {
            
        }

        /// <summary>
        /// 切换视角 开始切换
        /// </summary>
        protected virtual void OnStartChangeView()
        {

            // Leaving perspective hides the player info panel and the chair UI; leaving the other
            // views changes nothing at start.
            switch (ViewModeFrom)
            {
                case ViewMode.Perspective:
                    {
                        GUIPlayerInfo GUIPlayerInfo = UIManager.Instance.GUIPlayerInfo;
                        GUIPlayerInfo.Hide();
                        Roulette.Instance.GUIChair.Hide();
                        break;
                    }
                case ViewMode.Orthogonal:
                    {
                        break;
                    }
                case ViewMode.Spin:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// 切换视角结束
        /// </summary>
        protected virtual void OnFinishChangeView()
        {
            // Opponents' chips are shown in perspective and spin and hidden in orthogonal, and the
            // active cells' chips are then reordered. Arriving at perspective also brings back the
            // UI hidden at start.
            switch (ViewModeTo)
            {
                case ViewMode.Perspective:
                    {
                        GUIPlayerInfo GUIPlayerInfo = UIManager.Instance.GUIPlayerInfo;
                        GUIPlayerInfo.Show();
                        Roulette.Instance.GUIChair.Show();

                        Roulette.Instance.ShowOpponentsChips = true;
                        ChipAnimator.Instance.ReorderActiveCellChips(true);
                        break;
                    }
                case ViewMode.Orthogonal:
                    {
                        Roulette.Instance.ShowOpponentsChips = false;
                        ChipAnimator.Instance.ReorderActiveCellChips(true);
                        break;
                    }
                case ViewMode.Spin:
                    {
                        Roulette.Instance.ShowOpponentsChips = true;

                        ChipAnimator.Instance.ReorderActiveCellChips(true);
                        break;
                    }
            }
        }

        public Camera Camera
        {
            get { return _camera; }
        }
    }
}
