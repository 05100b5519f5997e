/*
 * One clickable game-record row. Awake looks up its text fields and four detail entries, InitInfo
 * fills the summary texts, and each click toggles the detail panel and refills the four entries
 * from DetailData's AllName and AllScore arrays. DetailData must be assigned before the first
 * click, and both arrays need at least four entries.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    public class RecordItemUI : MonoBehaviour
    {
        private Text nickName;
        private Text myScore;
        private Text Time;
        private Text deskNo;
        private Text NameID;
        /// <summary>
        /// Four slots, filled in FindChild from the children DetailItem0 to DetailItem3 of
        /// RecordDetailPanel.
        /// </summary>
        Transform[] allPlayer = new Transform[4];
        private Button recordDetalbtn;
        private Transform recordDetailPanel;
        private bool IsShowDetial = false;
        public ClientPlat.HallRecordWindow DetailData;
        private void Awake()
        {
            FindChild();
        }

        internal void InitInfo(string name, int score, string deskno, int nameid,string time)
        {
            nickName.text = name;
            myScore.text = score.ToString();
            deskNo.text = deskno;
            Time.text = time;
            NameID.text= nameid.ToString();
            
        }

        private void FindChild()
        {
            nickName = transform.FindChild("bg/NickName").GetComponent<Text>();
            myScore = transform.FindChild("bg/Score").GetComponent<Text>();
            Time = transform.FindChild("bg/Time").GetComponent<Text>();
            deskNo = transform.FindChild("bg/DeskNo").GetComponent<Text>();
            NameID = transform.FindChild("bg/NameID").GetComponent<Text>();

            // The Button is taken from the row's own object, so a click on the row toggles its
            // details.
            recordDetalbtn = GetComponent<Button>();
            recordDetalbtn.onClick.AddListener(DetailShow);
            recordDetailPanel = transform.FindChild("RecordDetailPanel");
            for (int i = 0; i < 4; i++)
            {
                string str = "DetailItem" + i;
                allPlayer[i] = recordDetailPanel.FindChild(str);
            }
            
        }
        private void DetailShow()
        {
            IsShowDetial = !IsShowDetial;
            recordDetailPanel.gameObject.SetActive(IsShowDetial);
            // Refilled on every toggle, including the one that hides the panel.
            InitRecordDetail();
        }

        private void InitRecordDetail()
        {
            for (int i = 0; i < allPlayer.Length; i++)
            {
               allPlayer[i].FindChild("Name").GetComponent<Text>().text = DetailData.AllName[i];
               allPlayer[i].FindChild("Score").GetComponent<Text>().text = DetailData.AllScore[i].ToString();
               // TotalScore is filled with the same AllScore value as Score.
               allPlayer[i].FindChild("TotalScore").GetComponent<Text>().text = DetailData.AllScore[i].ToString();
            }
            
        }
    }
}
