/*
 * Wires the in-game right-side menu. Awake resolves four buttons by child path and attaches their
 * handlers. The view registers no events, and its Execute ignores all input. The back button sends
 * R_RightMenuBackGame_BackGameView through HNGame. The settings button sends
 * R_RightMenuView_SettingUIView, which HNSettingUIView handles by showing itself. The collapse and
 * expand handlers have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

namespace LanbeLia
{

    /// <summary>
    /// 右边菜单
    /// </summary>
    public class HNRightMenuView : HNView
    {
        Button btnGameBack;     // 游戏返回按钮
        Button btnGameSet;      // 游戏设置按钮
        Button btnHide;         // 收起按钮
        Button btnShow;         // 展开按钮


        public override string Name
        {
            get { return "V_RightMenuView"; }
        }

        /// <summary>
        /// Empty; with nothing added in RegisterEvents, this view has no events to act on.
        /// </summary>
        public override void Execute(string eventName, object data)
        {
        }

        public override void RegisterEvents()
        {
        }

        void Awake()
        {
            Transform findTransform = null;
            // Paths are relative to this object, and a miss only logs an error.
            findTransform = transform.Find("BtnBack/Click");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            btnGameBack = findTransform.GetComponent<Button>();
            if (btnGameBack == null)
            {
                Debug.LogError("No Such Component");
            }
            btnGameBack.onClick.AddListener(() =>
            {
                HNSingletonMono<HNGame>.GetInstance.SendRelation("R_RightMenuBackGame_BackGameView", null);
            });
            // IsMaskter is read once, in Awake. When it is true the back button stays hidden for
            // the life of this view, though its listener is still attached.
            if (HNGameLogicTable.Instance.IsMaskter)
            {
                btnGameBack.gameObject.SetActive(false);
            }
            findTransform = transform.Find("BtnSet/Click");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            btnGameSet = findTransform.GetComponent<Button>();
            if (btnGameSet == null)
            {
                Debug.LogError("No Such Component");
            }
            btnGameSet.onClick.AddListener(() =>
            {
                OnClickGameSet();
            });
            findTransform = transform.Find("BtnHide");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            btnHide = findTransform.GetComponent<Button>();
            if (btnHide == null)
            {
                Debug.LogError("No Such Component");
            }
            btnHide.onClick.AddListener(() =>
            {
                OnClickHideMenu();
            });
            findTransform = transform.Find("BtnShow");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            btnShow = findTransform.GetComponent<Button>();
            if (btnShow == null)
            {
                Debug.LogError("No Such Component");
            }
            btnShow.onClick.AddListener(() =>
            {
                OnClickShowMenu();
            });
        }

        /// <summary>
        /// 点击游戏设置
        /// </summary>
        void OnClickGameSet()
        {
            // No data goes with the relation; HNSettingUIView.Execute matches this name and calls
            // ShowUI.
            HNSingletonMono<HNGame>.GetInstance.SendRelation("R_RightMenuView_SettingUIView", null);
        }

        /// <summary>
        /// 点击收起菜单
        /// </summary>
        void OnClickHideMenu()
        {
        }

        /// <summary>
        /// 点击展开菜单
        /// </summary>
        void OnClickShowMenu()
        {
        }



    }
}
