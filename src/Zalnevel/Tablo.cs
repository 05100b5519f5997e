/*
 * Drives the betting table. On Awake it has the Roulette singleton build the bet cells under the
 * child named Cells. Afterwards it highlights a set of cells and later switches them off again.
 * The highlighted cells are kept in m_ActiveCells so that ResetActiveCells can turn off the same
 * cells, and null entries are skipped throughout.
 */
using UnityEngine;

namespace Zalnevel
{
    public class Tablo : MonoBehaviour
    {
        public Renderer m_TableSmall;
        public Renderer m_TableBig;
        [HideInInspector]
        public Cell[] m_ActiveCells;
        public Animation m_TrackScaleDummy;

        private float m_SmallTableX;
        private float m_BigTableX;
        private float m_ScaleTabloFactor = 0.8955f;

        private void Awake()
        {
            Transform cellParent = transform.FindChild("Cells");
			Roulette.Instance.CreateBetsCells(cellParent);
        }

        /// <summary>
        /// Replaces the stored array without switching off the cells stored before it, so callers
        /// clear those with ResetActiveCells first when needed.
        /// </summary>
        public void SetActiveCells(Cell[] _Cells, float _SpellPhase = 1)
        {
            m_ActiveCells = _Cells;            
            SpellSelectedCells(true, _SpellPhase);
        }

        /// <summary>
        /// Highlights the cells returned by Roulette's GetHitCells with the given phase, and does
        /// nothing when no Roulette instance exists.
        /// </summary>
        public void SpellChancesAndSingleCellWithType(float _SpellPhase)
        {            
            if (Roulette.Instance != null)
            {                
                var cells = Roulette.Instance.GetHitCells().ToArray();
                SetActiveCells(cells ,_SpellPhase);
            }       
        }

        public void ResetActiveCells()
        {
            if (m_ActiveCells != null && m_ActiveCells.Length > 0)
            {
                for (int i = 0; i < m_ActiveCells.Length; i++)
                {
                    var activeCell = m_ActiveCells[i];
                    if (activeCell != null)
                    {
                        activeCell.SpellSelected(false);
                    }
                }
            }
            // Set to null even when the array was empty, so a second reset finds nothing to switch
            // off.
            m_ActiveCells = null;
        }

        private void SpellSelectedCells(bool _On, float _SpellPhase)
        {            
            if (m_ActiveCells == null)
            {
                return;
            }
            foreach (Cell cell in m_ActiveCells)
            {
                if (cell != null)
                {
                    cell.SpellSelected(_On, _SpellPhase); 
                }
            }
        }

        /// <summary>
        /// Finds the child of Roulette's CellsParent whose name is Cell.TypeToString of the given
        /// type.
        /// </summary>
        private GameObject GetArea(CellType _CellType)
        {
            return Roulette.Instance.CellsParent.FindChild(Cell.TypeToString(_CellType)).gameObject;
        }
    }
}
