/*
 * A confirmation dialog. The R_RightMenuBackGame_BackGameView event makes its game object active.
 * OK asks HNGame to return to the hall through SurReturnHall and then hides the dialog, while
 * Cancel only hides it. Awake finds the OK and Cancle child buttons and attaches their click
 * listeners once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanbeLia
{
    class HNBackGame : HNView
    {
        private Button btnOk;
        private Button btnCancle;



        void Awake()
        {
            // One Transform variable is reused for both button lookups. Each button is cached
            // before the variable is overwritten by the next Find.
            Transform tfOk = null;
            tfOk = transform.Find("OK");
            if (tfOk == null)
            {
                Debug.LogError("No Such Object");
            }
            btnOk = tfOk.GetComponent<Button>();
            if (btnOk == null)
            {
                Debug.LogError("No Such Component");
            }
            btnOk.onClick.AddListener(() =>
            {
                OKClick();
            });

            tfOk = transform.Find("Cancle");
            if (tfOk == null)
            {
                Debug.LogError("No Such Object");
            }
            btnCancle = tfOk.GetComponent<Button>();
            if (btnCancle == null)
            {
                Debug.LogError("No Such Component");
            }
            btnCancle.onClick.AddListener(() =>
            {
                CancleClick();
            });
        }

        /// <summary>
        /// The return request is made before hiding, so the dialog is deactivated only after
        /// SurReturnHall returns.
        /// </summary>
        void OKClick()
        {
            //返回大厅
            HNSingletonMono<HNGame>.GetInstance.SurReturnHall();
            Hide();
        }

        void CancleClick()
        {
            Hide();
        }

        void Show()
        {
            gameObject.SetActive(true);
        }
        void Hide()
        {
            gameObject.SetActive(false);
        }


        public override string Name
        {
            get
            {
                return "V_BackGameView";
            }
        }

        public override void Execute(string eventName, object data)
        {
            switch (eventName)
            {
                case "R_RightMenuBackGame_BackGameView"         :Show(); break;
                default: break;
            }
        }

        public override void RegisterEvents()
        {
            this.AttationEvents.Add("R_RightMenuBackGame_BackGameView");
        }
    }
}
