/*
 * Marks which of the three seats holds m_byNtPeople: the LandLord marker appears at that seat's
 * screen position and the NoLandLord marker at the other two. The view is shown and refreshed on
 * its own name event and on R_GameStateFour, and hidden on game begin and when the result panel
 * hides. ShowIsLandLord clears all six markers before choosing, so it can be called repeatedly as
 * the seat changes. Awake resolves the six marker transforms by fixed child paths, and the other
 * methods rely on them being present.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools;

namespace LanbeLia
{
    public class HNIsLandLordView : HNView
    {
        /// <summary>
        /// One pair per screen position; at most one object of each pair is active after
        /// ShowIsLandLord.
        /// </summary>
        private Transform tfleftLandLord;
        private Transform tfleftNoLandLord;

        private Transform tfrightLandLord;
        private Transform tfrightNoLandLord;

        private Transform tfselfLandLord;
        private Transform tfselfNoLandLord;

        public override string Name
        {
            get { return "V_IsLandLordView"; }
        }

        /// <summary>
        /// 注册关注的事件
        /// </summary>
        public override void RegisterEvents()
        {
            // Registering the view's own name lets V_IsLandLordView show it, just as the R_ events
            // do.
            AttationEvents.Add("V_IsLandLordView");
            AttationEvents.Add("R_GameBegin_IsLandLordView");
            AttationEvents.Add("R_ResultPlaneHide_IsLandLordView");
            AttationEvents.Add("R_GameStateFour_IsLandLordView");
        }

        public override void Execute(string eventName, object data)
        {
            switch (eventName)
            {
                case "V_IsLandLordView":
                    Show();
                    ShowIsLandLord();
                    break;
                // Hidden at game begin and on the result-panel event; the markers come back only
                // through the two show events.
                case "R_GameBegin_IsLandLordView":
                    Hide();
                    break;
                case "R_ResultPlaneHide_IsLandLordView":
                    Hide();
                    break;
                case "R_GameStateFour_IsLandLordView":
                    Show();
                    ShowIsLandLord();
                    break;
                default:
                    break;
            }
        }

        //寻找相应的Components
        private void Awake()
        {
            tfleftLandLord = transform.Find("LeftIsLandLord/leftLandLord");
            if (tfleftLandLord == null)
            {
                Debug.LogError("No Such Object");
            }
            tfleftNoLandLord = transform.Find("LeftIsLandLord/leftNoLandLord");
            if (tfleftNoLandLord == null)
            {
                Debug.LogError("No Such Object");
            }

            tfrightLandLord = transform.Find("RightIsLandLord/rightLandLord");
            if (tfrightLandLord == null)
            {
                Debug.LogError("No Such Object");
            }
            tfrightNoLandLord = transform.Find("RightIsLandLord/rightNoLandLord");
            if (tfrightNoLandLord == null)
            {
                Debug.LogError("No Such Object");
            }

            tfselfLandLord = transform.Find("SelfIsLandLord/selfLandLord");
            if (tfselfLandLord == null)
            {
                Debug.LogError("No Such Object");
            }
            tfselfNoLandLord = transform.Find("SelfIsLandLord/selfNoLandLord");
            if (tfselfNoLandLord == null)
            {
                Debug.LogError("No Such Object");
            }
        }

        private void Show()
        {
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }

        #region 显示反馈
        /// <summary>
        /// 显示地主状态
        /// </summary>
        private void ShowIsLandLord()
        {
            // Clearing first matters when the seat changes: without it the previous seat's
            // LandLord marker would stay on next to the new one.
            HideState();
            int seat =
            HNSingletonMono<HNGame>.GetInstance.GetViewSeat(HNSingletonMono<HNGame>.GetInstance.m_byNtPeople);
            // View seat 0 is left, 1 right and 2 self, the same mapping HNDoubleTurnView uses; for
            // seat 1 the right LandLord marker and the self and left NoLandLord markers turn on.
            // Any other value leaves everything hidden.
            switch (seat)
            {
                case 0:
                    tfleftLandLord.gameObject.SetActive(true);
                    tfselfNoLandLord.gameObject.SetActive(true);
                    tfrightNoLandLord.gameObject.SetActive(true);
                    break;
                case 1:
                    tfrightLandLord.gameObject.SetActive(true);
                    tfselfNoLandLord.gameObject.SetActive(true);
                    tfleftNoLandLord.gameObject.SetActive(true);
                    break;
                case 2:
                    tfselfLandLord.gameObject.SetActive(true);
                    tfleftNoLandLord.gameObject.SetActive(true);
                    tfrightNoLandLord.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }
        }

        private void HideState()
        {
            tfleftLandLord.gameObject.SetActive(false);
            tfleftNoLandLord.gameObject.SetActive(false);
            tfrightLandLord.gameObject.SetActive(false);
            tfrightNoLandLord.gameObject.SetActive(false);
            tfselfLandLord.gameObject.SetActive(false);
            tfselfNoLandLord.gameObject.SetActive(false);
        }
        #endregion
    }
}
