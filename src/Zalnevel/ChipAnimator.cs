/*
 * Keeps track of the roulette table's chips and runs the bank animations. At startup it builds
 * payout and lose chip stacks from named child objects, and it records each player's chips in
 * Group objects. It queues bet and change (denomination-splitting) requests for another component
 * to pull: bet requests come from the PlayBetAnimation overloads and AddChipsWithoutAnimation and
 * leave through NextAnimatedBet, and change requests come from PlayChangeAnimation and are turned
 * into a new Group of placed chips by NextChangeRequest. Amounts are split into chip types by
 * ChangeChips, a recursive search over denomination counts taken from GameLogicTable. Cell chip
 * visibility switches between own and general chips, either at once or once in LateUpdate, and
 * Awake must run before any bank lookup because those lookups index the lists it fills.
 */
namespace Zalnevel
{
    using DG.Tweening;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Tools;
    using UnityEngine;

    /// <summary>
    /// Exposes a single scene-wide instance through Instance. Most helpers reach the table through
    /// Roulette.Instance rather than through fields of this class.
    /// </summary>
    public class ChipAnimator : MonoBehaviour 
    {
        #region 枚举 & 常量 & 类
        public const string OWN_CHIPS_LABEL_COLOR = "white";
        public const string OPP_CHIPS_LABEL_COLOR = "black";
        /// <summary>
        /// Capacity of each payout stack and each lose stack, and also the number of chips placed
        /// on each payout stack in Start.
        /// </summary>
        public const int MAX_CHIPS_IN_STACK_NUM = 20;
        /// <summary>
        /// Number of chips added to a payout stack when EablePayBankTopLable finds it holding fewer
        /// than five.
        /// </summary>
        public const int MAX_CHIPS_IN_STACK_NUM_IN_BANK = 10;

        private const int MIN_CHIPS_IN_STACK_NUM = 20;
        private const int STACK_ROWS_MAX = 15;
        private const int MAX_STACK_NUM = 20;

        #endregion

        #region 变量

        #region 公开的

        /// <summary>
        /// Assigned in Awake, so it stays null until this component has woken, and a second
        /// instance would replace the first.
        /// </summary>
        public static ChipAnimator Instance;

        public List<Group> Groups { get { return m_Groups; } }

        public Transform NotWinChipsPlace;

        /// <summary>
        /// Inverse view of m_ChipAppearenceIsBusy, so setting this to false marks chip appearance
        /// as busy. No other member of this class reads that flag.
        /// </summary>
        public bool CanReorderChips
        {
            get { return !m_ChipAppearenceIsBusy; }
            set { m_ChipAppearenceIsBusy = !value; }
        }

        /// <summary>
        /// Cached result of the latest NeedToFadeChips call; false until that method has run once.
        /// </summary>
        public bool LastNeedToFadeValue { get; private set; }

        #endregion

        #region 私有的


        /// <summary>
        /// One Group per owner, created lazily by GetGroupByPlayer and appended in creation order
        /// until Sort reorders the list.
        /// </summary>
        private List<Group> m_Groups = new List<Group>();

        /// <summary>
        /// FIFO of change requests from PlayChangeAnimation, drained one per call by
        /// NextChangeRequest.
        /// </summary>
        private Queue<AnimateBetDesc> m_ChangeRequests = new Queue<AnimateBetDesc>();
        /// <summary>
        /// FIFO of bet requests from both PlayBetAnimation overloads and AddChipsWithoutAnimation,
        /// drained one per call by NextAnimatedBet.
        /// </summary>
        private Queue<AnimateBetDesc> m_AnimatedBetRequests = new Queue<AnimateBetDesc>();

        private bool m_ChipAppearenceIsBusy = false;

        /// <summary>
        /// Set by a deferred reorder call and consumed in LateUpdate, so several deferred calls in
        /// one frame produce a single reorder.
        /// </summary>
        private bool m_ReorderRequest = false;

        /// <summary>
        /// Emptied only by Clear, which first clears every Group it holds.
        /// </summary>
        private List<Group> m_Change = new List<Group>();

        /// <summary>
        /// Chips registered by RepeatChip. ClearRepeatChips removes them from the table, but the
        /// list itself is emptied only by Clear.
        /// </summary>
        List<Chip> m_RepeatChips = new List<Chip>();

        #endregion

        #region 筹码堆

        /// <summary>
        /// Payout stacks added in Awake in the order red, green, blue, yellow, purple. Index 0
        /// (red) is the fallback for type lookups that find no match.
        /// </summary>
        public List<BankPlaceDesc> m_BankPayoutPlaces = new List<BankPlaceDesc>();
        /// <summary>
        /// One lose stack per entry of ZalnevelUtils.ChipTypes, added in Awake in that order.
        /// </summary>
        public List<BankPlaceDesc> LoseStacks = new List<BankPlaceDesc>();

        public Transform PayChipsPlace;

        /// <summary>
        /// Visibility mode kept for the deferred reorder; the last deferred call made in a frame
        /// wins.
        /// </summary>
        private bool m_ShowOpponentsChipsRequest = true;

        #endregion

        #endregion

        #region 方法

        #region Unity级

        void OnDestroy()
        {

        }

        void Awake()
        {
            // Instance is published before the child lookups. Each FindChild below needs the named
            // child to exist, or the following .gameObject access throws.
            Instance = this;
            Transform payBankPlacesTransform = transform.FindChild("PayoutBankPlaces");

            PayChipsPlace = transform.FindChild("PayChipsPlace");

            // Each payout stack is a ChipStack component added at runtime to a child of
            // PayoutBankPlaces. Its chips are created later in Start by CreatBankChips.
            ChipStack o_red_stack = payBankPlacesTransform.FindChild("own_red").gameObject.AddComponent<ChipStack>();
            m_BankPayoutPlaces.Add(new BankPlaceDesc(ChipType.Red, o_red_stack));

            ChipStack o_green_stack = payBankPlacesTransform.FindChild("own_green").gameObject.AddComponent<ChipStack>();
            m_BankPayoutPlaces.Add(new BankPlaceDesc(ChipType.Green, o_green_stack));

            ChipStack o_blue_stack = payBankPlacesTransform.FindChild("own_blue").gameObject.AddComponent<ChipStack>();
            m_BankPayoutPlaces.Add(new BankPlaceDesc(ChipType.Blue, o_blue_stack));

            ChipStack o_yellow_stack = payBankPlacesTransform.FindChild("own_yellow").gameObject.AddComponent<ChipStack>();
            m_BankPayoutPlaces.Add(new BankPlaceDesc(ChipType.Yellow, o_yellow_stack));

            ChipStack o_purple_stack = payBankPlacesTransform.FindChild("own_purple").gameObject.AddComponent<ChipStack>();
            m_BankPayoutPlaces.Add(new BankPlaceDesc(ChipType.Purple, o_purple_stack));

            Transform loseBankPlacesTransform = transform.FindChild("LoseStacks");

            // One lose stack per entry of ZalnevelUtils.ChipTypes; each child object must be
            // named exactly like the enum value.
            foreach (var chiptype in ZalnevelUtils.ChipTypes)
            {
                ChipStack stack = loseBankPlacesTransform.FindChild(chiptype.ToString()).gameObject.AddComponent<ChipStack>();
                // Lose stacks keep full scale, do not cache an invisible chip, and hold up to
                // MAX_CHIPS_IN_STACK_NUM chips.
                stack.ScaleSmall = false;
                stack.CacheInvisibleChip = false;
                stack.MaxCount = MAX_CHIPS_IN_STACK_NUM;
                LoseStacks.Add(new BankPlaceDesc(chiptype, stack));
            }

            NotWinChipsPlace = this.transform.FindChild("NotWinChipsPlace");
        }

        void Start()
        {
            // Start runs after this object's Awake, so the payout stacks already exist when they
            // are filled.
            CreatBankChips();
        }

        /// <summary>
        /// Configures each payout stack like the lose stacks and fills it with
        /// MAX_CHIPS_IN_STACK_NUM chips of its own type, giving the bank a visible column to pay
        /// from.
        /// </summary>
        void CreatBankChips()
        {
            for (int i = 0; i < m_BankPayoutPlaces.Count; i++)
            {
                BankPlaceDesc place = m_BankPayoutPlaces[i];
                ChipStack stack = place.Place;
                stack.CacheInvisibleChip = false;
                stack.ScaleSmall = false;
                stack.MaxCount = MAX_CHIPS_IN_STACK_NUM;
                stack.AddChipWithType(place.Type, MAX_CHIPS_IN_STACK_NUM);
            }
        }

        /// <summary>
        /// Tweens a lost chip onto the lose stack that matches its type, after delay seconds and
        /// over Duration seconds.
        /// </summary>
        public void AddLoseChipWithTween(Chip chip, float Duration, float delay)
        {
            // 如果为无效筹码，立即移除该筹码
            if (chip.Type == ChipType.Unknown)
            {
                chip.Remove();
                return;
            }

            // GetLoseChipStack falls back to the first lose stack for a type it does not hold.
            ChipStack chipStack = GetLoseChipStack(chip.Type);
            chipStack.AddChipWithTween(chip, Duration, delay, false);
        }

        /// <summary>
        /// Flies every chip of every lose stack onto the payout stack of the same type and removes
        /// each chip when its tween ends. The total length of the sequence is returned through
        /// duration so the caller can wait for it.
        /// </summary>
        public void MoveChipFromLoseBankToPayBank(out float duration)
        {
            duration = 0f;
            float startTime = 0f;
            // Each chip flies for 0.1 seconds. The next chip of the same type starts 0.05 seconds
            // later, plus half of the previous chip's end time.
            float animaDuration = 0.1f;
            float animaDelay = 0.05f;
            float lastChipAnimaDelay = 0f;
            float maxAnimaDelay = 0f;
            foreach (var chiptype in ZalnevelUtils.ChipTypes)
            {
                ChipStack loseBank = GetLoseChipStack(chiptype);
                ChipStack payBank = GetPayChipStack(chiptype);
                // The count is read before the loop because RemoveTopChip shrinks the stack inside
                // it.
                int animatedChipNum = loseBank.Count;
                // All chips of this type fly to one point, the payout stack's top chip, so that
                // stack must hold at least one chip.
                Vector3 payChipPos = payBank.TopChip.transform.position;
                for (int j = 0; j < animatedChipNum; j++)
                {
                    // lastChipAnimaDelay carries over between chip types. With three chips of the
                    // first type, they start at 0, 0.05+0.05=0.1 and 0.1+0.1=0.2 and the last ends
                    // at 0.3; the next type's first chip then starts at 0+0.3*0.5=0.15.
                    startTime = animaDelay * j + lastChipAnimaDelay * 0.5f;
                    Chip chip = loseBank.RemoveTopChip();
                    // If the stack runs out early the loop stops, and the end time reached so far
                    // is kept.
                    if (null == chip)
                        break;
                    // Labels are hidden so the chips show no value text while they fly.
                    chip.LabelDisabled = true;
                    chip.transform.DOMove(payChipPos, animaDuration).SetDelay(startTime).OnComplete(chip.Remove);

                    lastChipAnimaDelay = startTime + animaDuration;
                }
                if (maxAnimaDelay < lastChipAnimaDelay)
                {
                    maxAnimaDelay = lastChipAnimaDelay;
                }
                loseBank.Release(false);
            }
            // duration is the largest end time seen across all types; in the example above it is
            // at least 0.3 seconds.
            duration = maxAnimaDelay;
        }

        /// <summary>
        /// Applies a deferred reorder once per frame, after Update, using the most recently
        /// requested visibility mode, then clears the request.
        /// </summary>
        void LateUpdate()
        {
            if (m_ReorderRequest)
            {
                ReorderActiveCellChipsByOwnerInner(m_ShowOpponentsChipsRequest);
                m_ReorderRequest = false;
            }
        }

        #endregion

        #region public方法

        /// <summary>
        /// Switches every cell between its own and its general chips, but only when NeedToFadeChips
        /// reports that some cell holds chips other than its own; otherwise nothing changes. The
        /// check goes through Roulette.Instance.ChipAnimator and also refreshes
        /// LastNeedToFadeValue.
        /// </summary>
        public void SetStacksVisibility(bool _ShowOpponentsChips)
        {
            if (Roulette.Instance.ChipAnimator.NeedToFadeChips())
            {
                foreach (var cell in Roulette.Instance.CellObjectsList)
                {
                    // Showing opponents shows the general stacks and hides the own stacks; the
                    // other branch does the reverse.
                    if (_ShowOpponentsChips)
                    {
                        cell.HideOwnChips();
                        cell.ShowGeneralChips();
                    }
                    else
                    {
                        cell.ShowOwnChips();
                        cell.HideGeneralChips();
                    }
                }
            }
        }

        /// <summary>
        /// 是不是需要淡入/淡出筹码
        /// </summary>
        public bool NeedToFadeChips()
        {
            // Returns true if any cell fails ThereAreOnlyOwnChips, and false for an empty cell
            // list. Every cell is checked, because that call runs before the OR is evaluated.
            bool result = false;
            for (int i = 0; i < Roulette.Instance.CellObjectsList.Count; i++)
            {
                Cell cell = Roulette.Instance.CellObjectsList[i];
                bool allAreOwnChips = cell.ThereAreOnlyOwnChips();
                result = result || !allAreOwnChips;
            }
            LastNeedToFadeValue = result;
            return result;
        }

        public void Link(PlayerRoulette _Owner, Chip _chip, bool _LoseChipsGroup = false)
        {
            // Creates the owner's Group if needed and links the chip into it by cost. The lose
            // flag applies to the whole Group and replaces any earlier value.
            Group group2 = GetGroupByPlayer(_Owner);
            group2.LoseChips = _LoseChipsGroup;
            group2.Link(_chip.Cost, _chip, false);
        }

        public void Clear()
        {
            // Resets all tracking: groups and change groups are cleared and then dropped, and both
            // request queues are emptied without being processed. The repeat list is also emptied
            // without removing its chips from the table.
            foreach (Group current in this.m_Groups)
            {
                current.Clear();
            }
            this.m_Groups.Clear();
            foreach (Group current2 in this.m_Change)
            {
                current2.Clear();
            }
            this.m_Change.Clear();
            m_ChangeRequests.Clear();
            m_AnimatedBetRequests.Clear();
            this.m_RepeatChips.Clear();
        }

        /// <summary>
        /// 清除某个玩家筹码
        /// </summary>
        public void ClearGroup(PlayerRoulette _Owner)
        {
            // Matches groups by LogicSeat rather than by reference and skips ownerless groups. If
            // several groups share a seat, only the last one found is cleared and removed. _Owner
            // must not be null.
            Group gr = null;
            foreach (Group current in this.Groups)
            {
                if (current.Owner != null && current.Owner.LogicSeat == _Owner.LogicSeat)
                {
                    gr = current;
                }
            }
            if (gr != null)
            {
                gr.Clear();
                this.Groups.Remove(gr);
            }
        }

        public void FadeOut(float phase)
        {
            // Below a phase of 1 this only hides the labels of chips still held in group stacks.
            // At 1 or above each group is cleared first, so the label pass only touches chips left
            // in its stacks.
            if (this.m_Groups == null)
            {
                return;
            }
            foreach (Group current in this.m_Groups)
            {
                if (phase >= 1f)
                {
                    current.Clear();
                }
                if (current.Stacks != null)
                {
                    foreach (Stack current2 in current.Stacks.Values)
                    {
                        if (current2.Chips != null)
                        {
                            foreach (Chip current3 in current2.Chips)
                            {
                                if (!(current3 == null))
                                {
                                    current3.LabelDisabled = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Sort()
        {
            // Puts ownerless groups first, then owned groups by descending Wins, and the local
            // player's group last.
            this.m_Groups.Sort(CompareGroupsByWins);
        }

        /// <summary>
        /// 找到制定玩家的筹码分组信息
        /// </summary>
        public Group GetGroupByPlayer(PlayerRoulette _Player)
        {
            // Owners are matched by reference, so a null _Player matches an ownerless group. When
            // no group matches, a new one is created for that owner.
            for (int i = 0; i < this.m_Groups.Count; i++)
            {
                Group current = this.m_Groups[i];
                if (current.Owner == _Player)
                {
                    return current;
                }
            }
            // A new group gets an empty stack map and is appended, so later lookups return this
            // same instance.
            Group group = new Group();
            group.Owner = _Player;
            group.Stacks = new Dictionary<long, Stack>();
            this.m_Groups.Add(group);
            return group;
        }

        public Group GetBestNonCompleteGroup()
        {
            // Returns the incomplete group with the highest Wins. On a tie the earlier group in
            // m_Groups is kept, and the result is null when there are no incomplete groups.
            Group result = null;
            foreach (Group current in this.m_Groups)
            {
                if (!current.Complete)
                {
                    if (result == null || current.Wins > result.Wins)
                    {
                        result = current;
                    }
                }
            }
            return result;
        }

        public Vector3 GetPayoutPlace(PlayerRoulette _Player)
        {
            return _Player.PayPlace.position;
        }

        public Vector3 GetPayoutPlace(int ViewSeat)
        {
            // Seats 0 to 5 map to that player's pay place. Any other seat falls back to
            // GetLoseChipPlace with Unknown; since no payout stack has that type, this gives the
            // first payout stack (red).
            if (ViewSeat < 0 || ViewSeat >= 6)
            {
                return GetLoseChipPlace(ChipType.Unknown, true);
            }
            // The player found for a valid seat must not be null, because GetPayoutPlace reads its
            // PayPlace.
            PlayerRoulette player = Roulette.Instance.GetPlayer(ViewSeat);
            return GetPayoutPlace(player);
        }

        public Vector3 GetLoseChipPlace(ChipType _type, bool _OpponentsChips = false)
        {
            // Searches the payout stacks, not LoseStacks, and returns the position of the stack
            // holding _type. An unmatched type yields the first payout stack's position.
            for (int i = 0; i < this.m_BankPayoutPlaces.Count; i++)
            {
                BankPlaceDesc bankPlaceDesc = this.m_BankPayoutPlaces[i];
                if (bankPlaceDesc.Type == _type)
                {
                    return bankPlaceDesc.Place.transform.position;
                }
            }
            return this.m_BankPayoutPlaces[0].Place.transform.position;
        }

        #region 移除筹码

        /// <summary>
        /// 清除当前玩家的筹码
        /// </summary>
        public void RemoveChipsForPlayer(PlayerRoulette _Player)
        {
            // Nothing is removed outside the betting state. Null entries in the owner's chip list
            // are skipped.
            if (Roulette.Instance.IsBetstate)
            {
                for (int i = 0; i < Roulette.Instance.CellObjectsList.Count; i++)
                {
                    Cell cell = Roulette.Instance.CellObjectsList[i];
                    List<Chip> chips = cell.GetChipsByOwner(_Player);
                    if (chips != null && chips.Count > 0)
                    {
                        for (int j = 0; j < chips.Count; j++)
                        {
                            Chip chip = chips[j];
                            if (chip != null)
                            {
                                chip.Remove();
                            }
                        }
                    }
                }
            }
        }

        #endregion

        public static float GetBaseY()
        {
            // Fixed height that GetChipPosInLoseBank uses for the bank positions it returns.
            return 6.56f;
        }

        public void ReorderActiveCellChips(bool _Immidiate)
        {
            // Uses the table's current ShowOpponentsChips setting.
            ReorderActiveCellChipsByOwner(Roulette.Instance.ShowOpponentsChips, _Immidiate);
        }

        public void ReorderActiveCellChipsByOwner(bool _ShowOpponentsChips, bool _Immidiate)
        {
            // A non-immediate call only records the request. LateUpdate applies it, so a call made
            // during Update takes effect at the end of the same frame.
            if (!_Immidiate)
            {
                m_ReorderRequest = true;
                m_ShowOpponentsChipsRequest = _ShowOpponentsChips;
            }
            else
            {
                ReorderActiveCellChipsByOwnerInner(_ShowOpponentsChips);
            }
        }

        public void RepeatChip(Chip _RepeatChip, PlayerRoulette _Player, Cell _Cell, long _Money)
        {
            // Registers the chip for a later ClearRepeatChips and queues a bet of _Money on _Cell
            // for _Player without animation.
            m_RepeatChips.Add(_RepeatChip);
            AddChipsWithoutAnimation(_Player, _Cell, _Money, false, 0L);
        }

        /// <summary>
        /// 清楚 当前回合 以待创建的 临时筹码
        /// </summary>
        public void ClearRepeatChips()
        {
            // For each registered chip that still exists, an owner who has not left is told about
            // the bet the chip stood for, as its cost and cell type. The chip is then removed from
            // the table.
            foreach (Chip m_RepeatChip in m_RepeatChips)
            {
                if (m_RepeatChip != null)
                {
                    if (m_RepeatChip.Owner != null && !m_RepeatChip.Owner.Leave)
                    {
                        m_RepeatChip.Owner.OnRepeatChip(new BetInfo[]
					    {
						    new BetInfo(m_RepeatChip.Cost, m_RepeatChip.Cell.Type)
					    });
                    }
                    m_RepeatChip.Remove();
                }
            }
        }

        /// <summary>
        /// 播放 筹码打赏动画
        /// </summary>
        /// <param name="_Source">飞向桌面上的筹码位置</param>
        /// <param name="_ChipType">筹码类型</param>
        /// <param name="_Change">补充提示金额 </param>
        /// <param name="_Bets">打赏列表信息</param>
        public void PlayBetAnimation(PlayerRoulette _Player, Vector3 _Source, ChipType _ChipType, float _Delay, bool _PayFromPlayerPlace, float _Duration, bool _PlaySound, long _Change, params BetInfo[] _Bets)
        {
            // Each BetInfo becomes a separate queued request. All of them share the same source,
            // chip type, delay, duration, sound flag and _Change.
            for (int i = 0; i < _Bets.Length; i++)
            {
                BetInfo _Bet = _Bets[i];
                Cell cell = Roulette.Instance.FindCellWithType(_Bet.Cell);
                PlayBetAnimation(_Player, _Bet.Amount, cell, _Source, _ChipType, _Delay, _PayFromPlayerPlace, _Duration, _PlaySound, _Change);
            }
        }

        public void AddChipsWithoutAnimation(PlayerRoulette _Player, Cell _Cell, long _Money, bool _PlaySound = false, long _Change = 0)
        {
            // The chip starts at the cell itself with zero delay and duration, and
            // ChipType.Unknown is passed as the bet chip.
            PlayBetAnimation(_Player, _Money, _Cell, _Cell.transform.position, ChipType.Unknown, 0f, false, 0f, _PlaySound, _Change);
        }

        /// <summary>
        /// 监测筹码动画信息
        /// </summary>
        public void PlayBetAnimation(PlayerRoulette _Owner, long _Amount, Cell _Cell, Vector3 _Source, ChipType _BetChip, float _Delay, bool _PayFromPlayerPlace, float _Duration, bool _PlaySound, long _Change = 0)
        {
            // Only queues the request; nothing is animated here. The consumer pulls requests in
            // FIFO order with NextAnimatedBet.
            AnimateBetDesc animateBetDesc = new AnimateBetDesc();
            animateBetDesc.BetAmount = _Amount;
            animateBetDesc.TargetCell = _Cell;
            animateBetDesc.Owner = _Owner;
            animateBetDesc.Source = _Source;
            animateBetDesc.BetChip = _BetChip;
            animateBetDesc.Delay = _Delay;
            animateBetDesc.PayFromPlayerPlace = _PayFromPlayerPlace;
            animateBetDesc.Duration = _Duration;
            animateBetDesc.PlaySound = _PlaySound;
            animateBetDesc.Change = _Change;
            m_AnimatedBetRequests.Enqueue(animateBetDesc);
            HNLogger.Log("BetAnimation 筹码动画进栈:" + animateBetDesc.ToString(), null, null);
        }


        /// <summary>
        /// 播放筹码兑换 动画
        /// </summary>
        public void PlayChangeAnimation(PlayerRoulette _Owner, long _Amount, Cell _Cell, bool _FromTheStackTop, Vector3 _ChangeSource = default(Vector3), List<ChipType> _CustomCHips = null)
        {
            // Queues a change request with sound on and no delay. When _CustomCHips is null,
            // NextChangeRequest later computes the chips from _Amount with ChangeChips.
            AnimateBetDesc animateBetDesc = new AnimateBetDesc();
            animateBetDesc.BetAmount = _Amount;
            animateBetDesc.TargetCell = _Cell;
            animateBetDesc.Owner = _Owner;
            animateBetDesc.TopOfStack = _FromTheStackTop;
            animateBetDesc.Delay = 0f;
            animateBetDesc.PlaySound = true;
            animateBetDesc.ChangeSource = _ChangeSource;
            animateBetDesc.CustomChips = _CustomCHips;
            m_ChangeRequests.Enqueue(animateBetDesc);
            HNLogger.Log("ChangeAnimation 筹码动画进栈:" + animateBetDesc.ToString(), null, null);
        }

        /// <summary>
        /// 从栈中弹出打赏动画
        /// </summary>
        public AnimateBetDesc NextAnimatedBet()
        {
            // Returns null when nothing is queued, so callers can poll it each frame.
            if (m_AnimatedBetRequests.Count == 0)
            {
                return null;
            }
            AnimateBetDesc animateBetDesc = m_AnimatedBetRequests.Dequeue();
            HNLogger.Log("BetAnimation 筹码动画出栈:" + animateBetDesc.ToString(), null, null);
            return animateBetDesc;
        }

        /// <summary>
        /// 创建 筹码 兑换筹码
        /// </summary>
        public Group NextChangeRequest()
        {
            // Returns null when nothing is queued. The returned Group is not added to m_Groups, so
            // the caller holds the only reference to it.
            if (m_ChangeRequests.Count == 0)
            {
                return null;
            }
            AnimateBetDesc animateBetDesc = m_ChangeRequests.Dequeue();
            Group group = new Group();
            group.Owner = animateBetDesc.Owner;
            group.Stacks = new Dictionary<long, Stack>();
            List<ChipType> list = new List<ChipType>();
            if (null == animateBetDesc.CustomChips)
            {
                // Minimum-stack mode is used, which tries larger counts of each denomination
                // first. The resulting list runs from the highest denomination down.
                list = ChangeChips(animateBetDesc.BetAmount, true, -1);
            }
            else
            {
                list = animateBetDesc.CustomChips;
            }
            // Vertical offset that puts the new chips on top of the cell's existing ones, at 0.04
            // per chip already in the cell. It is used only when TopOfStack is set and the cell is
            // known.
            float num = 0f;
            if (animateBetDesc.TargetCell != null && animateBetDesc.TopOfStack)
            {
                num = animateBetDesc.TargetCell.ChipCount * 0.04f;
            }
            for (int i = 0; i < list.Count; i++)
            {
                ChipType type = list[i];
                Vector3 vector = animateBetDesc.ChangeSource;
                Cell targetCell = animateBetDesc.TargetCell;

                // Each chip is created for the request's owner and linked into the new Group by
                // its cost.
                Chip chip = ChipStore.Instance.CreateChip(group.Owner, type, false);
                PlayerRoulette owner = animateBetDesc.Owner;
                group.Link(chip.Cost, chip, true);

                // Every change request needs a TargetCell, because its position is read here.
                // Example: a cell with 3 chips and TopOfStack set gives an offset of 0.12, so the
                // third new chip (i = 2) sits 0.08 + 0.12 = 0.20 above the cell.
                vector = animateBetDesc.TargetCell.transform.position + Vector3.up * 0.04f * (float)i + new Vector3(0f, num, 0f);

                chip.transform.position = vector;
                // Source and Target are both set to the resting position, so the chip starts with
                // no distance to travel.
                chip.Source = chip.transform.position;
                chip.Target = chip.transform.position;

                // Chips are parented under this animator's transform, not under the cell.
                chip.transform.parent = Roulette.Instance.ChipAnimator.transform;
            }
            return group;
        }

        public static bool Chip1IsTopOfChip2(Transform _Chip1, Transform _Chip2)
        {
            // Compares world heights only; equal heights give false.
            return (_Chip1.position.y > _Chip2.position.y);
        }

        public static bool ChipsInOneStack(Vector3 _Chip1, Vector3 _Chip2)
        {
            // Two positions count as one stack when their horizontal (x, z) distance is under
            // 0.05, whatever their heights.
            Vector2 _Chip1_XOZ = new Vector2(_Chip1.x, _Chip1.z);
            Vector2 _Chip2_XOZ = new Vector2(_Chip2.x, _Chip2.z);
            Vector2 vector2_diff = _Chip1_XOZ - _Chip2_XOZ;
            return (vector2_diff).magnitude < 0.05f;
        }

        public List<ChipType> ChangeDownChips(List<ChipType> _Chips, bool _MinimumStack, int _MaxChipsNum = -1)
        {
            // Re-splits a list of chip types by passing their total cost back through ChangeChips,
            // so the result can use fewer or different chips of equal value.
            long chipsAmount = GetChipsAmount(_Chips);
            return ChangeChips(chipsAmount, _MinimumStack, _MaxChipsNum);
        }

        #region 筹码兑换

        /// <summary>
        /// 兑换筹码金额
        /// </summary>
        public List<ChipType> ChangeChips(long _Amount, bool _MinimumStack, int _MaxChipsNum = -1)
        {
            // Denominations come from GameLogicTable.Instance.Chips and are reversed, so index 0
            // is the last configured value; a configuration of 1, 5, 10 gives 10, 5, 1.
            List<long> nominalList = new List<long>();
            long[] chips = GameLogicTable.Instance.Chips;
            nominalList.AddRange(chips);
            nominalList.Reverse();
            List<ChipType> list = new List<ChipType>();
            // Change returns one count per denomination index, and each count is expanded into
            // that many chip types found by cost. Example: counts 1, 1, 2 over 10, 5, 1 give one
            // 10 chip, one 5 chip and two 1 chips, in that order.
            List<int> list2 = Change(_Amount, nominalList, _MinimumStack, _MaxChipsNum);
            for (int i = 0; i < list2.Count; i++)
            {
                int num = list2[i];
                if (num != 0)
                {
                    long _Cost = nominalList[i];
                    ChipType chipTypeByCost = Roulette.Instance.GetChipTypeByCost(_Cost);
                    for (int j = 0; j < num; j++)
                    {
                        list.Add(chipTypeByCost);
                    }
                }
            }
            return list;
        }

        private List<int> Change(long _Amount, List<long> _NominalList, bool _GetMinimumStack, int _MaxChipsNum = -1)
        {
            // Finds a count per denomination whose total is exactly _Amount.
            // GetValidNominalNumForElement is tried from index 0 until a call yields a full
            // assignment map. If no map is found, or any index in it still holds more than one
            // candidate, every count is returned as zero.
            Dictionary<int, int> dictionary = InitMap(_NominalList);
            // Candidate order decides the result. In minimum-stack mode the lists are ascending,
            // and because the search walks them from the end it tries the largest counts first;
            // otherwise they are descending and the smallest counts come first. Example: 17 over
            // 10, 5, 1 gives 1, 1, 2 in minimum mode and 0, 0, 17 otherwise.
            Dictionary<int, List<int>> avaibleValuesForMap = GetAvaibleValuesForMap(_Amount, _NominalList, !_GetMinimumStack, _MaxChipsNum);
            Dictionary<int, List<int>> dictionary2 = null;
            for (int i = 0; i < _NominalList.Count; i++)
            {
                // The return value is ignored; only the out map matters, and the first index that
                // produces one ends the loop.
                GetValidNominalNumForElement(i, _Amount, _NominalList, avaibleValuesForMap, _MaxChipsNum, out dictionary2);
                if (dictionary2 != null)
                {
                    break;
                }
            }
            bool flag = false;
            if (dictionary2 != null)
            {
                foreach (KeyValuePair<int, List<int>> current in dictionary2)
                {
                    if (current.Value != null && current.Value.Count == 1)
                    {
                        dictionary[current.Key] = current.Value[0];
                    }
                    else
                    {
                        flag = true;
                    }
                }
            }
            if (flag)
            {
                dictionary = InitMap(_NominalList);
            }
            return InitNominalList(dictionary);
        }

        /// <summary>
        /// Recursive search for this index's count. A single remaining candidate is returned as it
        /// is. Otherwise the fixed counts of the other indices are summed: an exact match returns 0
        /// and an overshoot returns -1. Then each candidate in turn is fixed in a copied map and
        /// every other index is solved against it; the first candidate whose total equals _Amount
        /// is returned, with its map in _ResultValues. -1 means no candidate fits.
        /// </summary>
        private int GetValidNominalNumForElement(int _SelfIndex, long _Amount, List<long> _NominalList, Dictionary<int, List<int>> _AvaibleIndicesMap, int _MaxChipsNum, out Dictionary<int, List<int>> _ResultValues)
        {
            _ResultValues = null;
            List<int> list = new List<int>(_AvaibleIndicesMap[_SelfIndex]);
            if (list.Count == 1)
            {
                return list[0];
            }
            long num = 0L;
            for (int i = 0; i < _AvaibleIndicesMap.Count; i++)
            {
                if (i != _SelfIndex && _AvaibleIndicesMap[i].Count == 1)
                {
                    num += _NominalList[i] * (long)_AvaibleIndicesMap[i][0];
                }
            }
            // When the other fixed counts already reach the amount, this index needs no chips.
            if (num == _Amount)
            {
                return 0;
            }
            if (num > _Amount)
            {
                return -1;
            }
            for (int j = list.Count - 1; j >= 0; j--)
            {
                long num2 = 0L;
                // Shallow copy: replacing entries here leaves the caller's map untouched, while
                // the candidate lists themselves are shared.
                Dictionary<int, List<int>> dictionary = new Dictionary<int, List<int>>(_AvaibleIndicesMap);
                dictionary[_SelfIndex] = new List<int>
				{
					list[j]
				};
                for (int k = 0; k < _AvaibleIndicesMap.Count; k++)
                {
                    if (k != _SelfIndex)
                    {
                        int validNominalNumForElement = GetValidNominalNumForElement(k, _Amount, _NominalList, dictionary, _MaxChipsNum, out _ResultValues);
                        if (validNominalNumForElement < 0)
                        {
                            num2 = -1L;
                            break;
                        }
                        num2 += _NominalList[k] * (long)validNominalNumForElement;
                        dictionary[k] = new List<int>
						{
							validNominalNumForElement
						};
                        // Abandons this candidate as soon as it plus the counts fixed so far
                        // exceed the amount.
                        if (_NominalList[_SelfIndex] * (long)list[j] + num2 > _Amount)
                        {
                            num2 = -1L;
                            break;
                        }
                    }
                }
                if (num2 >= 0L && num2 + _NominalList[_SelfIndex] * (long)list[j] == _Amount)
                {
                    _ResultValues = dictionary;
                    return list[j];
                }
            }
            return -1;
        }

        private Dictionary<int, List<int>> GetAvaibleValuesForMap(long _Amount, List<long> _NominalList, bool _FromHightToSmall, int _MaxChipsNum = -1)
        {
            Dictionary<int, List<int>> dictionary = new Dictionary<int, List<int>>();
            for (int i = 0; i < _NominalList.Count; i++)
            {
                dictionary[i] = GetAvaibleValuesForTheVar(_Amount, i, _NominalList, _MaxChipsNum);
                if (_FromHightToSmall)
                {
                    dictionary[i].Reverse();
                }
            }
            return dictionary;
        }

        private List<int> GetAvaibleValuesForTheVar(long _Amount, int _VarIndex, List<long> _Vars, int _MaxChipsNum = -1)
        {
            // Builds the candidate counts 0..floor(Amount / nominal), capped at _MaxChipsNum when
            // that is positive; amount 17 with nominal 5 gives 0, 1, 2, 3. Both values are cast to
            // int before dividing.
            List<int> list = new List<int>();
            int num = (int)_Vars[_VarIndex];
            int num2 = ((int)_Amount) / num;
            if (_MaxChipsNum > 0)
            {
                num2 = Mathf.Min(num2, _MaxChipsNum);
            }
            for (int i = 0; i <= num2; i++)
            {
                list.Add(i);
            }
            return list;
        }

        private Dictionary<int, int> InitMap(List<long> _NominalList)
        {
            // An all-zero count per denomination index, which is also the fallback result of
            // Change.
            Dictionary<int, int> dictionary = new Dictionary<int, int>();
            for (int i = 0; i < _NominalList.Count; i++)
            {
                dictionary[i] = 0;
            }
            return dictionary;
        }

        private List<int> InitNominalList(Dictionary<int, int> _Map)
        {
            // Turns the index-to-count map back into a list indexed by denomination.
            List<int> list = new List<int>(new int[_Map.Count]);
            foreach (KeyValuePair<int, int> current in _Map)
            {
                list[current.Key] = current.Value;
            }
            return list;
        }
        #endregion


        private Dictionary<ChipType, int> GetChipMap(List<ChipType> _Chips)
        {
            // Counts how many of each chip type the list holds; types not in the list get no key.
            Dictionary<ChipType, int> dictionary = new Dictionary<ChipType, int>();
            for (int i = 0; i < _Chips.Count; i++)
            {
                ChipType key = _Chips[i];
                if (!dictionary.ContainsKey(key))
                {
                    dictionary[key] = 0;
                }
                dictionary[key]++;
            }
            return dictionary;
        }

        /// <summary>
        /// 分类 筹码
        /// </summary>
        public Dictionary<ChipType, List<Chip>> ClassifyChips(List<Chip> chips)
        {
            // Buckets chips by type, with an empty list for every ZalnevelUtils.ChipTypes entry. A
            // chip whose type is missing from that array makes the dictionary indexer throw
            // KeyNotFoundException.
            Dictionary<ChipType, List<Chip>> dictionary = new Dictionary<ChipType, List<Chip>>();
            for (int i = 0; i < ZalnevelUtils.ChipTypes.Length; i++)
            {
                ChipType key = ZalnevelUtils.ChipTypes[i];
                dictionary.Add(key, new List<Chip>());
            }
            for (int j = 0; j < chips.Count; j++)
            {
                Chip chip = chips[j];
                ChipType type = chip.Type;
                dictionary[type].Add(chip);
            }
            return dictionary;
        }

        /// <summary>
        /// 按面值由小到大分类筹码
        /// </summary>
        public List<Chip> ClassifyChipsFromLow(List<Chip> chips)
        {
            // Returns only the first chip of each type present, ordered by
            // ZalnevelUtils.GetChipTypesFromLow, not all chips. For example, two reds and a blue
            // give one red and one blue in low-to-high order.
            Dictionary<ChipType, List<Chip>> dictionary = ClassifyChips(chips);
            List<Chip> list = new List<Chip>();
            List<ChipType> chipTypesFromLow = ZalnevelUtils.GetChipTypesFromLow();
            for (int i = 0; i < chipTypesFromLow.Count; i++)
            {
                ChipType key = chipTypesFromLow[i];
                if (dictionary.ContainsKey(key))
                {
                    List<Chip> list2 = dictionary[key];
                    if (list2.Count > 0)
                    {
                        list.Add(list2[0]);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 筛选复制筹码
        /// </summary>
        public List<Chip> ClassifyChipsByRepeat(List<Chip> chips)
        {
            // Collapses each run of consecutive chips of the same type to its first chip; a type
            // that appears again later is kept again. Example: red, red, blue, red gives red,
            // blue, red.
            List<Chip> list = new List<Chip>();
            Chip chip = null;
            Chip chip2 = null;
            for (int i = 0; i < chips.Count; i++)
            {
                chip = chips[i];
                if (list.Count > 0)
                {
                    chip2 = list[list.Count - 1];
                }
                if (chip2 == null)
                {
                    list.Add(chip);
                }
                else if (chip2.Type != chip.Type)
                {
                    list.Add(chip);
                }
            }
            return list;
        }

        public List<ChipType> ClampChipsStack(List<ChipType> _Chips, int _MaxStackNum, int _ManualLimit = -1)
        {
            // Reduces the chip count until the list fits in _MaxStackNum stacks, changing _Chips
            // in place. A limit below 1 disables this, and a list already within the limit is
            // returned unchanged.
            if (GetStackNum(_Chips, _ManualLimit) <= _MaxStackNum || _MaxStackNum < 1)
            {
                return _Chips;
            }
            // The last chip is moved out, then chips are taken from the end one at a time into a
            // group. ChangeDownChips tries to express that group with fewer chips of equal value,
            // using no denomination more than group size minus one times. On the first success,
            // the untouched front plus the new chips are clamped again with the default
            // 20-per-stack limit. Without a success, the returned list holds every chip in reverse
            // order and _Chips ends up empty.
            ChipType item = _Chips[_Chips.Count - 1];
            List<ChipType> list = new List<ChipType>();
            list.Add(item);
            _Chips.RemoveAt(_Chips.Count - 1);
            List<ChipType> list2 = new List<ChipType>(_Chips);
            list2.Reverse();
            for (int i = 0; i < list2.Count; i++)
            {
                ChipType item2 = list2[i];
                list.Add(item2);
                _Chips.RemoveAt(_Chips.Count - 1);

                // Example: a group of 5, 5 (amount 10) may use each denomination at most once. If
                // a 10 chip exists this returns a single 10 chip, which has equal value and fewer
                // chips, so it is accepted.
                List<ChipType> list3 = ChangeDownChips(list, true, list.Count - 1);
                if (GetChipsAmount(list3) == GetChipsAmount(list) && list3.Count < list.Count)
                {
                    List<ChipType> list4 = new List<ChipType>(_Chips);
                    list4.AddRange(list3);
                    return ClampChipsStack(list4, _MaxStackNum, -1);
                }
            }
            return list;
        }

        public int GetStackNum(List<ChipType> _Chips, int _ManualLimit = -1)
        {
            // Gives the number of stacks needed at _ManualLimit chips each (20 when -1), rounded
            // up. For example, 45 chips give ceil(2.25) = 3, and an empty list gives 0.
            int num = 20;
            if (_ManualLimit != -1)
            {
                num = _ManualLimit;
            }
            float f = (float)_Chips.Count / (float)num;
            return Mathf.CeilToInt(f);
        }

        /// <summary>
        /// 获取失败筹码坐标信息
        /// </summary>
        public Vector3 GetChipPosInLoseBank(Chip _Chip)
        {
            // Reads the payout stack of the chip's type and returns its x and z at the GetBaseY
            // height. A null chip, or a type with no payout stack, gives Vector3.zero.
            if (_Chip == null)
            {
                return Vector3.zero;
            }
            List<BankPlaceDesc> banks = m_BankPayoutPlaces;
            for (int i = 0; i < banks.Count; i++)
            {
                BankPlaceDesc bank = banks[i];
                if (bank.Type == _Chip.Type)
                {
                    Vector3 result = new Vector3(bank.Place.transform.position.x, GetBaseY(), bank.Place.transform.position.z);
                    return result;
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Unlike SetStacksVisibility, this decides per cell: a cell holding only its own chips
        /// keeps showing them even when opponents' chips are shown.
        /// </summary>
        private void ReorderActiveCellChipsByOwnerInner(bool _ShowOpponentsChips)
        {
            for (int i = 0; i < Roulette.Instance.CellObjectsList.Count; i++)
            {
                Cell cell = Roulette.Instance.CellObjectsList[i];
                if (!_ShowOpponentsChips)
                {
                    cell.HideGeneralChips();
                    cell.ShowOwnChips();
                }
                else if (cell.ThereAreOnlyOwnChips())
                {
                    cell.HideGeneralChips();
                    cell.ShowOwnChips();
                }
                else
                {
                    cell.ShowGeneralChips();
                    cell.HideOwnChips();
                }
            }
        }

        public long GetChipsAmount(List<ChipType> _Chips)
        {
            // Total cost of the listed types as reported by Roulette.GetChipCostByType; an empty
            // list gives 0.
            long num = 0L;
            for (int i = 0; i < _Chips.Count; i++)
            {
                ChipType chipType = _Chips[i];
                long chipCostByType = Roulette.Instance.GetChipCostByType(chipType);
                num += chipCostByType;
            }
            return num;
        }

        public ChipStack GetLoseChipStack(ChipType _Type)
        {
            for (int i = 0; i < this.LoseStacks.Count; i++)
            {
                BankPlaceDesc bankPlaceDesc = this.LoseStacks[i];
                if (_Type == bankPlaceDesc.Type)
                {
                    return bankPlaceDesc.Place;
                }
            }
            // Unmatched types fall back to the first lose stack, in ZalnevelUtils.ChipTypes
            // order.
            return this.LoseStacks[0].Place;
        }

        /// <summary>
        /// 获取支付的筹码堆
        /// </summary>
        public ChipStack GetPayChipStack(ChipType _Type)
        {
            // Returns the payout stack for the type, or the first (red) stack when none matches.
            for (int i = 0; i < m_BankPayoutPlaces.Count; i++)
            {
                BankPlaceDesc bankPlaceDesc = m_BankPayoutPlaces[i];
                if (_Type == bankPlaceDesc.Type)
                {
                    return bankPlaceDesc.Place;
                }
            }
            return m_BankPayoutPlaces[0].Place;
        }

        /// <summary>
        /// 获取支付的筹码
        /// </summary>
        public Chip GetPayChipFromBank(ChipType _Type)
        {
            // Creates a new chip of the type at the position and rotation of the payout stack's
            // top chip, with its label hidden. The stack keeps all its chips, and its TopChip must
            // exist.
            ChipStack stack = GetPayChipStack(_Type);
            Chip result = ChipStore.Instance.CreateChip(_Type, false);

            result.transform.position = stack.TopChip.transform.position;
            result.transform.eulerAngles = stack.TopChip.transform.eulerAngles;
            result.LabelDisabled = true;

            return result;
        }

        public void EablePayBankTopLable()
        {
            // Tops up any payout stack holding fewer than five chips by
            // MAX_CHIPS_IN_STACK_NUM_IN_BANK and shows the label on its top chip. ChipTypes
            // entries without a payout stack of their own resolve to the red stack.
            for (int i = 0; i < ZalnevelUtils.ChipTypes.Length; i++)
            {
                ChipType chipType = ZalnevelUtils.ChipTypes[i];
                ChipStack stack = GetPayChipStack(chipType);
                if (stack.Count < 5)
                {
                    stack.AddChipWithType(chipType, MAX_CHIPS_IN_STACK_NUM_IN_BANK);
                }
                stack.TopChip.LabelDisabled = false;
            }
        }

        public void ResetLoseBank()
        {
            // Resets each lose stack's position and then rechecks its label cost. ResetPayBank
            // resets the payout stacks without that label check.
            for (int i = 0; i < LoseStacks.Count; i++)
            {
                BankPlaceDesc place = LoseStacks[i];
                place.Place.ResetPosition(true);
                place.Place.CheckLableCost();
            }
        }

        public void ResetPayBank()
        {
            for (int i = 0; i < m_BankPayoutPlaces.Count; i++)
            {
                BankPlaceDesc place = m_BankPayoutPlaces[i];
                place.Place.ResetPosition(true);
            }
        }

        public Vector3 GetChipPosInPayoutBank(ChipType _Type)
        {
            // Unlike GetLoseChipPlace, an unmatched type here yields Vector3.zero rather than the
            // first stack's position.
            for (int i = 0; i < m_BankPayoutPlaces.Count; i++)
            {
                BankPlaceDesc bankPlaceDesc = m_BankPayoutPlaces[i];
                if (bankPlaceDesc.Type == _Type)
                {
                    return bankPlaceDesc.Place.transform.position;
                }
            }
            return Vector3.zero;
        }

        public Vector3 GetPlaceForChip(PlayerRoulette _Player, ChipType _Type)
        {
            // With no player, the chip is sent to the payout stack of its type, and the second
            // argument on this path is always false.
            if (_Player == null)
            {  
                //转换为筹码待兑换位置坐标

                return GetLoseChipPlace(_Type, _Player != null && !_Player.IsPlayer);
            }
            return GetPayoutPlace(_Player); //玩家下注位置
        }
        #region 颠倒赢钱方位

        public bool NeedInversePlayerWinStack()
        {
            // True when the local player (the first entry with IsPlayer) sits at index 3 of
            // Roulette.Instance.Players, or at index 4 when spectating. If no entry is the local
            // player, the count equals the list length.
            int num = (!GameLogicTable.Instance.Spectate) ? 3 : 4;
            int num2 = 0;
            foreach (PlayerRoulette current in Roulette.Instance.Players)
            {
                if (current.IsPlayer)
                {
                    break;
                }
                num2++;
            }
            return num2 == num;
        }
        /// <summary>
        /// 反转视角的玩家排序
        /// </summary>
        private int CompareGroupsByWins(Group _group1, Group _group2)
        {
            // A local player's group always sorts after the other group, so it ends up last.
            // Ownerless groups come before owned ones, and owned groups are ordered by descending
            // Wins, with equal Wins comparing as equal.
            if (_group1.Owner != null && _group1.Owner.IsPlayer)
            {
                return 1;
            }
            if (_group2.Owner != null && _group2.Owner.IsPlayer)
            {
                return -1;
            }
            if (_group1.Owner == null)
            {
                if (_group2.Owner == null)
                {
                    return 0;
                }
                return -1;
            }
            else
            {
                if (_group2.Owner == null)
                {
                    return 1;
                }
                if (_group2.Wins == _group1.Wins)
                {
                    return 0;
                }
                if (_group1.Wins <= _group2.Wins)
                {
                    return 1;
                }
                return -1;
            }

        }

        #endregion


        #endregion

        #endregion


    }
}
