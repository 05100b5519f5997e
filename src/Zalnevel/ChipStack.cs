/*
 * Keeps a pile of Chip objects under one GameObject and keeps one running Cost for the whole pile.
 * Chips enter through AddChipWithTween or AddChips. DoMove lays visible chips out upward, either
 * at once or with DOTween. After a move, CheckMaxCount trims the visible list to MaxCount, and
 * CheckLableCost shows Cost on the top chip's label only. Overflow chips may go to a second,
 * hidden list. When CacheInvisibleChip is set, the removal methods take chips from that hidden
 * list before the visible one. Chips can also be mapped to integer codes through ChipsToColors.
 */
using UnityEngine;
using System.Collections.Generic;
using Tools;
using DG.Tweening;

namespace Zalnevel
{
    // The description for one chip type
    [System.Serializable]
    public class StaticChipsLabelDesc
    {
        /// <summary>
        /// Pairs a chip type with the Transform used as its label.
        /// </summary>
        public ChipType ChipType;
        public Transform Label;
    }

    /// <summary>
    /// Pairs a chip type with the ChipStack used as its place; the parameterless constructor leaves
    /// both fields at their defaults.
    /// </summary>
    [System.Serializable]
    public class BankPlaceDesc
    {
        public ChipType Type;
        public ChipStack Place;

        public BankPlaceDesc() { }
        public BankPlaceDesc(ChipType Type, ChipStack Place)
        {
            this.Type = Type;
            this.Place = Place;
        }
    }

    /// <summary>
    /// 堆积筹码
    /// </summary>
    public class ChipStack : MonoBehaviour
    {
        /// <summary>
        /// Default duration in seconds for a chip's move, rotate and scale tweens, used by AddChip
        /// and as the default of DoMove and DoMoveHide.
        /// </summary>
        public const float One_Stack_Animation_Time_Full = 0.5f;
        /// <summary>
        /// When set, tweened chips end at 0.75 scale and immediately placed chips get Small set.
        /// </summary>
        public bool ScaleSmall = false;
        /// <summary>
        /// Turns on the hidden-chip list for CheckMaxCount and for the removal methods, which then
        /// take hidden chips first.
        /// </summary>
        public bool CacheInvisibleChip = false;
        /// <summary>
        /// Sum of the Cost of every chip counted in, visible or hidden; CheckLableCost writes it
        /// onto the top chip's label.
        /// </summary>
        public long Cost = 0;//堆积筹码总价值

        public int Count { get { return m_chips.Count; } }

        public Chip TopChip
        {
            get
            {
                // The last entry of the visible list, or null when that list is empty.
                if (Count > 0)
                {
                    return m_chips[Count - 1];
                }
                return null;
            }
        }

        public TextMesh TopChipLabel
        {
            get
            {
                // Same as TopChip's label, with an added null check on the list.
                if (m_chips == null || m_chips.Count == 0)
                {
                    return null;
                }
                return m_chips[m_chips.Count - 1].Lable;
            }
        }

        /// <summary>
        /// Visible chips from bottom to top; DoMove uses each chip's index here as its height
        /// level.
        /// </summary>
        [SerializeField]
        List<Chip> m_chips = new List<Chip>();
        /// <summary>
        /// Chips counted in Cost but kept out of the visible layout, with the newest at the end.
        /// </summary>
        [SerializeField]
        List<Chip> InvisibleChip = new List<Chip>();

        /// <summary>
        /// Spacing used only by AddChipWithType for the chips' starting positions; DoMove uses
        /// 0.055 per level instead.
        /// </summary>
        const float Chip_Height = 0.05f;

        /// <summary>
        /// Highest visible count CheckMaxCount allows; int.MaxValue keeps every chip visible.
        /// </summary>
        public int MaxCount = int.MaxValue;

        /// <summary>
        /// With recover false, visible chips are only dropped from the list and stay where they
        /// are. Hidden chips are always removed, and Cost starts again from 0.
        /// </summary>
        public void Release(bool recover = false)
        {
            // Visible chips are passed to Remove only when recover is set; the lists are cleared
            // after both loops so each loop reads its list whole.
            if (recover)
            {
                for (int i = 0; i < m_chips.Count; i++)
                {
                    Chip chip = m_chips[i];
                    chip.Remove();
                }
            }

            for (int i = 0; i < InvisibleChip.Count; ++i)
            {
                Chip chip = InvisibleChip[i];
                chip.Remove();
            }
            m_chips.Clear();
            InvisibleChip.Clear();
            Cost = 0;
        }

        /// <summary>
        /// Create the chip stack.
        /// </summary>
        /// <returns>The chip stack.</returns>
        public static ChipStack CreatChipStack(Transform parent = null)
        {
            // Creates a bare GameObject, parents it, passes its transform to
            // UGUITools.ResetTransform and adds a ChipStack; the caller positions it.
            GameObject go = new GameObject();
            go.name = "ChipStack";
            go.transform.SetParent(parent);
            UGUITools.ResetTransform(go.transform);
            ChipStack cs = go.AddComponent<ChipStack>();
            return cs;
        }

        /// <summary>
        /// 移除一个 invisible 筹码
        /// </summary>
        /// <returns></returns>
        Chip RemoveFromCache()
        {
            Chip c = null;
            // Takes the newest hidden chip out of the stack for the caller. It is never added to
            // the visible list, so its Cost leaves the total.
            if (InvisibleChip.Count > 0)
            {
                c = InvisibleChip[InvisibleChip.Count - 1];
                InvisibleChip.Remove(c);

                // The revealed chip takes the top chip's transform so it appears where the stack
                // ends. With no visible chip left it keeps its own.
                if (TopChip != null)
                {
                    c.transform.localPosition = TopChip.transform.localPosition;
                    c.transform.localScale = TopChip.transform.localScale;
                    c.transform.localEulerAngles = TopChip.transform.localEulerAngles;
                }
                c.Invisible = false;
                c.Enable(true);
                c.LabelDisabled = true;
                Cost -= c.Cost;
            }
            return c;
        }

        /// <summary>
        /// Takes the newest hidden chip of the given type. When none matches, it returns null.
        /// </summary>
        Chip RemoveFromCacheWithType(ChipType _type)
        {
            Chip c = null;
            if (InvisibleChip.Count > 0)
            {
                // Searches from the newest hidden chip down, so the most recently hidden match is
                // taken and revealed just as RemoveFromCache does.
                for (int i = InvisibleChip.Count - 1; i >= 0; i--)
                {
                    c = InvisibleChip[i];
                    if (c.Type == _type)
                    {
                        InvisibleChip.Remove(c);

                        if (TopChip != null)
                        {
                            c.transform.localPosition = TopChip.transform.localPosition;
                            c.transform.localScale = TopChip.transform.localScale;
                            c.transform.localEulerAngles = TopChip.transform.localEulerAngles;
                        }
                        c.Invisible = false;
                        c.Enable(true);
                        c.LabelDisabled = true;
                        Cost -= c.Cost;
                        return c;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 移除最上层的筹码
        /// </summary>
        /// <returns></returns>
        public Chip RemoveTopChip()
        {
            Chip c = null;
            // With caching on, a hidden chip, if there is one, is handed out first and the visible
            // list stays as it is.
            if (CacheInvisibleChip)
            {
                c = RemoveFromCache();
                if (c != null)
                {
                    return c;
                }
            }

            // Otherwise the top visible chip is unlisted and its Cost subtracted; the chip object
            // itself is left to the caller. On an empty stack c stays null.
            if (m_chips.Count > 0)
            {
                c = m_chips[m_chips.Count - 1];
                Cost -= c.Cost;
                m_chips.Remove(c);
            }

            // Moves the total onto the new top chip's label.
            CheckLableCost();
            return c;
        }


        public Chip RemoveWithType(ChipType _Type)
        {
            Chip _topChip = null;
            // Hidden chips of the type are tried first when caching is on.
            if (CacheInvisibleChip)
            {
                _topChip = RemoveFromCacheWithType(_Type);
                if (_topChip != null)
                {
                    return _topChip;
                }
            }


            if (this.Count < 1)
            {
                return null;
            }

            // Walks from the top down, so only the highest chip of the type is taken.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                Chip chip = this.m_chips[i];
                if (chip.Type == _Type)
                {
                    this.m_chips.Remove(chip);
                    _topChip = chip;
                    Cost -= chip.Cost;
                    break;
                }
            }

            if (_topChip != null)
            {
                // Re-lays the remaining chips at once so the gap left by a middle chip closes
                // before the label is updated.
                ResetPosition(true);
                CheckLableCost();
            }
            return _topChip;
        }

        /// <summary>
        /// 移除一个 invisible 筹码
        /// </summary>
        /// <returns></returns>
        bool RemoveFromCache(Chip chip)
        {
            // Only looks in the hidden list when caching is on; a matching hidden chip is also
            // passed to its Remove, not just unlisted.
            if (this.CacheInvisibleChip == false)
            {
                return false;
            }

            if (InvisibleChip.Count < 1)
            {
                return false;
            }

            for (int i = 0; i < InvisibleChip.Count; i++)
            {
                Chip c = InvisibleChip[i];
                if (c == chip)
                {
                    InvisibleChip.Remove(c);
                    Cost -= c.Cost;
                    c.Remove();
                    return true;
                }
            }
            return false;
        }

        bool RemoveFromCache(ChipType chip)
        {
            if (this.CacheInvisibleChip == false)
            {
                return false;
            }

            if (InvisibleChip.Count < 1)
            {
                return false;
            }

            // Scans from index 0, so the oldest hidden chip of the type is taken, unlike
            // RemoveFromCacheWithType.
            for (int i = 0; i < this.InvisibleChip.Count; i++)
            {
                Chip c = this.InvisibleChip[i];
                if (c.Type == chip)
                {
                    this.InvisibleChip.Remove(c);
                    c.Remove();
                    Cost -= c.Cost;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 移除指定筹码
        /// </summary>
        /// <param name="chip"></param>
        /// <returns></returns>
        public bool Remove(Chip chip)
        {
            bool removeTag = false;

            // A hidden chip is matched first; then the visible list is scanned from the top. A
            // visible match is only unlisted and its Cost subtracted, while a hidden match is also
            // passed to its Remove.
            if (RemoveFromCache(chip))
            {
                return true;
            }

            if (Count < 1)
            {
                return false;
            }

            for (int i = Count - 1; i >= 0; i--)
            {
                Chip c = m_chips[i];
                if (c == chip)
                {
                    m_chips.Remove(c);
                    Cost -= c.Cost;
                    removeTag = true;
                    break;
                }
            }

            if (removeTag)
            {
                ResetPosition(true);
                CheckLableCost();
            }
            return removeTag;
        }

        public bool Remove(ChipType _type)
        {
            bool removeTag = false;

            // Like Remove(Chip), but a visible match is also passed to its Remove, and the highest
            // chip of the type is the one taken.
            if (RemoveFromCache(_type))
            {
                return true;
            }

            if (this.Count < 1)
            {
                return false;
            }

            for (int i = this.Count - 1; i >= 0; i--)
            {
                Chip c = this.m_chips[i];
                if (c.Type == _type)
                {
                    this.m_chips.Remove(c);
                    c.Remove();
                    Cost -= c.Cost;
                    removeTag = true;
                    break;
                }
            }

            if (removeTag)
            {
                ResetPosition(true);
                CheckLableCost();
            }
            return removeTag;
        }

        public void AddChip(Chip chip, bool WithTween = true)
        {
            // WithTween is inverted into the immediately flag; the delay is 0 and the duration is
            // One_Stack_Animation_Time_Full.
            AddChipWithTween(chip, ChipStack.One_Stack_Animation_Time_Full, 0, !WithTween);
        }

        public void AddChipWithTween(Chip chip, float duration, float delay, bool immediately = false)
        {
            if (chip == null)
            {
                Debug.LogError("chip==null");

            }

            this.m_chips.Add(chip);
            int index = Count - 1;
            // Index is Count - 1 after the add. With MaxCount 10, the 12th chip has index 11 and
            // goes hidden: it leaves m_chips and is kept in InvisibleChip only.
            if (index > MaxCount)
            {
                m_chips.RemoveAt(index);
                // DoMoveHide adds the chip's Cost and files it in InvisibleChip whether or not
                // CacheInvisibleChip is set.
                DoMoveHide(chip, duration, delay);
            }
            else
            {
                // The chip's cost is counted once, when it arrives; DoMove also re-lays chips out.
                Cost += chip.Cost;
                DoMove(index, immediately, duration, delay);
            }
        }

        /// <summary>
        /// Moves to stack.
        /// </summary>
        void DoMove(int index, bool immediately = false, float duration = One_Stack_Animation_Time_Full, float delay = 0)
        {
            // Out-of-range indexes do nothing, which covers calls made after the list has shrunk.
            if (index < 0 || index >= Count)
            {
                return;
            }

            Chip c = m_chips[index];
            c.LabelDisabled = true;
            // Height grows 0.055 per level above a 0.010 base, so index 3 gives y 0.175. x and z
            // get a random offset within ±0.005 so the pile looks uneven.
            float height = 0.055f * index;
            Vector3 target = new Vector3(Random.Range(-0.005f, 0.005f), 0.010f + height, Random.Range(-0.005f, 0.005f));
            if (c.transform.parent != this.transform)
            {
                c.transform.SetParent(transform);
            }

            // The immediate path snaps position and rotation and runs the trim and label checks
            // now. The tween path runs them in OnTweenFinished once the move ends.
            if (immediately)
            {
                c.transform.localPosition = target;
                c.transform.localEulerAngles = Vector3.zero;
                c.Small = ScaleSmall;
                CheckMaxCount();
                CheckLableCost();
            }
            else
            {
                Tweener te = c.transform.DOLocalMove(target, duration).SetDelay(delay).OnComplete(OnTweenFinished);
                // Rotation and scale tweens share the move's duration and delay but have no
                // callback, so only the move's completion triggers the checks.
                c.transform.DOLocalRotate(Vector3.zero, duration).SetDelay(delay);
                Vector3 scale = Vector3.one;
                if (ScaleSmall) { scale *= 0.75f; }
                c.transform.DOScale(scale, duration).SetDelay(delay);
            }
        }

        void DoMoveHide(Chip chip, float duration = One_Stack_Animation_Time_Full, float delay = 0)
        {

            chip.LabelDisabled = true;
            // A hidden chip lands at the current top chip's height plus 0.010, or at 0.010 on an
            // empty stack, so it sinks into the pile instead of rising above it.
            float height = 0;
            if (TopChip != null)
            {
                height = TopChip.transform.localPosition.y;

            }
            Vector3 target = new Vector3(Random.Range(-0.005f, 0.005f), 0.010f + height, Random.Range(-0.005f, 0.005f));
            Cost += chip.Cost;
            if (chip.transform.parent != this.transform)
            {
                chip.transform.SetParent(transform);
            }
            InvisibleChip.Add(chip);

            // On completion it sets Invisible on the chips in the hidden list.
            chip.transform.DOLocalMove(target, duration).SetDelay(delay).OnComplete(OnTweenFinishedHide);

            chip.transform.DOLocalRotate(Vector3.zero, duration).SetDelay(delay);
            Vector3 scale = Vector3.one;
            if (ScaleSmall) { scale *= 0.75f; }
            chip.transform.DOScale(scale, duration).SetDelay(delay);
        }

        void OnTweenFinishedHide()
        {
            // Marks every hidden chip, not only the one whose tween ended.
            for (int i = 0; i < InvisibleChip.Count; i++)
            {
                Chip chip = InvisibleChip[i];
                chip.Invisible = true;
                chip.LabelDisabled = true;
            }
        }

        void OnTweenFinished()
        {
            // The trim runs first so that the label goes onto the top chip that remains.
            CheckMaxCount();
            CheckLableCost();
        }

        void ResetPositionInner()
        {
            ResetPosition(true);
        }

        public void AddChips(Chip chip, bool ResetPosition = false)
        {
            // Wraps the single chip in a list so both overloads share one path.
            List<Chip> chips = new List<Chip>();
            chips.Add(chip);
            this.AddChips(chips, ResetPosition);
        }

        /// <summary>
        /// 增加筹码到堆积筹码集
        /// </summary>
        /// <param name="chips">筹码集</param>
        /// <param name="ResetPosition">增加完筹码集后是否重置堆积筹码向上的移动</param>
        public void AddChips(List<Chip> chips, bool ResetPosition = false)
        {
            for (int i = 0; i < chips.Count; i++)
            {
                Chip c = chips[i];
                // Chips are reparented and counted but not moved; their positions change only when
                // ResetPosition is asked for.
                c.transform.SetParent(this.transform);
                c.LabelDisabled = true;

                Cost += c.Cost;
                m_chips.Add(c);
            }

            // The parameter hides the method of the same name, hence this.ResetPosition. A reset
            // animates every chip and the trim waits for the tweens; without a reset,
            // CheckMaxCount trims at once.
            if (ResetPosition)
            {
                this.ResetPosition(false);
            }
            else
            {
                CheckMaxCount();
            }
            // Runs even for an empty list, refreshing the top label.
            CheckLableCost();
        }

        /// <summary>
        /// 重置动画
        /// </summary>
        /// <param name="immediately">是否立即重置，动画</param>
        public void ResetPosition(bool immediately = false)
        {
            // Count is read on each pass because an immediate DoMove can shorten the list through
            // CheckMaxCount.
            for (int i = 0; i < m_chips.Count; i++)
            {
                DoMove(i, immediately);
            }
        }

        /// <summary>
        /// Adds the chip with type.
        /// </summary>
        /// <param name="chips">Chips.</param>
        public void AddChipWithType(List<ChipType> chips)
        {
            List<Chip> l = new List<Chip>();
            for (int i = 0; i < chips.Count; i++)
            {
                ChipType type = chips[i];
                // Each chip is spawned through ChipStore, whose Init must already have set the
                // chip prefab.
                Chip chip = ChipStore.Instance.CreateChip(type, false);
                chip.transform.SetParent(this.transform);
                UGUITools.ResetTransform(chip.transform);
                // Starting height is Chip_Height per index, so the third chip (i 2) sits 0.1 up.
                // AddChips below keeps these positions.
                chip.transform.localPosition = (Vector3.up * ChipStack.Chip_Height) * i;
                chip.Enable(true);
                chip.Invisible = false;
                chip.LabelDisabled = true;
                l.Add(chip);
            }
            AddChips(l);
        }

        /// <summary>
        /// Adds the chip with type.
        /// </summary>
        /// <param name="_type">筹码类型.</param>
        /// <param name="count">Count.</param>
        public void AddChipWithType(ChipType _type, int count)
        {
            List<ChipType> l = new List<ChipType>();
            // A count of zero or less builds an empty list, which still refreshes the label.
            for (int i = 0; i < count; i++)
            {
                l.Add(_type);
            }
            AddChipWithType(l);
        }

        /// <summary>
        /// Checks the max count.
        /// </summary>
        void CheckMaxCount()
        {
            // The visible top chip is taken, not RemoveTopChip's hidden one, so m_chips shrinks.
            // A chip moved to the hidden list keeps its Cost.
            while (m_chips.Count > MaxCount)
            {
                Chip c = TopChip;
                m_chips.Remove(c);
                if (CacheInvisibleChip)
                {
                    c.Invisible = true;
                    c.LabelDisabled = true;
                    InvisibleChip.Add(c);
                }
                else
                {
                    // Without caching, overflow chips are removed and their Cost subtracted, so the
                    // total reflects only the kept chips.
                    Cost -= c.Cost;
                    c.Remove();
                }
            }
        }

        /// <summary>
        /// 检查标签只在最顶层的筹码显示
        /// </summary>
        public void CheckLableCost()
        {
            // Every visible label is hidden first; then only the top label shows, carrying the
            // whole Cost, hidden chips included.
            for (int i = 0; i < m_chips.Count; i++)
            {
                Chip c = m_chips[i];
                c.LabelDisabled = true;
            }

            if (m_chips.Count > 0)
            {
                TopChip.LabelDisabled = false;
                TopChip.SetLableCost(Cost);
            }
        }

        /// <summary>
        /// Utilize this instance.
        /// </summary>
        public void Utilize()
        {
            // Calls Utilize on visible chips only; the lists and Cost are left as they are.
            for (int i = 0; i < m_chips.Count; i++)
            {
                Chip c = m_chips[i];
                c.Utilize();
            }
        }

        public void SetPos(Vector3 pos)
        {

            transform.position = pos;
        }

        public int ChipNumWithType(ChipType _Type)
        {
            // Counts visible chips only and skips null entries.
            int _ValidNumber = 0;
            for (int i = 0; i < Count; i++)
            {
                Chip _Chip = m_chips[i];
                if (_Chip != null && _Chip.Type == _Type)
                {
                    _ValidNumber += 1;
                }
            }
            return _ValidNumber;
        }

        public int ChipToColor(Chip _Chip)
        {
            // Null and Unknown give 0. With OpponentsColor 5 the code is the chip type's value
            // minus 1; otherwise it is OpponentsColor plus 5, so OpponentsColor 2 gives 7.
            if (_Chip == null)
            {
                return 0;
            }
            else if (_Chip.Type == ChipType.Unknown)
            {
                return 0;
            }
            else if (_Chip.OpponentsColor == 5)
            {
                return (int)_Chip.Type - 1;
            }
            return _Chip.OpponentsColor + 5;
        }

        /// <summary>
        /// 将筹码列表映射到传统的pack位信息传送
        /// </summary>
        /// <returns>The to colors.</returns>
        /// <param name="_Chips">Chips.</param>
        public int[] ChipsToColors(List<Chip> _Chips)
        {
            // A null list gives an empty array.
            if (_Chips == null)
            {
                return new int[0];
            }
            return ChipsToColors(_Chips.ToArray());
        }

        /// <summary>
        /// 将筹码列表映射到传统的pack位信息传送
        /// </summary>
        /// <returns>The to colors.</returns>
        /// <param name="_Chips">Chips.</param>
        public int[] ChipsToColors(params Chip[] _Chips)
        {
            List<int> _Colors = new List<int>();
            if (_Chips == null)
            {
                return _Colors.ToArray();
            }

            // Applies the same two rules as ChipToColor but without its null and Unknown cases;
            // the output follows the input order.
            for (int i = 0; i < _Chips.Length; i++)
            {
                Chip _Chip = _Chips[i];
                if (_Chip.OpponentsColor == 5)
                {
                    _Colors.Add((int)_Chip.Type - 1);
                }
                else
                {
                    _Colors.Add(_Chip.OpponentsColor + 5);
                }
            }
            return _Colors.ToArray();
        }

        public void SetAttribs(Vector3 position, List<Chip> chips)
        {
            // Chips are reparented without a reset, so they keep their world positions and then
            // move along with the stack to the given position.
            AddChips(chips);
            transform.position = position;
        }
    }
}
