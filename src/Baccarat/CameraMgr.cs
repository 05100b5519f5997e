/*
 * Moves the camera along prepared Bezier paths when the table enters a new game phase. Awake
 * publishes the instance and subscribes four phase handlers to the EventCenter. Each handler picks
 * a look target from tfpaths and passes a path index to CameraMoveByPath, which stops the running
 * path animator before playing the chosen one. OnDestroy removes the same subscriptions.
 */
using UnityEngine;


using System.Collections;
using EventHandleModel;
using DG.Tweening;
using UnityEngine.Rendering;

namespace Baccarat
{
    public class CameraMgr : MonoBehaviour
    {
        public static CameraMgr Instance;
        public Transform Bet_Tranform;
        public Transform KaiJiang_Tranform;
        Quaternion quaternion;
        Vector3 relativePos;
        Hashtable args;
        bool isCanMove;
        /// <summary>
        /// Look targets: handlers use entry 1 for waiting, dealing and showing wins, and entry 0
        /// for betting, so at least two must be assigned.
        /// </summary>
        public Transform[] tfpaths;

        Transform LookAtTransform;

        DG.Tweening.Tweener twr;

        bool isabd=false;
        private void Awake()
        {
            Instance = this;
            AddListener();
        }

        void AddListener()
        {
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStationBase, GameStationWaitNextFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStationBet, GameStationBetFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStationSendCard, GameStationSendCardFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStationShowWin, GameStationShowWinFun);
        }

        void RemoveListener()
        {
            // Unsubscribing is skipped when the event center no longer exists.
            if (Tools.HNBehaviourSingleton<EventCenter>.Instance == null)
            {
                return;
            }
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationBase, GameStationWaitNextFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationBet, GameStationBetFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationSendCard, GameStationSendCardFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationShowWin, GameStationShowWinFun);
        }
        private void OnDestroy()
        {
            RemoveListener();
        }


        /// <summary>
        /// The waiting phase plays path 3, betting plays path 0, and both dealing and win display
        /// play path 1.
        /// </summary>
        void GameStationWaitNextFun(IEvent e)
        {
            GameStationBase_Event _event = (e as GameStationBase_Event);
            LookAtTransform = tfpaths[1];

                     CameraMoveByPath(3);
        }

        void GameStationBetFun(IEvent e)
        {
            GameStationBet_Event _event = (e as GameStationBet_Event);
            LookAtTransform = tfpaths[0];
            CameraMoveByPath(0);
        }

        void GameStationSendCardFun(IEvent e)
        {
            GameStationSendCard_Event _event = (e as GameStationSendCard_Event);

            LookAtTransform = tfpaths[1];

            CameraMoveByPath(1);
        }
        void GameStationShowWinFun(IEvent e)
        {
            GameStationShowWin_Event _event = (e as GameStationShowWin_Event);

            LookAtTransform = tfpaths[1];

            CameraMoveByPath(1);
        }

        #region 移动摄像机

        [SerializeField]
        CameraPathBezierAnimator[] pathAnimator;

        /// <summary>
        /// The animator currently playing, kept so the next call can stop it.
        /// </summary>
        CameraPathBezierAnimator playAni;

        /// <summary>
        /// pathID indexes pathAnimator directly. With the indices 0, 1 and 3 used here, the array
        /// needs at least four entries. A null slot stops the old path without starting a new one.
        /// </summary>
        public void CameraMoveByPath(int pathID)
        {
            if (playAni != null)
            {
                playAni.Stop();
            }

            playAni=pathAnimator[pathID];
            if (playAni != null)
            {
                playAni.Play();
            }
        }



        #endregion

        void Update()
        {
        }

        /// <summary>
        /// 设置视野方向
        /// </summary>

        #region 摄像机看的方向
        public void SetlookPoint(int index)
        {
            LookAtTransform = tfpaths[0];
        }
        #endregion

        /// <summary>
        /// 开启/关闭景深
        /// </summary>

        #region 开启/关闭景深
        public void OnDepthOfField(bool isEnable)
        {
          
        }

        #endregion


    }
}
