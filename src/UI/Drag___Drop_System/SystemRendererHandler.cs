using UnityEngine;

namespace Scrpts.UI.Drag___Drop_System
{
    /// <summary>
    /// Tells a system when its draggable object has moved. LateUpdate runs after LaserSystem.Update
    /// has set IsOnGrid, so the redraw sees where the object now stands.
    /// </summary>
    public class SystemRendererHandler : MonoBehaviour
    {
        Vector2 _lastPosition;

        void LateUpdate()
        {
            if (GetActuallyPosition() != _lastPosition)
                UpdatePosition();
        }

        protected virtual void UpdatePosition()
        {
            _lastPosition = GetActuallyPosition();
        }

        protected Vector2 GetActuallyPosition()
        {
            return transform.position;
        }
    }
}
