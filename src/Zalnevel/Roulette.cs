/*
 * Runs one roulette table scene as a MonoBehaviour. Awake publishes the static Instance, registers
 * server and room event listeners, asks the logic table for game info and loads the desk and GUI
 * prefabs. Start builds the state machine, the pay stack and the player seats, and Update ticks
 * the machine each frame. Server events move data into shared fields (Result, CurrentTrackDesc,
 * the deferred bet queue, each player's money and wins) and switch machine states, while the
 * states call back into the public helpers here to draw chips, pick spin tracks, find hit cells
 * and play the result voice. Listeners exist before Start runs, but the handlers need the Players
 * array and machine that Start creates.
 */
using EventHandleModel;
using HallEvent;
using System.Collections.Generic;
using Tools;
using UnityEngine;
using System;

namespace Zalnevel
{
    /// <summary>
    /// Awake sets Instance, so other code reaches the table through this class without a scene
    /// search.
    /// </summary>
    public class Roulette : MonoBehaviour
    {
        /// <summary>
        /// IsBetstate reads this to decide whether an incoming bet is drawn at once or queued. This
        /// class never writes it.
        /// </summary>
        public GameStateEnum CurrentState;
        /// <summary>
        /// 玩家轮盘界面操作次数几次以后给玩家评论提示
        /// </summary>
        private const int Rateme_Max_Show_Num = 5;
        /// <summary>
        /// 玩家使用游戏Roulette Royal * days后给玩家评论提示
        /// </summary>
        private const int Rateme_Days_Limit = 20;

        /// <summary>
        /// Assigned in Awake. A second Roulette waking later would replace the first.
        /// </summary>
        public static Roulette Instance;
        /// <summary>
        /// 进入下注状态前
        /// 在空闲状态下收到服务器数据，通知座位玩家下注处理
        /// 为延时下注设计
        /// </summary>
        public bool ReadyBet;

        /// <summary>
        /// Created in Start with InitState as its first state. Update ticks it and ChangeState
        /// forwards to it, so a ChangeState call before Start runs would dereference null.
        /// </summary>
        private StateMachine<Roulette> machine;
        private int Num_Cells_Pree_Frame = 2;

        private bool m_Intialized = false;

        /// <summary>
        /// Backing value of TrackBallType. Changes made through that setter also refresh the ball's
        /// view, but writes to this field directly would not.
        /// </summary>
        private BallType m_BallType;

        /// <summary>
        /// Backing value of TrackWheelType. ZoneAngle and ComputeDeltaZones read the wheel's cell
        /// order through it.
        /// </summary>
        private CellArrayTypeInWheel m_WheelType;
        /// <summary>
        /// Assigned by CreateBetsCells. Each direct child of it becomes one bet cell.
        /// </summary>
        public Transform CellsParent;

        /// <summary>
        /// Serialized so it appears in the inspector. It holds bets from the init snapshot and bets
        /// that arrive outside BetState. It is drained by ProcessAllBetEvents or
        /// ProcessAllBetWithoutTween, emptied by CleanAllBetEvents, and filtered by logic seat when
        /// a player leaves.
        /// </summary>
        [UnityEngine.SerializeField]
        private List<PlayerBetInfo> m_DefferedBets = new List<PlayerBetInfo>();
        //shared parts
        //-----------------------------------------
        /// <summary>
        /// 筹码堆栈 
        /// </summary>
        public ChipStack payStack;

        /// <summary>
        /// The TrackWheelType setter calls ValidateView on this, so it must be assigned before the
        /// wheel type changes.
        /// </summary>
        public Wheel Wheel;

        /// <summary>
        ///小球
        /// </summary>
        public Ball Ball;

        /// <summary>
        /// Created in DoAwake from the GUIHistory prefab. HandlerGameInitEvent fills it from the
        /// server's history record.
        /// </summary>
        public GUIHistory History
        {
            get;
            private set;
        }

        /// <summary>
        /// 筹码堆
        /// </summary>
        public Weight Weight
        {
            get;
            private set;
        }

        /// <summary>
        /// 计时器
        /// </summary>
        public Timer Timer
        {
            get;
            private set;
        }

        /// <summary>
        /// Tablo
        /// </summary>
        public Tablo Tablo
        {
            get;
            private set;
        }

        /// <summary>
        /// 筹码动画
        /// </summary>
        public ChipAnimator ChipAnimator
        {
            get; private set;
        }

        /// <summary>
        /// 轮盘转盘台
        /// </summary>
        public GUIChair GUIChair;

        /// <summary>
        /// Indexed by view seat. CreatPlayers sizes it from the child count of Desk/Players and
        /// puts each child at the index parsed from its name. Seat 0 holds the manual player and
        /// positive seats hold AI players.
        /// </summary>
        public PlayerRoulette[] Players;

        /// <summary>
        /// 当前玩家
        /// </summary>
        public PlayerRoulette CurrentPlayer
        {
            get
            {
                //first player always is you !
                return this.Players[0];
            }
        }

        /// <summary>
        /// 中奖结果
        /// </summary>
        public CellType Result;

        /// <summary>
        /// Zone index of Result for the wheel type SelectTrack tried last. The track store is
        /// searched by this value.
        /// </summary>
        public int ZoneIndex;

        /// <summary>
        /// Tablo上下注列表
        /// </summary>
        public List<Cell> CellObjectsList = new List<Cell>();

        /// <summary>
        /// Passes straight through to the ball, so it is true only while the ball reports it is
        /// playing.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                return this.Ball.IsPlaying;
            }
        }

        public float ZoneAngle
        {
            get
            {
                // GetCells is called on every read, so the angle always follows the current
                // TrackWheelType.
                int length = ZalnevelUtils.GetCells(TrackWheelType).Length;
                // Degrees per pocket. For example, a wheel array of 38 cells gives 360 / 38 ≈ 9.47
                // degrees.
                return 360.0f / length;
            }
        }

        public int LayerCell
        {
            get
            {
                // Looked up by name on each access. Unity's NameToLayer returns -1 when no layer
                // has that name.
                return LayerMask.NameToLayer("Cell");
            }
        }

        public int LayerTablePlane
        {
            get
            {

                // The layer name SencesObjects is used as it stands, and it differs from the
                // property name.
                return LayerMask.NameToLayer("SencesObjects");
            }
        }

        public bool FirstSpin
        {
            get;
            private set;
        }

        public bool HelpIsOpened;

        /// <summary>
        /// When true, SendDealerMessage drops dealer messages without showing them.
        /// </summary>
        public bool DealerMuted;

        /// <summary>
        /// 是否需要根据玩家下注压注的大小而改变筹码的大小
        /// </summary>
        public bool ScaleCells = true;

        /// <summary>
        /// 是否显示其他玩家的筹码
        /// </summary>
        public bool ShowOpponentsChips = true;

        #region Tracks

        private TrackDesc m_CurrentTrackDesc;

        /// <summary>
        /// 当前路径描述
        /// </summary>
        public TrackDesc CurrentTrackDesc
        {
            get { return m_CurrentTrackDesc; }
            // Written by both PrepareForStartOtherSpin overloads. It ends up null when no track is
            // found, and ChangeSpinState checks for that.
            private set
            {
                m_CurrentTrackDesc = value;
            }
        }

        /// <summary>
        /// 改变滚珠类型
        /// </summary>
        public BallType TrackBallType
        {
            get
            {
                return m_BallType;
            }
            set
            {
                // Only a real change refreshes the ball view and logs. Assigning the current value
                // again does nothing.
                if (m_BallType != value)
                {
                    m_BallType = value;
                    this.Ball.ValidateView(m_BallType);
                    HNLogger.Log("更换小球类型:" + value);
                }
            }
        }

        /// <summary>
        /// 改变转盘类型
        /// </summary>
        public CellArrayTypeInWheel TrackWheelType
        {
            get
            {
                return m_WheelType;
            }
            set
            {
                // Only a real change refreshes the wheel view and logs. After a change, ZoneAngle
                // and ComputeDeltaZones use the new wheel's cell array.
                if (m_WheelType != value)
                {
                    m_WheelType = value;
                    this.Wheel.ValidateView(m_WheelType);
                    HNLogger.Log("更换转盘类型:" + value);
                }
            }
        }

        /// <summary>
        /// When true, ComputeDeltaZones counts cell positions from the end of the wheel array. The
        /// first PrepareForStartOtherSpin overload sets it from the server direction, and the
        /// result overload forces it false.
        /// </summary>
        public bool TrackReverse
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// 是不是下注状态
        /// </summary>
        public bool IsBetstate
        {
            get
            {
                // Compares the stored enum only; it does not query the machine's actual current
                // state.
                return this.CurrentState == GameStateEnum.BetState;
            }
        }

        /// <summary>
        /// 清理所有下注格子上筹码
        /// </summary>
        public void ClearAllChipsInEveryCell()
        {
            // Passes true to Cell.Clear, while ParseBets passes false after it has collected the
            // chips.
            for (int i = 0; i < CellObjectsList.Count; i++)
            {
                var item = CellObjectsList[i];
                item.Clear(true);
            }
        }

        public void ShowGenelChipsInEveryCell()
        {
            // The flag is set before the reorder, and ChipAnimator is then asked to lay out every
            // active cell's chips again.
            ShowOpponentsChips = true;
            ChipAnimator.ReorderActiveCellChips(true);
        }

        public void ShowOwnChipsInEveryCell()
        {
            // The counterpart of ShowGenelChipsInEveryCell. It clears the flag and, cell by cell,
            // hides the general chips and then shows the player's own chips.
            ShowOpponentsChips = false;
            for (int i = 0; i < CellObjectsList.Count; i++)
            {
                var item = CellObjectsList[i];
                item.HideGeneralChips();
                item.ShowOwnChips();
            }
        }

        /// <summary>
        /// 根据筹码类型获取筹码代表的钱
        /// </summary>
        /// <param name="_Type"></param>
        /// <returns></returns>
        public long GetChipCostByType(ChipType _Type)
        {
            // Chips and ZalnevelUtils.ChipTypes are parallel arrays: the cost at index i belongs
            // to the chip type at index i. An unmatched type yields 0, never an error.
            long[] ArrMoney = GameLogicTable.Instance.Chips;
            for (int i = 0; i < ArrMoney.Length; ++i)
            {
                // ChipTypes is indexed with the bound of Chips, so it must have at least as many
                // entries as Chips. Otherwise the lookup throws before a later match is reached.
                if (_Type == ZalnevelUtils.ChipTypes[i] && i < ArrMoney.Length)
                {
                    return ArrMoney[i];
                }
            }
            return 0;
        }

        /// <summary>
        /// 根据筹码代表的钱转换为对应的类型
        /// </summary>
        /// <param name="_Cost"></param>
        /// <returns></returns>
        public ChipType GetChipTypeByCost(long _Cost)
        {
            // The reverse of GetChipCostByType. The first index whose cost equals _Cost wins, so
            // duplicate costs map to the earlier type, and an index beyond ChipTypes is skipped.
            // When nothing matches, it logs an error and returns ChipType.Unknown.
            long[] ArrMoney = GameLogicTable.Instance.Chips;
            for (int i = 0; i < ArrMoney.Length; ++i)
            {
                if (_Cost == ArrMoney[i] && i < ZalnevelUtils.ChipTypes.Length)
                {
                    return ZalnevelUtils.ChipTypes[i];
                }
            }

            HNLogger.LogError("没有找到对应的筹码类型 cost:" + _Cost);
            return ChipType.Unknown;
        }

        /// <summary>
        /// 筹码背景刻度长度最大值
        /// </summary>
        /// <returns></returns>
        public int GetMaxChipNominalTextLength()
        {
            // Finds the widest label among the five colours' costs. For example, costs 100, 500
            // and 5000 give 4. A colour with no matching cost counts as "0", which has length 1.
            int MaxLength = 0;
            ChipType[] ChipTypes = new ChipType[] {
                    ChipType.Red,
                    ChipType.Green,
                    ChipType.Blue,
                    ChipType.Yellow,
                    ChipType.Purple,
                };
            foreach (var item in ChipTypes)
            {
                var str = GetChipCostByType(item).ToString();

                if (str.Length > MaxLength)
                {
                    MaxLength = str.Length;
                }
            }
            return MaxLength;
        }

        #region Spin Track
        /// <summary>
        /// Chooses a track from the server's magic value and spin-time bounds. _Ball appears only
        /// in the log text, because the ball type comes from the found track. On failure,
        /// TrackReverse is already set and CurrentTrackDesc is already null, but TrackBallType
        /// keeps its previous value.
        /// </summary>
        public void PrepareForStartOtherSpin(BallType _Ball, int _Direction,
            float _MinSpinTime, float _MaxSpinTime, int _Magic)
        {
            // Direction 1 means reverse, and any other value means forward.
            TrackReverse = _Direction == 1;
            CurrentTrackDesc = HNSingleton<TrackListStore>.Instance.GetTrack(_Magic, _MinSpinTime, _MaxSpinTime);
            if (CurrentTrackDesc == null)
            {
                string Message = string.Format("没有找到路径:BallType:{0},_Direction:{1},_MinSpinTime:{2},_MaxSpinTime:{3},_Magic:{4}",
                   _Ball, _Direction, _MinSpinTime, _MaxSpinTime, _Magic);
                HNLogger.Log(Message, "Roulette", "PrepareForStartOtherSpin");
                return;
            }
            TrackBallType = CurrentTrackDesc.BallType;
        }

        /// <summary>
        /// Result-driven variant used by the init and spin handlers. SelectTrack fixes the wheel
        /// and ball types and ZoneIndex, and then the direction is forced to forward.
        /// </summary>
        public void PrepareForStartOtherSpin(CellType WinResult)
        {
            SelectTrack(WinResult);
            TrackReverse = false;
            HNLogger.Log("选择开奖路径:" + CurrentTrackDesc);
        }
        #endregion


        #region Start Roulette
        /// <summary>
        /// 计算预期结果和Zero之间的距离
        /// </summary>
        /// <param name="_Track"></param>
        /// <param name="_Result"></param>
        /// <returns></returns>
        public int ComputeDeltaZones(Track _Track, CellType _Result)
        {
            // Finds the result's index in the current wheel array and subtracts the track's
            // WinZone, using 0 when there is no track. When reversed, it measures from the array
            // end instead. If a type appears twice, the last match wins. Example: 38 cells, result
            // at index 5, WinZone 10. Forward gives -5, which wraps to 33. Reversed gives
            // (38-5-1)-10 = 22.
            CellType[] Cells = ZalnevelUtils.GetCells(TrackWheelType);
            int Shift = 0;
            for (int i = 0; i < Cells.Length; i++)
            {
                if (Cells[i] == _Result)
                {

                    int winZone = 0;
                    if (_Track != null)
                        winZone = _Track.WinZone;
                    if (TrackReverse)
                    {
                        Shift = (Cells.Length - i - 1) - winZone;
                    }
                    else
                    {
                        Shift = i - winZone;
                    }

                }
            }
            // Adds whole turns until the value is non-negative. If the result is not found, Shift
            // stays 0.
            while (Shift < 0)
            {
                Shift += Cells.Length;
            }
            return Shift;
        }

        /// <summary>
        /// Runs SelectTrack for every cell of the Normal wheel, so Result, ZoneIndex and the track
        /// types end up describing the last cell. Search failures show up only as error logs.
        /// </summary>
        public void TestTrack()
        {
            CellType[] Cells = ZalnevelUtils.GetCells(CellArrayTypeInWheel.Normal);
            foreach (var item in Cells)
            {
                this.SelectTrack(item);
            }
        }
        /// <summary>
        /// 选择路径
        /// </summary>
        /// <param name="_Result"></param>
        public void SelectTrack(CellType _Result)
        {
            // Result is overwritten before the search, even when no track is found.
            Result = _Result;
            // Cleared so that a stale track cannot survive a failed search, and so that the loop
            // condition starts out true.
            CurrentTrackDesc = null;
            bool IsFound = false;
            // The search order is Normal, then Reverse, then Other. The first wheel type whose
            // zone index for this result has a stored track wins.
            CellArrayTypeInWheel[] WheelTypes = new CellArrayTypeInWheel[]{
                        CellArrayTypeInWheel.Normal,
                        CellArrayTypeInWheel.Reverse,
                        CellArrayTypeInWheel.Other,

                    };
            // 若没有找到合适路径，则按照正常->正向->反向 的顺序依次搜索
            for (int i = 0; CurrentTrackDesc == null && i < WheelTypes.Length; i++)
            {
                CellArrayTypeInWheel WheelType = WheelTypes[i];
                ZoneIndex = ZalnevelUtils.ComputeResultZoneIndex(Result, WheelType);
                CurrentTrackDesc = HNSingleton<TrackListStore>.Instance.GetTrackByZoneIndex(ZoneIndex);
                if (CurrentTrackDesc != null)
                {
                    // The types are set only on success. On failure, the wheel and ball types keep
                    // their old values, while ZoneIndex holds the index computed for the Other
                    // wheel.
                    TrackWheelType = WheelType;
                    TrackBallType = CurrentTrackDesc.BallType;
                    IsFound = true;
                    break;
                }
            }
            if (!IsFound)
            {

                Debug.LogError("没有找到开奖路径CellType:" + _Result);
            }
        }
        #endregion
        //----------------------------------------
        #region Bets Methods

        public void ProcessAllBetEvents(bool _PlaySound)
        {
            // _PlaySound is not used. Each queued bet goes through ProcessBetFromEvent as an
            // animated bet, and the queue is cleared once after the loop.
            HNLogger.Log("一次性处理所有的下注信息");
            for (int i = 0; i < m_DefferedBets.Count; i++)
            {
                var BetInfo = m_DefferedBets[i];
                ProcessBetFromEvent(false, BetInfo);
            }
            m_DefferedBets.Clear();
        }

        /// <summary>
        /// Places queued bets straight onto cells without going through the players' CreateBets.
        /// Each amount is split into chip types, and a chip is created for each type. The init
        /// handler uses this when the round is already past betting.
        /// </summary>
        public void ProcessAllBetWithoutTween()
        {
            HNLogger.Log("一次性处理所有的下注信息");
            for (int i = 0; i < m_DefferedBets.Count; i++)
            {
                var BetInfo = m_DefferedBets[i];
                // Queued bets carry logic seats, so they are converted to view seats before
                // indexing Players.
                int ViewSeat = GameLogicTable.Instance.LogicToViewSeatNo(BetInfo.LogicSeat);
                PlayerRoulette _Player = GetPlayer(ViewSeat);
                Cell _Cell = FindCellWithType(BetInfo.Cell);
                // Passes true to ChangeChips, as PushBet does, so both paths split an amount the
                // same way.
                List<ChipType> ChipTypeList = ChipAnimator.ChangeChips(BetInfo.Amount, true);
                for (int j = 0; j < ChipTypeList.Count; ++j)
                {
                    ChipType _Type = ChipTypeList[j];
                    Chip _Chip = HNBehaviourSingleton<ChipStore>.Instance.CreateChip(_Player, _Type, false);
                    _Cell.AddChip(_Chip);
                }
            }
            m_DefferedBets.Clear();
        }

        /// <summary>
        /// Drops queued bets without drawing any chips.
        /// </summary>
        public void CleanAllBetEvents()
        {
            m_DefferedBets.Clear();
        }

        /// <summary>
        /// 给玩家添加下注(执行清理格子的动作)
        /// </summary>
        /// <param name="_Player"></param>
        /// <param name="_Cell"></param>
        /// <param name="_Money"></param>
        public void PushBet(PlayerRoulette _Player, Cell _Cell, long _Money)
        {
            if (_Player == null)
            {
                Debug.LogError("_Player==null");
            }
            // ChangeChips splits the money into chip types. The first Unknown type stops
            // placement, so chips already added stay on the cell and the rest of the amount is not
            // drawn.
            List<ChipType> ChipTypeList = ChipAnimator.ChangeChips(_Money, true);
            for (int i = 0; i < ChipTypeList.Count; ++i)
            {
                ChipType _Type = ChipTypeList[i];
                if (_Type == ChipType.Unknown)
                {
                    HNLogger.Log("Cant create chip for " + _Money + " moneys");
                    break;
                }

                Chip _Chip = HNBehaviourSingleton<ChipStore>.Instance.CreateChip(_Player, _Type, false);
                _Cell.AddChip(_Chip);
                // Logs one line per chip, so a large bet split into many chips produces many log
                // lines.
                string str = string.Format("添加下注筹码: _Player view seat:{0},ChipType:{1},Cell:{2}", _Player.ViewSeat, _Type, _Cell.Type);
                HNLogger.Log(str, "Roulette", "PushBet");
            }
        }
        #endregion

        public void SendDealerMessage(string _Message)
        {
            // A muted dealer drops the message. Nothing queues it for later.
            if (!DealerMuted)
            {
                UIManager.Instance.GUIDealer.Message(_Message);
            }
        }


        private PlayerRoulette GetPlayerByID(int uid)
        {
            for (int i = 0; i < this.Players.Length; i++)
            {
                PlayerRoulette item = this.Players[i];
                //检查是否有玩家
                int LogicSeat = item.LogicSeat;
                if (LogicSeat == -1)
                {
                    continue;
                }
                int itemUid = GameLogicTable.Instance.GetUserID(LogicSeat);
                if (uid == itemUid)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 创建格子
        /// </summary>
        /// <param name="_Node"></param>
        /// <param name="_Type"></param>
        private void CreateBetCell(GameObject _Node, CellType _Type)
        {
            // A node that already carries a Cell is rejected with an error log. Running
            // CreateBetsCells twice on the same hierarchy therefore adds no duplicates to
            // CellObjectsList.
            if (_Node.GetComponent<Cell>() != null)
            {
                HNLogger.LogError("Cant create bet cell because cell " + _Node.name +
                    " already initialized");
                return;
            }
            // The Cell component is added at runtime and initialised with the parsed type before
            // it is listed, so FindCellWithType can match it at once.
            Cell _Cell = _Node.AddComponent<Cell>();
            _Cell.Init(_Type);
            this.CellObjectsList.Add(_Cell);
        }

        /// <summary>
        /// 初始化下注按钮集合CellObjectsList
        /// </summary>
        /// <param name="_Cells"></param>
        public void CreateBetsCells(Transform _Cells)
        {
            // Every direct child becomes a cell whose type is parsed from the child's name. After
            // that, SetLayer is called on the parent with the Cell layer and true.
            CellsParent = _Cells;
            foreach (Transform i in CellsParent.transform)
            {
                CellType _Type = Cell.StringToType(i.name);
                CreateBetCell(i.gameObject, _Type);
            }
            CellsParent.gameObject.SetLayer(LayerCell, true);

        }

        /// <summary>
        /// Plain array access. A view seat outside Players throws instead of returning null, so
        /// null checks at call sites only catch empty slots.
        /// </summary>
        public PlayerRoulette GetPlayer(int ViewSeat)
        {
            return Players[ViewSeat];
        }

        public void InitPLayerChipColor(PlayerRoulette _Player)
        {
            // The local player always gets colour 5, which lies outside the 0 to 4 range handed to
            // other seats.
            if (_Player.IsPlayer)
            {
                _Player.ChipColor = 5;
                return;
            }
            // Takes the lowest colour not held by another present player, and skips seats marked
            // Leave.
            // If all five are taken, the colour stays as it was and a log line is written.
            for (int _Color = 0; _Color < 5; ++_Color)
            {
                // Example: if other present players hold colours 0 and 2, the loop fails on 0,
                // succeeds on 1 and assigns 1.
                bool _IsColorFree = true;
                foreach (var item in this.Players)
                {
                    // A seat the player already holds does not block its own colour, so
                    // reassigning the same player can keep its colour.
                    if (item == null || item.Leave || item == _Player)
                    {
                        continue;
                    }
                    if (item.ChipColor == _Color)
                    {

                        _IsColorFree = false;
                        break;
                    }
                }
                if (_IsColorFree)
                {
                    _Player.ChipColor = _Color;
                    return;
                }

            }
            HNLogger.Log("Couldn't find chip color for player: " + _Player.ViewSeat);
        }


        public void BeginBet()
        {
            // Loops over every entry in Players, not only the seated ones. Each entry gets
            // BeginPlay, and its info panel switches to in-game money display.
            for (int i = 0; i < this.Players.Length; i++)
            {
                PlayerRoulette item = this.Players[i];
                item.BeginPlay();
                UIManager.Instance.GUIPlayerInfo.SetDisplayMoneyMode(item.ViewSeat, CurrentDisplayMoneyMode.InGame);
            }
        }


        public void EndBet()
        {
            // Counterpart of BeginBet: calls EndPlay on every entry in Players.
            for (int i = 0; i < this.Players.Length; i++)
            {
                PlayerRoulette item = this.Players[i];
                item.EndPlay();
            }
        }

        #region Awake Start

        private void Awake()
        {
            // Order matters here. Instance and the listeners are in place before SendGameInfo asks
            // the server for state. ChipStore is initialised before DoAwake loads the scene
            // objects that use chips.
            Instance = this;
            AddListen();
            // The ToString results are thrown away, so these lines act only by reading each
            // singleton's Instance.
            GameLogicTable.Instance.ToString();

            GameLogicTable.Instance.SendGameInfo();
            HNLogger.Instance.ToString();

            Loom.Init();

            HNSingleton<TrackListStore>.Instance.ToString();
            HNBehaviourSingleton<ChipStore>.Instance.Init();
            DoAwake();
        }

        /// <summary>
        /// 创建赌桌
        /// </summary>
        private void Start()
        {
            // The machine starts in InitState. payStack is built at ChipAnimator.PayChipsPlace, so
            // DoAwake must already have loaded ChipAnimator. CreatPlayers runs last, and the event
            // handlers index the Players array it fills.
            machine = new StateMachine<Roulette>(this);
            machine.SetGlobalState(null);
            machine.SetCurrentState(InitState.Instance);

            payStack = HNBehaviourSingleton<ChipStore>.Instance.CreateStack(ChipAnimator.PayChipsPlace);
            payStack.name = "payStack";
            // The pay stack holds at most 10 chips.
            this.payStack.MaxCount = 10;

            CreatPlayers();
        }

        /// <summary>
        /// 更新逻辑类型
        /// </summary>
        private void Update()
        {
            // Guards the frames before Start has created the machine.
            if (machine != null)
            {
                machine.Update();
            }
        }

        public void OnDestroy()
        {
            // Tearing down the table scene also destroys the logic table singleton it uses.
            GameLogicTable.Instance.DestroySelf();
        }

        /// <summary>
        /// 创建GUI界面
        /// </summary>
        protected void DoAwake()
        {
            // Loads prefabs from the resource cache. The desk, chip animator, weight and history
            // go under this object, the Tablo goes under the desk, and the camera and UI go at
            // scene root.
            GameObject Desk = this.Load("Desk", transform);

            //create players chairs FSM
            GUIChair = Desk.transform.FindChild("Chairs").gameObject.AddComponent<GUIChair>();

            // A plain object created with new, not a loaded prefab.
            this.Timer = (new Timer());
            this.ChipAnimator = this.Load<ChipAnimator>("ChipAnimator", transform);

            this.Weight = this.Load<Weight>("Weight", transform);
            Tablo = this.Load<Tablo>("Tablo", Desk.transform);

            History = this.Load<GUIHistory>("GUIHistory", transform);

            Load("GUICameraRoulette", null);

            UIManager ZalnevelUI = Load<UIManager>("ZalnevelUI", null);
            // Moves the UI root to x = 10000, far from the table's position.
            ZalnevelUI.transform.localPosition = new Vector3(10000, 0, 0);
        }

        /// <summary>
        /// Returns null only if Load does. Otherwise it reuses the component on the prefab root, or
        /// adds one when the root lacks it.
        /// </summary>
        private T Load<T>(string name, Transform parent = null) where T : Component
        {
            GameObject go = Load(name, parent);
            if (go == null)
            {
                return null;
            }
            T __result = go.GetComponent<T>();
            if (__result == null)
            {
                __result = go.AddComponent<T>();
            }
            return __result;
        }

        private GameObject Load(string name, Transform parent = null)
        {
            GameObject resGO = HNSingleton<ResourceCacheManager>.Instance.GetGameObject(name, 0);
            // Each call instantiates a fresh copy of the cached prefab. Renaming it drops Unity's
            // "(Clone)" suffix so the object keeps the prefab name, and a null parent leaves it at
            // scene root.
            GameObject __result = GameObject.Instantiate(resGO) as GameObject;
            __result.name = name;
            __result.transform.SetParent(parent);
            return __result;
        }

        private void CreatPlayers()
        {
            // Child names must parse as integers, because int.Parse throws otherwise. They must
            // also lie from 0 to childCount-1, since they index Players directly.
            var RotateParent = this.transform.FindChild("Desk/Players");
            Players = new PlayerRoulette[RotateParent.childCount];

            foreach (Transform item in RotateParent)
            {
                int ViewSeat = int.Parse((item.gameObject.name));
                PlayerRoulette player = null;
                if (ViewSeat > 0)
                {
                    player = item.gameObject.AddComponent<PlayerAI>();
                }
                else
                {
                    player = item.gameObject.AddComponent<PlayerManual>();
                }
                player.ViewSeat = ViewSeat;
                int LogicSeat = GameLogicTable.Instance.ViewToLogicSeatNo(ViewSeat);

                //将座位上的玩家加入到位置列表中
                Players[ViewSeat] = player;
                // Only the local player, or a seat the logic table reports as taken, is
                // initialised now. The other seats stay in the array and wait for a sit event.
                if (player.IsPlayer || GameLogicTable.Instance.PlayerIsExist(LogicSeat))
                {
                    CreateAndInitialzePlayer(ViewSeat);
                }
            }
        }
        #endregion

        private void AddListen()
        {
            // Two room events cover sitting down and standing up. The six game events map server
            // phases to the handlers below. Every listener uses this instance's methods.
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Room_UserSit_Event, EventSink_PlayerJoin, false);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Room_User_Up_Event, EventSink_PlayerLeave, false);

            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.InitGame, HandlerGameInitEvent, false);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.BeginFree, HandlerFreeTimeBeginEvent, false);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.BeginBet, HandlerBetBeginEvent, false);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.PlayerBetEvent, HandlerGameActionBet, false);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.BeginSpinEvent, HandlerGameSpinEvent, false);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.BeginReward, HandlerShowResultEvent, false);
        }

        /// <summary>
        /// 创建一个玩家的视图将其放入指定座号中
        /// </summary>
        /// <param name="ViewSeat"></param>
        private void CreateAndInitialzePlayer(int ViewSeat)
        {
            // Sets up the seat's player and gives it a chip colour. Then the info panel and chair
            // GUI are told that the seat is filled.
            PlayerRoulette _Player = GetPlayer(ViewSeat);
            _Player.Initialize();

            if (_Player != null)
            {
                InitPLayerChipColor(_Player);
            }

            UIManager.Instance.GUIPlayerInfo.PlayerJoin(ViewSeat);
            this.GUIChair.PlayerJoin(ViewSeat);
        }

        private void UnitializeAndRemovePlayer(int ViewSeat)
        {
            PlayerRoulette _Player = GetPlayer(ViewSeat);
            // The player is uninitialised before its queued bets are filtered by its LogicSeat.
            _Player.Unitialize();
            //处理延迟下注中玩家离开的情况
            m_DefferedBets.RemoveAll(delegate (PlayerBetInfo obj)
            {
                if (obj.LogicSeat == _Player.LogicSeat)
                {
                    return true;
                }
                return false;
            });
            // After the bets are filtered, the info panel and chair GUI are told the seat is
            // empty.
            UIManager.Instance.GUIPlayerInfo.PlayerLeave(ViewSeat);
            this.GUIChair.PlayerLeave(ViewSeat);
        }

        #region 消息相关
        /// <summary>
        /// 玩家加入
        /// </summary>
        /// <param name="_Args"></param>
        private void EventSink_PlayerJoin(IEvent _Args)
        {
            // Events of any other type are ignored. The logic seat is mapped to a view seat before
            // the player view is built.
            HNRoomUserSitEvent info = _Args as HNRoomUserSitEvent;
            if (info == null)
            {
                return;
            }
            int LogicSeat = info.LogicSeat;
            int ViewSeat = GameLogicTable.Instance.LogicToViewSeatNo(LogicSeat);
            CreateAndInitialzePlayer(ViewSeat);
        }

        /// <summary>
        /// 玩家离开
        /// </summary>
        /// <param name="_Args"></param>
        private void EventSink_PlayerLeave(IEvent _Args)
        {
            // Mirrors EventSink_PlayerJoin: other event types are ignored and the mapped view seat
            // is torn down.
            HNRoomUserUpEvent info = _Args as HNRoomUserUpEvent;
            if (info == null)
            {
                return;
            }
            int LogicSeat = info.LogicSeat;
            int ViewSeat = GameLogicTable.Instance.LogicToViewSeatNo(LogicSeat);
            UnitializeAndRemovePlayer(ViewSeat);
        } 
        #endregion

        #region 服务器相关的消息事件

        /// <summary>
        /// 游戏初始化
        /// </summary>
        /// <param name="_Args"></param>
        private void HandlerGameInitEvent(IEvent _Args)
        {
            // Restores a round for a client joining mid-game. It replays history, money, result
            // and bets, then enters the state that matches the server phase and remaining time.
            // The cast assumes the event is an InitGameEvent.
            InitGameEvent _S_Event = _Args as InitGameEvent;
            string message = null;
            float TimeToNextState = _S_Event.byRemaindTime;

            #region History
            // Reads ten history slots. 255 marks an empty slot and is skipped, and any other byte
            // is cast directly to CellType.
            for (int i = 0; i < 10; i++)
            {
                byte Record = _S_Event.History[i];
                if (Record == 255)
                {
                    continue;
                }
                CellType _CellType = (CellType)Record;
                History.AddHistory(_CellType);
            }
            #endregion

            #region 玩家筹码
            // Covers six logic seats, each mapped to its view seat. Seats with no player object
            // keep their money unchanged.
            for (int i = 0; i < 6; i++)
            {
                long Money = _S_Event.Money[i];
                int ViewSeat = GameLogicTable.Instance.LogicToViewSeatNo(i);
                PlayerRoulette FPlayer = GetPlayer(ViewSeat);
                if (FPlayer != null)
                {
                    FPlayer.Money = Money;
                    message = string.Format("玩家筹码初始化,LogigSeat:{0},viewSeat:{1},money:{2}",
                        i, ViewSeat, Money);
                    HNLogger.Log(message);
                }

            }

            // A value of 50 or more means there is no result yet. Only the numbers (0 to 36 and 00)
            // replace Result; otherwise the previous Result is used for track selection.
            if (_S_Event.byWinPrize < 50)
            {
                CellType prizeType = (CellType)_S_Event.byWinPrize;

                if (prizeType <= CellType.Number00)
                {
                    Result = prizeType;
                }
                PrepareForStartOtherSpin(Result);
            }

            //下注信息初始化
            CurrentPlayer.TotalBet = _S_Event.TotalBet;
            // Rebuilds bets from a table of 6 logic seats by 50 cell-type values. Non-zero amounts
            // are queued rather than drawn, so the phase check below decides how they appear.
            // Example: UserBetCount[2,17] = 500 queues 500 on cell type 17 for logic seat 2.
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0, per = 50; j < per; j++)
                {
                    CellType _CellType = (CellType)j;
                    long Amount = _S_Event.UserBetCount[i, j];
                    if (Amount != 0)
                    {
                        var BetInfo = new PlayerBetInfo(i, Amount, _CellType);
                        m_DefferedBets.Add(BetInfo);
                    }
                }
            }
            #endregion

            // Once past betting, in the spin or show-result phase, queued bets are placed without
            // animation and every chip is shown. The dealer then announces the end of betting,
            // players stop betting and the UI is hidden.
            if (_S_Event.GameState == SeverGameState.GS_SEND_STATUS ||
                _S_Event.GameState == SeverGameState.GS_SHOW_RESULT_STATUS)
            {
                ProcessAllBetWithoutTween();
                ShowGenelChipsInEveryCell();
                this.SendDealerMessage("FinishBets");
                this.EndBet();
                UIManager.Instance.HideUI();
            }
            message = string.Format("初始化状态:{0},剩余时间:{1}", _S_Event.GameState.ToString(), TimeToNextState);
            Debug.Log(message);
            switch (_S_Event.GameState)
            {
                case SeverGameState.GS_FREE_STATUS:
                case SeverGameState.GS_WAIT_ARGEE:
                    // The free and waiting-for-agreement phases both start in the free state.
                    ChangeState(FreeeState.Instance);
                    break;
                case SeverGameState.GS_BET_STATUS:
                    // The bet state takes the server's remaining time as its duration.
                    BetState.Instance.SetDuraTime(TimeToNextState);
                    ChangeState(BetState.Instance);
                    break;

                case SeverGameState.GS_SEND_STATUS:
                    {


                        GUICameraRoulette.Instance.SwitchToView(ViewMode.Spin);
                        // Splits the remaining time into looped spinning followed by the track
                        // animation. Example: 12 s left and an 8 s animation give 4 s of
                        // LoopSpinState. With 6 s left, the full 8 s animation still plays in
                        // DoSpinState, and a log notes the shortfall.
                        float animDuration = this.CurrentTrackDesc.Track.AnimationDuration;
                        float spinDuration = TimeToNextState - animDuration;
                        if (spinDuration > 0)
                        {
                            LoopSpinState.Instance.SetDuraTime(spinDuration);
                            ChangeState(LoopSpinState.Instance);
                        }
                        else
                        {
                            if (TimeToNextState < animDuration)
                            {
                                Debug.Log(string.Format("spin 时间不足,remainTime:{0},duration:{1}", TimeToNextState, animDuration));
                            }

                            DoSpinState.Instance.SetDuraTime(animDuration);
                            ChangeState(DoSpinState.Instance);
                        }
                    }
                    break;

                case SeverGameState.GS_SHOW_RESULT_STATUS:
                    // Records each seat's win amount and marks winners before choosing how far
                    // into the payout to start.
                    float payTime = _S_Event.byPayTime;
                    for (int i = 0; i < 6; i++)
                    {
                        long WinCount = _S_Event.PlayerWinCount[i];
                        int ViewSeat = GameLogicTable.Instance.LogicToViewSeatNo(i);
                        PlayerRoulette FPlayer = GetPlayer(ViewSeat);

                        if (FPlayer != null)
                        {
                            FPlayer.WinCount = WinCount;
                            if (WinCount > 0)
                            {
                                FPlayer.IsWin = true;
                            }
                        }
                        else
                        {
                            Debug.LogError("Player is null :Viewseat:" + ViewSeat);
                        }
                    }

                    // Example with payTime 5: 5 s or less left goes straight to PayChipToPlayers.
                    // More than 5 s and up to 9 s starts by moving losing chips. More than 9 s
                    // starts at ResultState.
                    if (TimeToNextState <= payTime)
                    {
                        var state = PayChipToPlayers.Instance;
                        ChangeState(state);
                    }
                    else if (TimeToNextState <= (payTime + 4))
                    {
                        ChangeState(MoveLoseChipToLoseBankState.Instance);
                    }
                    else
                    {
                        var state = ResultState.Instance;
                        ChangeState(state);
                    }
                    break;
            }
        }

        private void HandlerFreeTimeBeginEvent(IEvent _Args)
        {
            // The start of the free phase only hides the text tip.
            TextTip.Instance.StartHide();
        }

        private void HandlerBetBeginEvent(IEvent _Args)
        {
            // Only raises the flag. Nothing in this class clears it.
            ReadyBet = true;
        }

        private void HandlerGameActionBet(IEvent _Args)
        {
            // The player's total bet and money update at once. Drawing the chips waits in the
            // queue outside BetState, and during BetState it happens immediately.
            PlayerBetEvent _S_Event = _Args as PlayerBetEvent;

            int LogicSeat = _S_Event.BetInfo.LogicSeat;
            PlayerRoulette _Player = GetPlayerByLogicSeat(LogicSeat);
            _Player.TotalBet = _S_Event.TotalBet;
            _Player.Money = _S_Event.Money;
            if (!IsBetstate)
            {
                HNLogger.Log("其他玩家下注延时处理");
                m_DefferedBets.Add(_S_Event.BetInfo);
            }
            else
            {
                ProcessBetFromEvent(false, _S_Event.BetInfo);
            }
        }

        /// <summary>
        /// Each bet goes to its player's CreateBets. A player marked as left is logged but still
        /// processed, and a cell type with no table cell skips only that bet.
        /// </summary>
        private void ProcessBetFromEvent(bool _InstantBets, params PlayerBetInfo[] _Bets)
        {
            if (_Bets == null)
            {
                return;
            }
            HNLogger.Log("处理 其他玩家下注", "Zalnevel", "ProcessBetFromEvent");
            for (int i = 0; i < _Bets.Length; ++i)
            {
                var _BetInfo = _Bets[i];
                PlayerRoulette _Player = GetPlayerByLogicSeat(_BetInfo.LogicSeat);
                if (_Player != null)
                {
                    if (_Player.Leave)
                    {
                        Debug.LogError("玩家已经离开");
                    }

                    Cell _Cell = FindCellWithType(_BetInfo.Cell);

                    if (_Cell == null)
                    {
                        HNLogger.Log("Cant find cell: " + _BetInfo.Cell);
                    }
                    else
                    {
                        _Player.CreateBets(_InstantBets, new BetInfo(_BetInfo.Amount, _BetInfo.Cell));
                    }

                }
            }
        }

        private void HandlerGameSpinEvent(IEvent _Args)
        {
            BeginSpinEvent _S_Event = _Args as BeginSpinEvent;
            // The server's result replaces Result before the track is chosen.
            Result = _S_Event.Result;
            ChangeSpinState();
        }

        public void ChangeSpinState()
        {
            // With no track found, nothing changes state and the machine stays where it is.
            PrepareForStartOtherSpin(Result);
            if (CurrentTrackDesc == null)
            {
                return;
            }
            float animDuration = CurrentTrackDesc.FreeSpinDuration;
            // A positive FreeSpinDuration first loops the ball for that long. Otherwise the track
            // animation plays straight away for its own duration.
            if (animDuration > 0.0f)
            {
                LoopSpinState.Instance.SetDuraTime(animDuration);
                ChangeState(LoopSpinState.Instance);
            }
            else
            {
                animDuration = CurrentTrackDesc.Track.AnimationDuration;
                DoSpinState.Instance.SetDuraTime(animDuration);
                ChangeState(DoSpinState.Instance);
            }
        }

        /// <summary>
        /// 显示中奖结果
        /// </summary>
        /// <param name="_Args"></param>
        private void HandlerShowResultEvent(IEvent _Args)
        {
            // Copies the win amount and money for each of six logic seats. IsWin is only ever set
            // to true here, never cleared.
            BeginRewardEvent _S_Event = _Args as BeginRewardEvent;


            for (int i = 0; i < 6; i++)
            {
                int ViewSeat = GameLogicTable.Instance.LogicToViewSeatNo(i);
                PlayerRoulette _Player = GetPlayer(ViewSeat);
                _Player.WinCount = _S_Event.PlayerWinCount[i];
                _Player.Money = _S_Event.PlayerMoney[i];
                if (_Player.WinCount > 0)
                {
                    _Player.IsWin = true;
                }
            }
        }
        #endregion

        public Cell FindCellWithType(CellType _type)
        {
            // Linear search. The first cell with the type wins, and null comes back when none
            // matches.
            foreach (var item in CellObjectsList)
            {
                if (item.Type == _type)
                {
                    return item;
                }
            }
            return null;
        }

        public List<Cell> GetHitCells()
        {
            // Keeps the table cells whose type is in the hit list for Result. The order follows
            // CellObjectsList, not the hit list.
            List<CellType> HitCellTypes = GetHitCellTypes(Result);
            //获取场上所有被命中的Cell
            List<Cell> HitCells = new List<Cell>();

            for (int i = 0; i < CellObjectsList.Count; i++)
            {
                Cell item = CellObjectsList[i];
                if (HitCellTypes.Contains(item.Type))
                {
                    HitCells.Add(item);
                }
            }
            return HitCells;
        }

        /// <summary>
        /// 统计数据中奖CellType类型
        /// </summary>
        /// <param name="WinResult"></param>
        /// <returns></returns>
        public List<CellType> GetHitCellTypes(CellType WinResult)
        {
            // The result always comes first. Numbers 1 to 36 add a colour, parity, line, half and
            // dozen cell. ZERO, Number00 and any other type match no case and return only
            // themselves. Example: Number14 yields Number14, RED, EVEN, LINE_2, FROM_1_TO_18,
            // SECOND_TWELEVE.
            List<CellType> result = new List<CellType>();
            result.Add(WinResult);
            // Pattern in the cases: LINE_3 holds 1, 4, 7 and so on, LINE_2 holds 2, 5, 8, and
            // LINE_1 holds 3, 6, 9. The dozens are 1-12, 13-24 and 25-36, and the halves are 1-18
            // and 19-36.
            switch (WinResult)
            {
                case CellType.Number1:
                    result.Add(CellType.RED);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_3);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.FIRST_TWELEVE);

                    break;
                case CellType.Number2:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_2);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.FIRST_TWELEVE);
                    break;
                case CellType.Number3:
                    result.Add(CellType.RED);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_1);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.FIRST_TWELEVE);

                    break;
                case CellType.Number4:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_3);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.FIRST_TWELEVE);
                    break;
                case CellType.Number5:
                    result.Add(CellType.RED);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_2);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.FIRST_TWELEVE);

                    break;
                case CellType.Number6:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_1);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.FIRST_TWELEVE);
                    break;
                case CellType.Number7:
                    result.Add(CellType.RED);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_3);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.FIRST_TWELEVE);

                    break;
                case CellType.Number8:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_2);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.FIRST_TWELEVE);

                    break;
                case CellType.Number9:
                    result.Add(CellType.RED);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_1);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.FIRST_TWELEVE);
                    break;
                case CellType.Number10:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_3);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.FIRST_TWELEVE);

                    break;
                case CellType.Number11:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_2);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.FIRST_TWELEVE);
                    break;
                case CellType.Number12:
                    result.Add(CellType.RED);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_1);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.FIRST_TWELEVE);

                    break;
                case CellType.Number13:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_3);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.SECOND_TWELEVE);

                    break;
                case CellType.Number14:
                    result.Add(CellType.RED);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_2);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.SECOND_TWELEVE);
                    break;
                case CellType.Number15:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_1);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.SECOND_TWELEVE);

                    break;
                case CellType.Number16:
                    result.Add(CellType.RED);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_3);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.SECOND_TWELEVE);

                    break;
                case CellType.Number17:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_2);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.SECOND_TWELEVE);
                    break;
                case CellType.Number18:
                    result.Add(CellType.RED);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_1);
                    result.Add(CellType.FROM_1_TO_18);
                    result.Add(CellType.SECOND_TWELEVE);

                    break;
                case CellType.Number19:
                    result.Add(CellType.RED);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_3);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.SECOND_TWELEVE);

                    break;
                case CellType.Number20:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_2);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.SECOND_TWELEVE);
                    break;
                case CellType.Number21:
                    result.Add(CellType.RED);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_1);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.SECOND_TWELEVE);

                    break;
                case CellType.Number22:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_3);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.SECOND_TWELEVE);

                    break;
                case CellType.Number23:
                    result.Add(CellType.RED);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_2);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.SECOND_TWELEVE);
                    break;
                case CellType.Number24:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_1);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.SECOND_TWELEVE);

                    break;
                case CellType.Number25:
                    result.Add(CellType.RED);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_3);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.THIRD_TWELEVE);

                    break;
                case CellType.Number26:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_2);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.THIRD_TWELEVE);
                    break;
                case CellType.Number27:
                    result.Add(CellType.RED);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_1);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.THIRD_TWELEVE);

                    break;
                case CellType.Number28:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_3);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.THIRD_TWELEVE);

                    break;
                case CellType.Number29:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_2);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.THIRD_TWELEVE);
                    break;
                case CellType.Number30:
                    result.Add(CellType.RED);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_1);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.THIRD_TWELEVE);

                    break;
                case CellType.Number31:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_3);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.THIRD_TWELEVE);

                    break;
                case CellType.Number32:
                    result.Add(CellType.RED);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_2);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.THIRD_TWELEVE);
                    break;
                case CellType.Number33:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_1);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.THIRD_TWELEVE);

                    break;
                case CellType.Number34:
                    result.Add(CellType.RED);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_3);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.THIRD_TWELEVE);

                    break;
                case CellType.Number35:
                    result.Add(CellType.BLACK);
                    result.Add(CellType.ODD);
                    result.Add(CellType.LINE_2);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.THIRD_TWELEVE);
                    break;
                case CellType.Number36:
                    result.Add(CellType.RED);
                    result.Add(CellType.EVEN);
                    result.Add(CellType.LINE_1);
                    result.Add(CellType.FROM_19_TO_36);
                    result.Add(CellType.THIRD_TWELEVE);

                    break;

            }
            return result;
        }

        public void PlayResult()
        {

            // Voice clip names are double_zero, zero, or the number as two digits.
            string voiceName = string.Empty;
            if (this.Result == CellType.Number00)
            {
                // 00
                voiceName = "double_zero";
            }
            else if (this.Result == CellType.ZERO)
            {
                voiceName = "zero";
            }
            else
            {
                // Formats the enum's integer value with two digits, so 7 becomes "07".
                voiceName = ((int)this.Result).ToString("00");
            }
            if (!string.IsNullOrEmpty(voiceName))
            {

                // Parity is computed before the colour check, but green results never use it.
                bool isOdd = ZalnevelUtils.isOdd(this.Result);

                string result2 = isOdd ? "odd" : "even";
                HNLogger.Log("voice name:" + voiceName, "Roulette", "PlayResult");
                AudioClip _Audio = HNSingleton<ResourceCacheManager>.Instance.GetAudio(voiceName, 0);
                AudioClip resultRedOrBlackAudio = null;
                AudioClip resultOddOrEvenAudio = null;
                // Green results play only the number clip. Other results play the number, colour
                // and odd/even clips in one sequence.
                if (ZalnevelUtils.GetCellColor(this.Result) == CellColor.Green)
                {
                    HNBehaviourSingleton<HNAudioManager>.Instance.Play(_Audio, false, 0f);

                }
                else
                {
                    resultOddOrEvenAudio = HNSingleton<ResourceCacheManager>.Instance.GetAudio(result2, 0);
                    if (ZalnevelUtils.GetCellColor(this.Result) == CellColor.Black)
                    {
                        resultRedOrBlackAudio = HNSingleton<ResourceCacheManager>.Instance.GetAudio("black", 0);
                    }
                    else if (ZalnevelUtils.GetCellColor(this.Result) == CellColor.Red)
                    {
                        resultRedOrBlackAudio = HNSingleton<ResourceCacheManager>.Instance.GetAudio("red", 0);
                    }
                    // A colour other than black or red leaves the middle clip null in this
                    // sequence.
                    HNBehaviourSingleton<HNAudioManager>.Instance.PlaySequence(new AudioClip[] { _Audio, resultRedOrBlackAudio, resultOddOrEvenAudio });

                }
            }
        }

        public void ChangeState(State<Roulette> state)
        {
            // Logs the requested state, then hands it to the machine.
            HNLogger.Log("ChangeState:" + state.ToString());
            machine.ChangeState(state);
        }

        /// <summary>
        ///  获取所有下注
        /// </summary>
        /// <returns></returns>
        public List<Chip> ParseBets()
        {
            // Gathers every cell's chips before emptying the cell with false. The returned list
            // therefore holds every chip the cells had.
            List<Chip> _Chips = new List<Chip>();

            for (int i = 0; i < CellObjectsList.Count; ++i)
            {
                Cell _Cell = CellObjectsList[i];
                _Chips.AddRange(_Cell.Chips);
                _Cell.Clear(false);
            }

            return _Chips;
        }


        public bool GetChipTray(PlayerRoulette _Player, ref GUIChipTray _Tray)
        {
            // Returns false for a null or departed player, and for a view seat outside 0 to 6.
            // _Tray is written only on success, so callers must check the result.
            if (_Player == null || _Player.Leave)
            {
                return false;
            }
            if (_Player.ViewSeat < 0 || _Player.ViewSeat > 6)
            {
                HNLogger.LogError(string.Format("Couldn't find tray for player with index: {0}", _Player.ViewSeat));
                return false;
            }

            _Tray = _Player.GUIChipTray;
            return true;
        }

        public PlayerRoulette GetPlayerByLogicSeat(int LogicSeat)
        {
            // Maps the logic seat to a view seat and indexes Players. A seat with no player object
            // returns null.
            int ViewSeat = GameLogicTable.Instance.LogicToViewSeatNo(LogicSeat);
            return GetPlayer(ViewSeat);
        }
    }
}
