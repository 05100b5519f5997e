/*
 * Runs a per-seat countdown widget. StartCountDown activates the object, records the seat and
 * starts a coroutine that once a second draws the remaining seconds as digit sprites and shrinks a
 * fill image. When the count runs out, or when StopCountDown is called, Hide raises
 * E_DoubleCountDownTimeOver with the recorded seat index and then deactivates the object.
 * Deactivating the object also ends the coroutine. Awake must have resolved the text, fill and
 * digit images before any count starts.
 */
using UnityEngine;
using System.Collections;
using Tools;
using UnityEngine.UI;

namespace LanbeLia
{
    public class HNDoubleCountDown : HNView
    {
        /// <summary>
        /// Read and written only through CountTime; the coroutine takes its length from its own
        /// argument, not from this field.
        /// </summary>
        private int countTime;

        private Text textCountTime;

        /// <summary>
        /// Sent as the payload of E_DoubleCountDownTimeOver when the countdown hides.
        /// </summary>
        private int seatIndex;

        private Image imgFill;
        private Image imgShi;
        private Image imgGe;

        public override string Name
        {
            get { return null; }
        }

        public int SeatIndex
        {
            get { return seatIndex; }
            set { seatIndex = value; }
        }

        public int CountTime
        {
            set { countTime = value; }
            get { return countTime; }
        }

        /// <summary>
        /// 注册关注的事件
        /// </summary>
        public override void RegisterEvents()
        {

        }

        public override void Execute(string eventName, object data)
        {

        }

        //寻找相应的Components
        private void Awake()
        {
            Transform ts = null;

            ts = transform.Find("CountDownText");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            textCountTime = ts.GetComponent<Text>();
            if (textCountTime == null)
            {
                Debug.LogError("No Such Component");
            }


            ts = transform.Find("CountDownBG/Image");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            imgFill = ts.GetComponent<Image>();
            if (imgFill == null)
            {
                Debug.LogError("No Such Component");
            }

            ts = transform.Find("CountDownText/ImgShi");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            imgShi = ts.GetComponent<Image>();
            if (imgShi == null)
            {
                Debug.LogError("No Such Component");
            }

            ts = transform.Find("CountDownText/ImgGe");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            imgGe = ts.GetComponent<Image>();
            if (imgGe == null)
            {
                Debug.LogError("No Such Component");
            }
        }

        private void Show()
        {
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            // The event is raised before deactivation on both paths, natural expiry and
            // StopCountDown, so listeners cannot tell which one ended the count.
            SendEvent("E_DoubleCountDownTimeOver", SeatIndex);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 开始倒计时
        /// </summary>
        public void StartCountDown(int countTime, int seIndex)
        {
            Show();
            SeatIndex = seIndex;
            // The string overload passes a single argument, the total seconds, into DisPlayCount.
            StartCoroutine("DisPlayCount", countTime);
        }

        /// <summary>
        /// 停止倒计时
        /// </summary>
        public void StopCountDown()
        {
            Hide();
        }

        /// <summary>
        /// 显示倒计时数
        /// </summary>
        /// <param name="time_count"></param>
        /// <returns></returns>
        private IEnumerator DisPlayCount(int time_count)
        {
            int count = time_count;
            while (count > 0)
            {
                ShowCountNumber(count);
                // The 1f forces float division; with time_count 10 the fill goes 1.0, 0.9 and so
                // on down to 0.1 on the last tick.
                imgFill.fillAmount = count / (time_count * 1f);
                count--;

                yield return new WaitForSeconds(1.0f);

                //如果已经到0提前结束，不会多一秒计时
                if (count <= 0) break;
            }

            // A time_count of zero or less skips the loop, so the widget hides and raises the
            // event at once.
            Hide();
        }

        private void ShowCountNumber(int count)
        {
            // For count 15 the tens image shows sprite "1" and the ones image shows sprite "5";
            // for 7 the tens image is hidden.
            int shi = count / 10;
            if (shi > 0)
            {
                imgShi.gameObject.SetActive(true);
                Sprite s1 = ResourceCacheManager.Instance.GetSprite(shi + string.Empty);
                imgShi.sprite = s1;
            }
            else
            {
                imgShi.gameObject.SetActive(false);
            }
            int ge = count % 10;
            Sprite s2 = ResourceCacheManager.Instance.GetSprite(ge + string.Empty);
            imgGe.sprite = s2;
            imgGe.gameObject.SetActive(true);
        }
    }

}
