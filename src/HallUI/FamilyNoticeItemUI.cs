/*
 * Shows one family notice entry as a title plus a remote icon, and reports clicks back to its
 * owner. FamilyItem carries the parsed notice data. SetContent fills the title and starts a
 * coroutine that downloads the icon with WWW and sizes it. A click sends the item's ID to the
 * callback that was registered through SetShowItemEvent.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using System;
using Tools;

namespace HallUI
{
    /// <summary>
    /// Plain data for one notice. The string fields default to empty rather than null, so an
    /// unfilled item still gives a valid title and URL string.
    /// </summary>
    [System.Serializable]
    public class FamilyItem
    {
        public int ID;
        public string ImaAddress = string.Empty;
        public string Title = string.Empty;
        public string Content = string.Empty;
    }

    public class FamilyNoticeItemUI : MonoBehaviour
    {
        Text Title;
        RawImage Icon;

        public FamilyItem content;

        /// <summary>
        /// Guards FindChild so the Button added there is added and wired only once.
        /// </summary>
        bool _Init = false;
        void Awake()
        {
            FindChild();
        }

        CallBackArg<long> ShowItem;
        public void SetShowItemEvent(CallBackArg<long> ShowEvent)
        {
            ShowItem = ShowEvent;
        }

        void FindChild()
        {
            if (_Init)
                return;

            Title = transform.FindChild("bg/Title").GetComponent<Text>();

            Icon = transform.FindChild("IconPanel/icon").GetComponent<RawImage>();

            // The Button is added at runtime, so the prefab needs no Button of its own; running
            // this twice would add a second listener.
            Button btn = gameObject.AddComponent<Button>();

            btn.onClick.AddListener(OnClick);

            _Init = true;
        }

        void OnClick()
        {
            // The int ID is widened to long to match the callback signature; it is read at click
            // time, so it reflects the latest SetContent.
            long NoticeId = content.ID;
            if (ShowItem != null)
            {
                ShowItem(NoticeId);
            }
        }

        public void SetContent(FamilyItem content)
        {
            // AddComponent runs Awake at once only on an active object. This check covers items
            // set up while inactive.
            if (!_Init)
                FindChild();

            this.content = content;

            Title.text = this.content.Title;
            StartCoroutine(loadSprite());
        }

        IEnumerator loadSprite()
        {
            WWW loadPic = new WWW(content.ImaAddress);

            yield return loadPic;

            // Waits until the download reports completion.
            while (!loadPic.isDone)//进度是否完成
            {
                yield return new WaitForEndOfFrame();
            }
            if (!string.IsNullOrEmpty(loadPic.error))//是否有错误存在
            {
                HNLogger.ErrorInfo(loadPic.error);
            }
            else//获取图片
            {
                Texture2D tempTex = loadPic.texture;
                Icon.texture = tempTex;
                Icon.SetNativeSize();
                // Native size plus 5 px in each dimension; a 100×80 texture ends up 105×85.
                Icon.rectTransform.sizeDelta = Icon.rectTransform.sizeDelta + new Vector2(5, 5);
            }
        }
    }
}
