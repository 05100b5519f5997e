/*
 * A pooled chip object that carries a type, a cost derived from that type, an owner and the cell
 * it sits on. Cell uses Enable to move it between visible and hidden states, and sets its label
 * and size. Remove detaches it from its cell, clears the owner and returns it to the game pool
 * when the pool spawned it. Model and label components are found under fixed child paths and
 * cached.
 */
using UnityEngine;
using System.Collections.Generic;

using Tools;
using DG.Tweening;
using Classes;
using TEngine;

namespace Zalnevel
{
    public class Chip : MonoBehaviour
    {
        /// <summary>
        /// Vertical spacing between stacked chips; Cell uses it for its layout offsets and
        /// next-position targets.
        /// </summary>
        public const float Chip_Width = 0.055f;
        Cell m_Cell;
        [SerializeField]
        ChipType m_Type;
        [SerializeField]
        long m_Cost;
        Vector3 m_OriginalPos;
        bool m_Invisible;

        Renderer _renderer;
        MeshFilter Filter;

        public PlayerRoulette Owner;

        /// <summary>
        /// Last value given to Enable. Cell reads it through IsEnabled to know whether the chip
        /// sits in a visible or a hidden list.
        /// </summary>
        [SerializeField]
        bool _m_Enabled = true;

        public long Wins;
        public TextMesh Lable;

        public Renderer Renderer
        {
            get
            {
                if (_renderer == null)
                {
                    _renderer = this.transform.FindChild("Model/default").GetComponent<Renderer>();
                }
                return _renderer;
            }
            set
            {
                _renderer = value;
            }
        }

        public MeshFilter MeshFilter
        {
            get 
            {
                if (Filter == null)
                {
                    Filter = this.transform.FindChild("Model/default").GetComponent<MeshFilter>();
                }
                return Filter;
            }
        }

        /// <summary>
        /// Changing the type reloads Cost from Roulette (0 for Unknown) and swaps the mesh from
        /// ChipStore. Setting the same type again does nothing, so Cost is not refreshed then.
        /// </summary>
        public ChipType Type
        {
            get { return m_Type; }
            set
            {

                if (m_Type != value)
                {
                    m_Type = value;
                    if (Type == ChipType.Unknown)
                    {
                        m_Cost = 0;
                    }
                    else
                    {
                        m_Cost = Roulette.Instance.GetChipCostByType(m_Type);
                    }
                   
                    MeshFilter.mesh = ChipStore.Instance.ChipMeshDic[m_Type];
                }
            }
        }

        public long Cost
        {
            get { return m_Cost; }
        }

        /// <summary>
        /// True only while the chip sits on a cell listed in Roulette's hit cells. A chip with no
        /// cell, or a null or empty hit list, is not a win.
        /// </summary>
        public bool IsWin
        {
            get
            {
                if (m_Cell == null)
                {
                    return false;
                }
                List<Cell> cells = Roulette.Instance.GetHitCells();
                if (cells == null || cells.Count == 0)
                {
                    return false;
                }
                return cells.Contains(m_Cell);
            }
        }

        public int OpponentsColor { get; set; }

        public Vector3 Target { get; set; }

        public Vector3 Source { get; set; }

 

        public bool IsEnabled
        {
            get { return _m_Enabled; }
        }

        public Renderer LabelRenderer { get; set; }

        public void SetLableCost(long cost)
        {
            Lable.text = UtilsTool.IntegerNumString( cost , 100);
        }


        /// <summary>
        /// A missing label renderer counts as disabled and makes the setter do nothing.
        /// </summary>
        public bool LabelDisabled
        {
            get { return LabelRenderer == null || !LabelRenderer.enabled; }
            set
            {
                if (LabelRenderer == null) return;
                if (LabelDisabled != value)
                {
                    LabelRenderer.enabled = !value;
                }
            }
        }

        public bool BindToTheCell
        {
            get { return m_Cell != null; }
        }

        public Cell Cell
        {
            get { return m_Cell; }
            set
            {
                m_Cell = value;
            }
        }

        bool _smallScale;

        /// <summary>
        /// Scales both the chip and its label text to 0.75, and acts only when the value changes.
        /// </summary>
        public bool Small
        {
            get { return _smallScale; }
            set
            {
                if (_smallScale != value)
                {
                    _smallScale = value;

                    if (_smallScale)
                    {
                        //缩小之后的字符显示和筹码缩放
                        Lable.characterSize = ChipStore.Instance.characterSize * 0.75f;
                        transform.localScale = Vector3.one *0.75f;
                    }
                    else {
                        Lable.characterSize = ChipStore.Instance.characterSize ;
                        transform.localScale = Vector3.one;
                    }
                }
            }
        }

        
        public bool InStore
        {
            get;
            set;
        }

        public bool Invisible
        {
            get { return m_Invisible; }
            set
            {
                m_Invisible = value;
                Renderer.enabled = !m_Invisible;

            }
        }

        /// <summary>
        /// The renderer is hidden before the object is deactivated and shown after it is activated;
        /// the new state is then recorded for IsEnabled.
        /// </summary>
        public void Enable(bool _Enable)
        {
             

            if (!_Enable)
            {
                Invisible = true;
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
                Invisible = false;
            }
            _m_Enabled = _Enable;
        }

        public void ClonePosition(Chip other)
        {
            transform.position = other.transform.position;
            transform.eulerAngles = other.transform.eulerAngles;
            this.Small = other.Small;
        }

        public void Utilize()
        {
            if (m_Cell != null)
            {    
                m_Cell.RemoveChip(this);
            }

        }

        /// <summary>
        /// Utilize runs first because Cell.RemoveChip reads Owner.IsPlayer to choose the pile, so
        /// Owner is cleared only afterwards. The IsSpawned check despawns only chips that the pool
        /// handed out.
        /// </summary>
        public void Remove()
        {
            Utilize();

            transform.SetParent(null);

            Owner = null;

            if (HNGamePoolManager.Instance.GetPool().IsSpawned(transform)) {
                Tools.HNGamePoolManager.Instance.GetPool().Despawn(transform);
            }
        }

        public void SetPos(Vector3 _Pos)
        {
            transform.position = _Pos;
            m_OriginalPos = _Pos;
        }

        /// <summary>
        /// Snaps to Source, then moves to Target over the given seconds with DOTween, so Source and
        /// Target must be set first.
        /// </summary>
        public void DoTween(float time) {
            transform.position = Source;
            transform.DOMove(Target,time,false);
        }


        /// <summary>
        /// Caches the label TextMesh and its renderer from Model/Value; SetLableCost, Small and
        /// LabelDisabled depend on them.
        /// </summary>
        void Awake()
        {
            Wins = 0;
            m_OriginalPos = transform.position;
            Lable = transform.FindChild("Model/Value").GetComponent<TextMesh>();
            LabelRenderer = Lable.GetComponent<Renderer>();
        }
    }
}
