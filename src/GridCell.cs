/*
 * Caches its own Transform in Awake and exposes UpdateGridCell, which GridRow calls on each cell
 * it creates.
 */
using UnityEngine;

namespace Scrpts
{
    public class GridCell : MonoBehaviour
    {
        [SerializeField] Transform _tranform;

        void Awake()
        {
            _tranform = transform;
        }

        public void UpdateGridCell()
        {
        }
    }
}
