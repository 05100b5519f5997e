/*
 * Dialog for picking a result. Start wires the confirm and cancel buttons and hides the window,
 * and Show reopens it. Confirming turns the dropdown label into a CellType, sends it to
 * GameLogicTable.RequestSuperControl, then hides the window. A Show made before Start runs is
 * undone by Start's Hide.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zalnevel
{
    public class GUISuper : MonoBehaviour 
    {

        Text SelectLable;
        Button SureButton;
        Button CancleButton;
        // Use this for initialization
        void Start ()
        {
            FindChild();
            Hide();
        }
        void FindChild()
        {
            SelectLable = transform.FindChild("Dropdown/Label").GetComponent<Text>();
            SureButton = transform.FindChild("SureButton").GetComponent<Button>();
            SureButton.onClick.AddListener(Sure);
            CancleButton = transform.FindChild("CancleButton").GetComponent<Button>();
            CancleButton.onClick.AddListener(Cancle);
        }

        /// <summary>
        /// "00" maps to Number00. Any other text is parsed as an integer and cast, which relies on
        /// each CellType's value equalling its number. CellCount marks unparsable text, so no
        /// request is sent in that case, and the window closes either way.
        /// </summary>
        void Sure()
        {
            string con = SelectLable.text;
            CellType type = CellType.CellCount;
            if(con == "00"){
                type = CellType.Number00;
            }
            else{
                int index = 0;
                if(int.TryParse(con,out index))
                     type = (CellType)index;
                else 
                    HNLogger.LogError("超端控制,无法解析字符串:"+con);
            }

            if(type != CellType.CellCount)
            {
                GameLogicTable.Instance.RequestSuperControl(type);
            }
            Hide();
        }
        void Cancle()
        {
            Hide();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }

    }
}
