/*
 * Shows one clickable row of a notice list, with a notice's title and time, and on click asks the
 * assigned panel control to show that notice by its ID. Setup finds both text children and adds a
 * Button; the _Init flag makes it run at most once successfully. SetContent runs setup itself if
 * it has not succeeded yet, then fills the texts. The control field must be set from outside
 * before any click.
 */
using ClientPlat;
using Tools;
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    public class NoticeItem : MonoBehaviour
    {
        public Text Title;
        public Text AddTime;


        public SysNoticeItem content;

        bool _Init = false;
        public SysNoticePanelControl control;
        // Use this for initialization
        void Awake()
        {
            FindChild();
        }

        private void FindChild()
        {
            if (_Init)
            {
                return;
            }
            var title = transform.FindChild("Title");
            var addTime = transform.FindChild("addTime");
            // If either child is missing, no button is added and _Init stays false, so a later
            // SetContent tries setup again.
            if (title == null)
            {
                Debug.LogError("[NoticeItem][FindChile]no find child Title");
                return;
            }
            if (addTime == null)
            {
                Debug.LogError("[NoticeItem][FindChile]no find child addTime");
                return;
            }

            Title = title.GetComponent<Text>();
            AddTime = addTime.GetComponent<Text>();

            var btn = gameObject.AddComponent<Button>();
            btn.onClick.AddListener(OnClick);

            _Init = true;
        }

        void OnClick()
        {
            long id = content.ID;
            control.ShowItem(id);
        }

        public void SetContent(SysNoticeItem content)
        {
            if (!_Init)
            {
                FindChild();
            }
            this.content = content;
            Title.text = this.content.Title;
            AddTime.text = this.content.AddTime;
        }
    }
}
