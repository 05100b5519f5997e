/*
 * Keeps the chips on one betting cell in two piles: one for chips whose owner has IsPlayer set and
 * a general pile for everyone else. Each pile has a visible list, laid out as a vertical stack,
 * and a hidden list. A chip of the same type as the pile's top chip is hidden and merged into it,
 * and the top chip's label shows the pile's running cost. Chips leave through Chip.Remove, which
 * calls back into RemoveChip(Chip) so lists, costs and layout stay in step. A click on the cell is
 * forwarded to the current player's SelectCell.
 */
using System.Collections.Generic;
using UnityEngine;
using Tools;
using Classes;

namespace Zalnevel
{
    public class Cell : MonoBehaviour
    {
        CellType m_Type;

        //自己的筹码的位置
        Transform OwnerChipPos;
        //公共筹码的位置
        Transform GeneralChipPos;

        /// <summary>
        /// Scratch transform shared by NextOwnerChipPos and NextGeneralChipPos. Each call reparents
        /// and resets it before computing a world position, so read the result before the next
        /// call.
        /// </summary>
        Transform tempTrans;

        //格子的推动
        public Renderer TweenRender;

        //自己权重
        [SerializeField]
        long OwnerCost = 0;
        //公共的权重
        [SerializeField]
        long GeneralCost = 0;

        /// <summary>
        /// Top chip of the visible owner stack, or null when that stack is empty. New chips of its
        /// type merge into it, and its label carries OwnerCost, the sum over both owner lists.
        /// </summary>
        [SerializeField]
        Chip CurrentOwner = null;
        /// <summary>
        /// Same role as CurrentOwner for the general pile. The GeneralCost it shows sums the chips
        /// of every non-player owner together.
        /// </summary>
        [SerializeField]
        Chip CurrentGeneral = null;

        bool IsAddingChip = false;

        //自己可见的chip gameobject
        [SerializeField]
        List<Chip> ownerVisibleChip = new List<Chip>();
        //自己不可见的chip gameobject
        [SerializeField]
        List<Chip> OwnerInVisialbeChip = new List<Chip>();
        //公共可见chip gameobject
        [SerializeField]
        List<Chip> GeneralVisiable = new List<Chip>();
        //公共不可见的gameobject
        [SerializeField]
        List<Chip> GeneralInVisiable = new List<Chip>();

        /// <summary>
        /// Builds a new list of visible chips only, general pile first. Hidden merged chips are not
        /// included, so this can hold fewer chips than the cell actually has.
        /// </summary>
        public List<Chip> Chips 
        {
            get 
            {
                List<Chip> list = new List<Chip>();
                list.AddRange(GeneralVisiable);
                list.AddRange(ownerVisibleChip);
                return list;
            }
        }

        public int ChipCount {
            get {
                return ownerVisibleChip.Count + GeneralVisiable.Count;
            }
        }

        public int GeneralChipCount {
            get {
                return GeneralVisiable.Count;
            }
        }

        public CellType Type { get { return m_Type; } }



        /// <summary>
        /// Creates the two stack anchors as children, each rotated 90 degrees about X, so stacking
        /// offsets along local Y are measured in that rotated frame. The CollisionArea child's
        /// renderer serves as the selection highlight and starts hidden.
        /// </summary>
        void Awake()
        {
            TweenRender = transform.FindChild("CollisionArea").GetComponent<Renderer>();
            TweenRender.enabled = false;
            GameObject go = new GameObject("OwnerChipPos");
            go.transform.SetParent(this.transform);
            go.transform.ResetTransform();
            OwnerChipPos = go.transform;
            OwnerChipPos.localEulerAngles = new Vector3(90, 0, 0);

            GameObject go2 = new GameObject("GeneralChipPos");
            go2.transform.SetParent(this.transform);
            go2.transform.ResetTransform();
            GeneralChipPos = go2.transform;
            GeneralChipPos.localEulerAngles = new Vector3(90, 0, 0);


            EventTriggerListener trigger = EventTriggerListener.Get(gameObject);
            trigger.onClick = Select;

            tempTrans = new GameObject("tempTrans").transform;
            tempTrans.SetParent(this.transform);
            tempTrans.ResetTransform();
        }

        void Select(GameObject go) {
            Roulette.Instance.CurrentPlayer.SelectCell(this); 
        }

        /// <summary>
        /// Turning the highlight off resets the tint alpha to 1, whatever phase is passed. Turning
        /// it on uses _SpellPhase as the alpha.
        /// </summary>
        public void SpellSelected(bool _On, float _SpellPhase = 1)
        {
            if (!_On)
            {
                _SpellPhase = 1;
            }
            this.TweenRender.enabled = _On;
            this.TweenRender.material.SetColor("_TintColor", new Color(1f, 1f, 1f, _SpellPhase));
        }

        /// <summary>
        /// Chooses the pile by the chip's owner: an IsPlayer owner uses the owner stack, while a
        /// null or any other owner uses the general stack. Unlike AddChip, a null Owner is
        /// tolerated here.
        /// </summary>
        public Vector3 GetNextChipPosition(Chip _chip) {
            Vector3 pos = Vector3.zero;

            ChipType chipType = _chip.Type;

            PlayerRoulette roulette = _chip.Owner;

            if (roulette != null && roulette.IsPlayer) {
                return NextOwnerChipPos(chipType);
            }
            else
            {
                return NextGeneralChipPos(chipType);
            }
        }

        public void Init(CellType _Type)
        {
            m_Type = _Type;
        }

        //得到某个玩家的所有筹码
        public List<Chip> GetChipsByOwner(PlayerRoulette Owner)
        {
            // For the local player, the whole owner pile is returned, hidden chips first, without
            // checking each chip's Owner. For anyone else, both general lists are filtered by
            // Owner, again with hidden chips first.
            List<Chip> cs = new List<Chip>();

            if (Owner.IsPlayer)
            {
                cs.AddRange(OwnerInVisialbeChip);
                cs.AddRange(ownerVisibleChip);
                return cs;
            }
            for (int i = 0; i < GeneralInVisiable.Count; i++)
            {
                Chip chip = GeneralInVisiable[i];
                if (chip != null && chip.Owner != null && chip.Owner == Owner)
                {
                    cs.Add(chip);
                }
            }

            for (int i = 0; i < GeneralVisiable.Count; i++)
            {
                Chip chip = GeneralVisiable[i];
                if (chip != null && chip.Owner != null && chip.Owner == Owner)
                {
                    cs.Add(chip);
                }
            }
            return cs;
        }

        //得到某个玩家chip value
        public long GetChipsCostByOwner(PlayerRoulette owner)
        {
            // Hidden merged chips are counted too. For example, a visible 10 chip with two hidden
            // 10 chips merged into it sums to 30.
            List<Chip> chips = GetChipsByOwner(owner);
            long cost = 0;
            for (int i = 0; i < chips.Count; i++)
            {
                Chip chip = chips[i];
                cost += chip.Cost;
            }
            return cost;
        }

        //将筹码隐藏起来
        public void HideGeneralChips()
        {
            // Deactivating the anchor hides every general chip under it; the lists and costs are
            // left unchanged.
            GeneralChipPos.gameObject.SetActive(false);
        }

        public void ShowGeneralChips()
        {
            GeneralChipPos.gameObject.SetActive(true);
        }


        public void HideOwnChips()
        {
            OwnerChipPos.gameObject.SetActive(false);
        }

        public void ShowOwnChips()
        {
            OwnerChipPos.gameObject.SetActive(true);
        }





        /// <summary>
        /// A null chip is ignored. Otherwise the chip is routed by Owner.IsPlayer, so Owner must be
        /// set before this call.
        /// </summary>
        public void AddChip(Chip _Chip)
        {

            if (_Chip == null)
            {
                return;
            }

            if (_Chip.Owner.IsPlayer)
            {
                AddOwnerChip(_Chip);
            }
            else
            {
                AddGeneralChip(_Chip);
            }
        }

        /// <summary>
        /// If the top chip has the same type, the new chip will merge into it, so the target is the
        /// top chip's own position. Otherwise the target is one Chip_Width above the top chip, in
        /// the anchor's frame. For example, a top chip at local y 0.0825 gives 0.1375, which is the
        /// slot that index 2 gets in ResetGeneralVisiablePosition. With no top chip, the target is
        /// 0.055.
        /// </summary>
        Vector3 NextGeneralChipPos(ChipType type)
        {

            if (CurrentGeneral != null && CurrentGeneral.Type == type)
            {
                return CurrentGeneral.transform.position;
            }

            Vector3 f1 = Vector3.zero;
            if (CurrentGeneral != null)
            {
                f1 = CurrentGeneral.transform.localPosition;
            }

            tempTrans.SetParent(GeneralChipPos);
            tempTrans.ResetTransform();
            tempTrans.localPosition = Vector3.up * Chip.Chip_Width + f1;

            return tempTrans.position;
        }


        /// <summary>
        /// Same rule as NextGeneralChipPos, measured from the owner anchor and CurrentOwner.
        /// </summary>
        Vector3 NextOwnerChipPos(ChipType type)
        {

            if (CurrentOwner != null && CurrentOwner.Type == type)
            {
                return CurrentOwner.transform.position;
            }

            Vector3 f1 = Vector3.zero;
            if (CurrentOwner != null)
            {
                f1 = CurrentOwner.transform.localPosition;
            }

            tempTrans.SetParent(OwnerChipPos);
            tempTrans.ResetTransform();
            tempTrans.localPosition = Vector3.up * Chip.Chip_Width + f1;

            return tempTrans.position;
        }

        /// <summary>
        /// The cost is added before the top chip is checked, so a merge shows the new total. For
        /// example, with a 10-type top chip and GeneralCost 10, adding another 10 chip makes
        /// GeneralCost 20, moves the new chip into GeneralInVisiable and labels the top chip 20. A
        /// chip of a different type becomes the new visible top.
        /// </summary>
        public void AddGeneralChip(Chip _Chip)
        {
            if (_Chip == null)
            {
                return;
            }
            long amount = _Chip.Cost;

            // Logs when the total is already negative before this addition; the addition still
            // goes ahead.
            if (GeneralCost < 0)
            {
                Debug.LogError("AddGeneralChip error ->GeneralCost: " + GeneralCost);
            }
            GeneralCost += amount;
            _Chip.Cell = this;
            _Chip.transform.SetParent(GeneralChipPos);
            _Chip.transform.ResetTransform();
            _Chip.Small = false;

            if (CurrentGeneral != null && CurrentGeneral.Type == _Chip.Type)
            {
                CurrentGeneral.SetLableCost(GeneralCost);
                _Chip.Enable(false);
                GeneralInVisiable.Add(_Chip);
            }
            else
            {
                GeneralVisiable.Add(_Chip);
            }
            
           
            ResetGeneralVisiablePosition();
            
        }

        /// <summary>
        /// Same merge rule as AddGeneralChip, applied to the owner pile. A chip of type Unknown is
        /// logged but still added.
        /// </summary>
        public void AddOwnerChip(Chip _Chip)
        {
            if (_Chip == null)
            {
                return;
            }

            long amount = _Chip.Cost;
            OwnerCost += amount;
            _Chip.Cell = this;
            _Chip.transform.SetParent(OwnerChipPos);
            _Chip.transform.ResetTransform();
            _Chip.Small = false;
            
            if (_Chip.Type == ChipType.Unknown) {
                Debug.LogError(" AddOwnerChip  error ChipType.Unknown ");
            }

            if (CurrentOwner != null && CurrentOwner.Type == _Chip.Type)
            {
                CurrentOwner.SetLableCost(OwnerCost);
                _Chip.Enable(false);
                OwnerInVisialbeChip.Add(_Chip);
            }
            else
            {
                ownerVisibleChip.Add(_Chip);
            }
            ResetOwnerVisiablePosition();
        }

        /// <summary>
        /// Undoes AddOwnerChip or AddGeneralChip for one chip. The pile is chosen by
        /// Owner.IsPlayer, and the list by IsEnabled, because merged chips were disabled when
        /// added. The stack is then laid out again, so removing the top chip makes the next visible
        /// chip the top.
        /// </summary>
        public void RemoveChip(Chip _Chip)
        {
            long amount = _Chip.Cost;
            if (_Chip.Owner.IsPlayer)
            {
                OwnerCost -= amount;
                if (_Chip.IsEnabled)
                {
                    ownerVisibleChip.Remove(_Chip);
                }
                else {
                    OwnerInVisialbeChip.Remove(_Chip);
                }
                ResetOwnerVisiablePosition();
            }
            else
            {
                GeneralCost -= amount;
                if (_Chip.IsEnabled)
                {
                    GeneralVisiable.Remove(_Chip);
                }
                else {
                    GeneralInVisiable.Remove(_Chip);
                }
                ResetGeneralVisiablePosition();
            }
            _Chip.Cell = null;
        }


        /// <summary>
        /// Re-enables each visible chip, resets its rotation and scale, and places chip i at local
        /// y Chip_Width*(i+0.5); for three chips that is 0.0275, 0.0825 and 0.1375. Only the last
        /// chip keeps a label, set to OwnerCost, and it becomes CurrentOwner.
        /// </summary>
        void ResetOwnerVisiablePosition()
        {
            int n = ownerVisibleChip.Count;
            for (int i = 0; i < n; i++)
            {
                Chip chip = ownerVisibleChip[i];
                chip.Enable(true);
                chip.LabelDisabled = true;
                //从透明的筹码堆中拿出来的时候，恢复默认角度和缩放值
                chip.transform.localEulerAngles = Vector3.zero;
                chip.transform.localScale = Vector3.one;
                chip.transform.localPosition = Vector3.up * Chip.Chip_Width * (i + 0.5f);
            }
            if (n > 0)
            {
                Chip chip = ownerVisibleChip[n - 1];
                chip.LabelDisabled = false;

                chip.SetLableCost(OwnerCost);
                CurrentOwner = chip;
            }
            else
            {
                CurrentOwner = null;
            }
        }

        /// <summary>
        /// Same layout as ResetOwnerVisiablePosition for the general pile. It also clears Small on
        /// each chip, and the top chip's label shows GeneralCost.
        /// </summary>
        void ResetGeneralVisiablePosition()
        {
            int n = GeneralVisiable.Count;
            for (int i = 0; i < n; i++)
            {
                Chip chip = GeneralVisiable[i];
                chip.Enable(true);
                chip.LabelDisabled = true;
                chip.Small = false;
                //从透明的筹码堆中拿出来的时候，恢复默认角度和缩放值
                chip.transform.localEulerAngles = Vector3.zero;
                chip.transform.localScale = Vector3.one;
                float f1 = Chip.Chip_Width * (i + 0.5f);
                Vector3 pos = new Vector3(0, f1, 0);
                chip.transform.localPosition = pos;
                if (f1 > 0.1f && i == 0)
                {
                    Debug.LogError("ResetGeneralVisiablePosition error:" + this.name);
                }
            }
            // When the list is empty, CurrentGeneral is cleared here.
            if (n > 0)
            {
                Chip chip = GeneralVisiable[n - 1];
                chip.LabelDisabled = false;
                chip.SetLableCost(GeneralCost);
                CurrentGeneral = chip;
            }
            else
            {
                CurrentGeneral = null;
            }
        }

        //计算整体的位置
        public int RemoveChip(PlayerRoulette owner, long Amount)
        {
            // Returns how many chip objects were removed, not their value. Chips come off whole,
            // so the value taken can exceed Amount; the excess is put back as new chips. For
            // example, Amount 30 met by one 50 chip gives 20 back. A shortfall is only logged, and
            // Amount 0 removes nothing.
            long removeCost = 0L;
            int removeCount = 0;
            if (owner.IsPlayer)
            {
                removeCost = RemoveOwnerChip(Amount, out removeCount);
            }
            else {
                removeCost = RemoveGeneralChip(Amount, out removeCount);
            }

            long amout = removeCost - Amount;
            if (amout > 0)
            {
                Roulette.Instance.ChipAnimator.AddChipsWithoutAnimation(owner, this, amout);
            }
            else if (amout < 0) {
                string errMsg = string.Format("RemoveChip erro Amount:{0},cost:{1}", Amount, removeCost);
                HNLogger.LogError(errMsg);
            }
            return removeCount;
        }

        /// <summary>
        /// Takes hidden chips first, last added first, then visible chips from the top down, and
        /// stops once the running value reaches Amount. Each chip.Remove goes back through
        /// RemoveChip(Chip), which shrinks the list this loop reads from the end.
        /// </summary>
        long RemoveOwnerChip(long Amount, out int RemoveCount)
        {

            long value = 0;
            RemoveCount = 0;
            while (OwnerInVisialbeChip.Count > 0)
            {
                if (value >= Amount)
                {
                    break;
                }
                int n = OwnerInVisialbeChip.Count;
                Chip chip = OwnerInVisialbeChip[n - 1];
                if (chip != null)
                {
                    value += chip.Cost;
                    chip.Remove();
                    RemoveCount++;
                }
            }

            while (ownerVisibleChip.Count > 0)
            {
                if (value >= Amount)
                {
                    break;
                }

                int n = ownerVisibleChip.Count;
                Chip chip = ownerVisibleChip[n - 1];
                if (chip != null)
                {
                    value += chip.Cost;
                    chip.Remove();
                    RemoveCount++;
                }
            }

            if (ownerVisibleChip.Count == 0)
            {
                //全部移除之后需要重置
                CurrentOwner = null;
            }

            if (value < Amount)
            {
                string errMsg = string.Format("RemoveChip erro Amount:{0},cost:{1},RemoveCount:{2},ownerVisibleChip count:{3}", 
                    Amount, value,RemoveCount,ownerVisibleChip.Count);
                Debug.LogError(errMsg);
            }
            return value;
        }

        /// <summary>
        /// Same order as RemoveOwnerChip. It takes from all general chips, whichever non-player
        /// owner they belong to.
        /// </summary>
        long RemoveGeneralChip(long Amount, out int RemoveCount)
        {
            long value = 0;
            RemoveCount = 0;
            while (GeneralInVisiable.Count > 0)
            {
                if (value >= Amount)
                {
                    break;
                }
                int n = GeneralInVisiable.Count;
                Chip chip = GeneralInVisiable[n - 1];
                if (chip != null)
                {
                    value += chip.Cost;
                    chip.Remove();
                    RemoveCount++;
                }
            }


            while (GeneralVisiable.Count > 0)
            {
                if (value >= Amount)
                {
                    break;
                }
                int n = GeneralVisiable.Count;
                Chip chip = GeneralVisiable[n - 1];
                if (chip != null)
                {
                    value += chip.Cost;
                    chip.Remove();
                    RemoveCount++;
                }
            }

            if (GeneralVisiable.Count == 0)
            {
                CurrentGeneral = null;
            }

            if (value < Amount)
            {
                string errMsg = string.Format("RemoveChip erro Amount:{0},cost:{1}", Amount, value);
                Debug.LogError(errMsg);
            }
            return value;
        }

        /// <summary>
        /// Sorts in place by ascending Cost. List.Sort is not stable, so chips of equal cost may
        /// change order.
        /// </summary>
        public void SortFromHight(List<Chip> list) {

            list.Sort((Chip t1, Chip t2) => {
                if (t1.Cost > t2.Cost) {
                    return 1;
                } else if (t1.Cost == t2.Cost) {
                    return 0;
                }   
                return -1;
            });
 
        }

        /// <summary>
        /// Hidden chips are always removed through Chip.Remove, which also takes them out of the
        /// lists; visible chips are removed only when recover is true. The lists, costs and top
        /// references are then reset regardless. With recover false, the visible chip objects stay
        /// under the anchors, but the cell no longer tracks them.
        /// </summary>
        public void Clear(bool recover = true)
        {
            while (OwnerInVisialbeChip.Count != 0)
            {
                OwnerInVisialbeChip[0].Remove();
            }
            while (GeneralInVisiable.Count != 0)
            {
                GeneralInVisiable[0].Remove();
            }

            if (recover)
            {
                while (ownerVisibleChip.Count != 0)
                {
                    ownerVisibleChip[0].Remove();
                }
                while (GeneralVisiable.Count != 0)
                {
                    GeneralVisiable[0].Remove();
                }
            }

            OwnerInVisialbeChip.Clear();
            ownerVisibleChip.Clear();
            GeneralInVisiable.Clear();
            GeneralVisiable.Clear();
            OwnerCost = 0;
            GeneralCost = 0;
            CurrentGeneral = null;
            CurrentOwner = null;
        }



        /// <summary>
        /// Enum.Parse throws for a name that is not a CellType member.
        /// </summary>
        public static CellType StringToType(string _Type) 
        {
            CellType type = (CellType)(int)System.Enum.Parse(typeof(CellType), _Type);
            return type;
        }


        public static string TypeToString(CellType _Type)
        {
            return _Type.ToString();
        }

        public static int TypeToInt(CellType _Type) {
            return (int)_Type;
        }

        public static CellType IntToType(int _Number) {
            return (CellType)_Number;
        }



        /// <summary>
        /// Only the visible general list is checked, so this is also true when the cell holds no
        /// chips at all.
        /// </summary>
        public bool ThereAreOnlyOwnChips()
        {
           

            if (GeneralVisiable.Count == 0)
            {
                return true;
            }
            return false;
        }
    }
}
