/*
 * Shows the round's winning cell. Show reads the result from Roulette, finds its slot in the
 * Reverse wheel layout, rotates the wheel image to that slot, sets the ball sprite and number
 * label, then slides the panel 300 units right. Hide slides it 300 units back, so Show and Hide
 * must alternate to keep the panel where UIManager placed it. Awake caches the wheel, ball and
 * label children before either is called.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Zalnevel
{
    public class GUIResult : MonoBehaviour 
    {
        float m_Phase = 0;

        Transform m_Wheel;

        Image ResultBallColor;
        Text m_Value;


        Vector2 Offset;
        int ZoneIndex;
        float ZoneAngle;
        CellType Result;

	
        void Awake()
        {
            Init();
        }

        void Init()
        {
            m_Wheel = transform.FindChild("mask/wheel");
            ResultBallColor = transform.FindChild("result_ball").GetComponent<Image>();
            m_Value = transform.FindChild("winning_number_label").GetComponent<Text>();
        }

        public void Show()
        {
            Result = Roulette.Instance.Result;
            // Index 0–37 in the Reverse layout; a cell missing from the layout gives 38.
            ZoneIndex = ZalnevelUtils.ComputeResult(Result,CellArrayTypeInWheel.Reverse);
            showResult();
            ShowTween();
        }

        void showResult()
        {
            //sp
            float angle = 360f * (ZoneIndex + 1.05f) / 38f;
            // Each slot spans 360/38 ≈ 9.47°, and the 1.05 shifts by just over one slot. For
            // example, ZoneIndex 0 gives 360 × 1.05 / 38 ≈ 9.95°, and index 18 (Number00) gives ≈
            // 180.5°. The negated z value turns the wheel the opposite way.
            m_Wheel.localEulerAngles = new Vector3(0, 0, -angle);

            //ball
            CellColor cellcolor = ZalnevelUtils.GetCellColor(Result);
            ShowColor(cellcolor); 

            //num
            if(m_Value != null) {
                string ValueText = ZalnevelUtils.GetResultText(Result);
                
                HNLogger.Log("result value:"+ValueText, "GUIResult", "showResult");
                m_Value.text = ValueText;
            }
        }
        /// <summary>
        /// UIManager places the panel just past the canvas's left edge, and this relative move
        /// brings it 300 units onto the canvas.
        /// </summary>
        void ShowTween()
        {
            Vector3 pos = transform.localPosition;
            transform.DOLocalMoveX(pos.x + 300, 0.5f);
        }
        /// <summary>
        /// Only red and green have sprites, so a black result hides the ball image.
        /// </summary>
        void ShowColor(CellColor cellColor)
        {
            string ball = string.Empty;
            switch(cellColor) 
            {
                case CellColor.Red:
                    ball = "result_red";
                    break;
                case CellColor.Green:
                    ball = "result_green";
                    break;
            }
            if(!string.IsNullOrEmpty(ball)) {
                Sprite result = ResourceCacheManager.Instance.GetSprite(ball);
                ResultBallColor.sprite = result;
                ResultBallColor.gameObject.SetActive(true);
            }
            else {
                ResultBallColor.gameObject.SetActive(false);
            }
        }

        public void Hide() 
        {
            Vector3 pos = transform.localPosition;
            transform.DOLocalMoveX(pos.x - 300, 0.5f);
        }

        /// <summary>
        /// Cycles through the Reverse layout one slot per call, wrapping after 38, and redraws
        /// without sliding the panel.
        /// </summary>
        public void TestShow()
        {
            ZoneIndex++;
            CellType[] cells = ZalnevelUtils.GetCells(CellArrayTypeInWheel.Reverse);
            ZoneIndex = ZoneIndex % cells.Length;
            Result = cells[ZoneIndex];
            ZoneAngle = 9;
            showResult();
        }
    }
}
