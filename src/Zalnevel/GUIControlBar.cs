/*
 * Drives the betting control bar. Awake finds each child button by name and wires it to a
 * PlayerManual action, and Start takes the player from Roulette.Instance. Every frame, Update
 * re-reads that player to enable or disable the buttons and refresh the chip labels. Super-user
 * status and super-control results arrive through EventCenter listeners: the first sets the
 * player's flag, which Update turns into the Super button's visibility, and the second shows a
 * tip. ShowTween and HideTween slide the bar vertically relative to its starting height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Tools;
using EventHandleModel;

namespace Zalnevel
{
    /// <summary>
    /// 下注操作栏：选筹码、撤销、清空、重复、在已下注的格子上再押一次、确认（结束下注）、
    /// 只看自己/全部筹码、视角切换、帮助和超端按钮
    /// </summary>
    public abstract class GUIControlBar : MonoBehaviour
    {
        const float Anim_Time = 0.3f;
        /// <summary>
        /// HideTween lowers the bar by this many local units; a bar shown at y 0 hides at y -200.
        /// </summary>
        const float Hide_Offset = 200f;

        /// <summary>
        /// This is null until Start runs, and it stays null if the current player is not a
        /// PlayerManual, because the 'as' cast yields null. Update skips all work while it is null.
        /// </summary>
        public PlayerManual Player { get; set; }

        public ChipType SelectedChipType { get; set; }

        /// <summary>
        /// Update walks ZalnevelUtils.ChipTypes in order and pairs the i-th type with the i-th
        /// entry of GameLogicTable.Chips for its label. Chips must therefore be at least as long as
        /// ChipTypes.
        /// </summary>
        Dictionary<ChipType, Button> m_ChipButtons = new Dictionary<ChipType, Button>();
        Button m_Undo;
        Button m_Clear;
        Button m_Repeat;
        Button m_RepeatCells;
        Button m_Spin;
        Button m_View;
        Button m_Help;
        Button m_Super;
        Toggle m_ShowAll;
        GameObject m_HelpPanel;
        float m_ShowY;

        protected virtual void Awake()
        {
            // The shown height is recorded before any tween moves the bar, so ShowTween and
            // HideTween both measure from it.
            m_ShowY = transform.localPosition.y;
            foreach (ChipType type in ZalnevelUtils.ChipTypes)
            {
                // The loop variable is copied so each listener keeps its own chip type; in older
                // C# compilers, a foreach variable captured by a lambda is shared across
                // iterations.
                ChipType chipType = type;
                // Each chip button is looked up under Chips/ by the type's enum name, so the
                // hierarchy needs a child named after every chip type.
                Button button = transform.FindChild("Chips/" + type).GetComponent<Button>();
                button.onClick.AddListener(() => OnSelectChip(chipType));
                m_ChipButtons[type] = button;
            }
            m_Undo = AddButton("Undo", () => Player.ClearLastBet());
            m_Clear = AddButton("Clear", () => Player.ClearAllBets());
            m_Repeat = AddButton("Repeat", () => Player.RepeatAllBets());
            m_RepeatCells = AddButton("RepeatCells", OnRepeatCells);
            m_Spin = AddButton("Spin", () => Player.DoSpin());
            m_View = AddButton("View", OnSwitchView);
            m_Help = AddButton("Help", OnHelp);
            m_Super = AddButton("Super", () => UIManager.Instance.GUISuper.Show());
            m_ShowAll = transform.FindChild("ShowAll").GetComponent<Toggle>();
            // isOn is set before the listener is attached, so starting switched on does not call
            // OnShowAll during setup.
            m_ShowAll.isOn = true;
            m_ShowAll.onValueChanged.AddListener(OnShowAll);
            m_HelpPanel = transform.FindChild("HelpPanel").gameObject;
            m_HelpPanel.SetActive(false);
            // Help and Super start hidden; EnableHelp and Update are what make them visible.
            m_Help.gameObject.SetActive(false);
            m_Super.gameObject.SetActive(false);

            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.SuperUser, HandlerSuperUserEvent, false);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.SuperControlResult, HandlerSuperControlResultEvent, false);
        }

        void Start()
        {
            Player = Roulette.Instance.CurrentPlayer as PlayerManual;
        }

        Button AddButton(string name, UnityEngine.Events.UnityAction action)
        {
            Button button = transform.FindChild(name).GetComponent<Button>();
            button.onClick.AddListener(action);
            return button;
        }

        /// <summary>
        /// 按钮只在下注状态可用；确认之后确认按钮不可用；筹码按钮显示面值，选中的筹码显示选中框
        /// </summary>
        void Update()
        {
            if (Player == null)
            {
                return;
            }
            bool canBet = Player.CanMakeBets();
            long[] chips = GameLogicTable.Instance.Chips;
            ChipType[] types = ZalnevelUtils.ChipTypes;
            for (int i = 0; i < types.Length; i++)
            {
                Button button = m_ChipButtons[types[i]];
                button.interactable = canBet;
                // Labels are rewritten every frame, so a change to GameLogicTable.Chips shows up
                // without any extra call.
                button.transform.FindChild("Text").GetComponent<Text>().text = UtilsTool.ShortNumString(chips[i]);
                button.transform.FindChild("Selected").gameObject.SetActive(types[i] == SelectedChipType);
            }
            m_Undo.interactable = canBet;
            m_Clear.interactable = canBet;
            // Repeat is usable only while betting is open and the player reports that repeating
            // the previous bets is valid.
            m_Repeat.interactable = canBet && Player.RepeatIsValid();
            m_RepeatCells.interactable = canBet;
            // Spin confirms the bets, so it turns off once BetsConfirmed is set, even while
            // betting is still open.
            m_Spin.interactable = canBet && !Player.BetsConfirmed;
            m_Super.gameObject.SetActive(Player.IsSuperUser);
        }

        void OnSelectChip(ChipType _Type)
        {
            RouletteSoundStore.Instance.PlayChipSelected();
            Player.SelectChip(_Type);
        }

        /// <summary>
        /// 在自己已经下注的格子上各再押一个选中的筹码
        /// </summary>
        void OnRepeatCells()
        {
            // Only cells where this player's own chips cost more than zero are collected, so cells
            // holding only other players' chips are skipped. If the player has bet nowhere, an
            // empty list is passed.
            List<CellType> cells = new List<CellType>();
            foreach (Cell cell in Roulette.Instance.CellObjectsList)
            {
                if (cell.GetChipsCostByOwner(Player) > 0)
                {
                    cells.Add(cell.Type);
                }
            }
            Player.RepeatCells(cells);
        }

        void OnSwitchView()
        {
            if (Player.GetViewMode() == ViewMode.Orthogonal)
            {
                Player.SwitchToViewFromOrto();
            }
            else
            {
                Player.SwitchToViewFromPerspective();
            }
        }

        void OnHelp()
        {
            // The open flag lives on Roulette, and the panel just mirrors it, so a second click
            // closes the panel again.
            Roulette.Instance.HelpIsOpened = !Roulette.Instance.HelpIsOpened;
            m_HelpPanel.SetActive(Roulette.Instance.HelpIsOpened);
        }

        void OnShowAll(bool _On)
        {
            if (_On)
            {
                Roulette.Instance.ShowGenelChipsInEveryCell();
            }
            else
            {
                Roulette.Instance.ShowOwnChipsInEveryCell();
            }
        }

        public void ShowOpponentsChips(bool _Show)
        {
            // Setting isOn raises onValueChanged when the value actually changes, so this also
            // switches the cells' chip display through OnShowAll.
            m_ShowAll.isOn = _Show;
        }

        public void EnableHelp(bool _Enable)
        {
            m_Help.gameObject.SetActive(_Enable);
        }

        private void HandlerSuperUserEvent(IEvent _Args)
        {
            SuperUserEvent evt = _Args as SuperUserEvent;
            Roulette.Instance.CurrentPlayer.IsSuperUser = evt.IsSuper;
        }

        private void HandlerSuperControlResultEvent(IEvent _Args)
        {
            SuperControlResultEvent evt = _Args as SuperControlResultEvent;
            // The chosen cell is shown only on success; a failure shows a fixed message.
            string tip = evt.Success ? "下一局开奖号码:" + ZalnevelUtils.GetResultText(evt.Cell) : "超端设置失败";
            TextTip.Instance.ShowTip(tip);
        }

        public void ShowTween()
        {
            transform.DOLocalMoveY(m_ShowY, Anim_Time);
        }

        public void HideTween()
        {
            transform.DOLocalMoveY(m_ShowY - Hide_Offset, Anim_Time);
        }
    }

    /// <summary>
    /// 标清界面的操作栏
    /// </summary>
    public class GUIControlBarSD : GUIControlBar
    {
    }
}
