/*
 * Rebuilds a UI grid when the inspector's GridSize changes. Update compares GridSize with the size
 * last built. RemoveRows destroys the old rows, and AddRows creates one GridRow per y, each filled
 * with x cells. ShopSystem, on the same object, waits for the rows this creates.
 */
using UnityEngine;

namespace Scrpts
{
    public class GameGridControler : MonoBehaviour
    {
        [Header("UI Settings")]
        public Vector2Int GridSize;
        [Space(10), SerializeField] Transform GridContainer;
        [Space(10), SerializeField] GameObject RowPrefab;
        [SerializeField] GameObject CellPrefab;

        Vector2Int _LastGridSize;

        void Awake()
        {
          // Because this starts at zero, the first Update builds the grid for any non-zero
          // GridSize, while a GridSize of (0,0) builds nothing.
          _LastGridSize = Vector2Int.zero;
        }

        void Update()
        {
            if (_LastGridSize != GridSize)
            {
                UpdateGrid(GridSize);
                _LastGridSize = GridSize;
            }
        }

        void UpdateGrid(Vector2Int gridSize)
        {
            RemoveRows();
            AddRows(gridSize);
        }

        void RemoveRows()
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed during this
            // loop and the old rows still count as children until then.
            for(int i = 0; i < transform.childCount; i++)
                Destroy(transform.GetChild(i).gameObject);
        }

        void AddRows(Vector2Int gridSize)
        {
            for(int i = 0; i < gridSize.y; i++)
            {
                var row = Instantiate(RowPrefab, transform).GetComponent<GridRow>();
                // AddCells is a delegate that GridRow subscribes in its Awake, which runs inside
                // Instantiate when the prefab is active; before then it is null.
                row.AddCells(CellPrefab, gridSize.x);
            }
        }
    }
}
