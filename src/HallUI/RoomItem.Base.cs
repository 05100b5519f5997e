/*
 * Base behaviour for a hall room card. Show copies the room's name and entry limit into labels. On
 * a first display it plays the intro animation; otherwise it shows the blur sprite and swaps to
 * the normal one 0.2 seconds later. The UI references and virtual hooks are left for subclasses,
 * which must assign the references before Start and Show use them.
 */
using System.Collections;
using ShareData;
using Tools;
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    /// <summary>
    /// 房间展示的基类：显示房间名和进入限制，点击进入按钮回调 EnterRoomClick；
    /// 第一次显示时各部分从屏幕外移入，切换房间时先显示模糊图再显示正常图
    /// </summary>
    public abstract class RoomItem : MonoBehaviour
    {
        protected Image EnterButton;
        protected GameObject onSelect;
        protected Text EnterLimit;
        protected Text RoomName;
        protected IRoomInfo info;

        [SerializeField] protected Sprite _Middle;
        [SerializeField] protected Sprite _Left;
        [SerializeField] protected Sprite _Right;
        [SerializeField] protected Sprite _Blur;

        public CallBack EnterRoomClick;

        /// <summary>
        /// started and playEnterAnimation let a first Show that arrives before Start postpone the
        /// animation: Show stores the request, and Start plays it once the button listeners are in
        /// place.
        /// </summary>
        private bool started;
        private bool playEnterAnimation;

        protected virtual void Start()
        {
            EventTriggerListener listener = EventTriggerListener.Get(EnterButton.gameObject);
            listener.onClick = OnEnterClick;
            listener.onEnter = go => onSelect.SetActive(true);
            listener.onExit = go => onSelect.SetActive(false);
            onSelect.SetActive(false);
            started = true;
            if (playEnterAnimation)
            {
                PlayEnterAnimation();
            }
        }

        public void Show(IRoomInfo info, bool isFirst)
        {
            this.info = info;
            RoomName.text = info.RoomName;
            EnterLimit.text = info.GoldLessPint.ToString();
            ResetImage();
            if (isFirst)
            {
                ShowNormalImage();
                // Example: Show(info, true) before Start sets the flag and waits; after Start it
                // plays at once and the flag stays false.
                playEnterAnimation = !started;
                if (started)
                {
                    PlayEnterAnimation();
                }
            }
            else
            {
                showBlurImage();
                // Cancels a pending swap from an earlier quick switch, so only the newest room's
                // normal image lands; it also stops any other coroutine on this behaviour.
                StopAllCoroutines();
                StartCoroutine(ShowNormalLater());
            }
        }

        private void PlayEnterAnimation()
        {
            playEnterAnimation = false;
            ReSetStartPostionBeforeAnimation();
            ShowEnterButtonAnimation();
            ShowAheadAnimation();
            ShowBothSidesAnimation();
        }

        private IEnumerator ShowNormalLater()
        {
            yield return new WaitForSeconds(0.2f);
            ShowNormalImage();
        }

        private void OnEnterClick(GameObject go)
        {
            if (EnterRoomClick != null)
            {
                EnterRoomClick();
            }
        }

        protected virtual void ResetImage() { }
        protected virtual void ShowEnterButtonAnimation() { }
        protected virtual void ShowAheadAnimation() { }
        protected virtual void ShowBothSidesAnimation() { }
        public virtual void ReSetStartPostionBeforeAnimation() { }
        protected virtual void showBlurImage() { }
        protected virtual void ShowNormalImage() { }
    }
}
