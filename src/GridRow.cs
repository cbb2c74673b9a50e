/*
 * A grid row that builds and clears its cell children through two public delegates, which are
 * bound to private handlers in Awake and unbound in OnDestroy. AddCells instantiates cellCount
 * copies of the given prefab under this row and lists them in Cells, in creation order.
 */
using UnityEngine;

namespace Scrpts
{
    public class GridRow : MonoBehaviour
    {
        /// <summary>
        /// Both delegates are null until Awake runs, so invoking them earlier throws.
        /// </summary>
        public System.Action<GameObject, int> AddCells;
        public System.Action RemoveCells;

        public GridCell[] Cells;

        void Awake()
        {
            AddCells += OnAddCells;
            RemoveCells += OnRemoveCells;
        }

        void OnDestroy()
        {
            AddCells -= OnAddCells;
            RemoveCells -= OnRemoveCells;
        }

        void OnAddCells(GameObject prefab, int cellCount)
        {
            // A cellCount of 0 leaves Cells as an empty array rather than null.
            var cells = new GridCell[cellCount];

            for(int i = 0; i < cellCount; i++)
            {
                var cell = Instantiate(prefab, transform).GetComponent<GridCell>();
                cell.UpdateGridCell();
                cells[i] = cell;
            }

            // Cells is replaced whole, so it lists only the cells from the latest call.
            Cells = cells;
        }

        void OnRemoveCells()
        {
            // Destruction happens at the end of the frame, so childCount does not shrink while
            // looping.
            for(int i = 0; i < transform.childCount; i++)
                Destroy(transform.GetChild(i).gameObject);
        }
    }
}
