/*
 * Moves a mirror to the position received through its UpdatePosition delegate, which is bound in
 * Awake. It then raises the static OnChangePosition event, which each LaserSystem answers by
 * recomputing its whole beam.
 */
using UnityEngine;

namespace Scrpts.UI
{
    public class MirrorSystem : MonoBehaviour
    {
        public System.Action<Vector2> UpdatePosition;
        public static event System.Action OnChangePosition;

        void Awake()
        {
            UpdatePosition += OnUpdatePosition;
        }

        void OnDestroy()
        {
            UpdatePosition -= OnUpdatePosition;
        }

        void OnUpdatePosition(Vector2 position)
        {
            transform.position = position;
            // Raised after the move, so lasers raycast against the new position.
            OnChangePosition?.Invoke();
        }
    }
}
