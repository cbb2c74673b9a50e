/*
 * After the base class updates the position, passes the resulting position to the linked
 * MirrorSystem, which moves the mirror and makes every laser redraw.
 */
using UnityEngine;
using Scrpts.UI.Drag___Drop_System;

namespace Scrpts.UI
{
    public class MirrorRenderer : SystemRendererHandler
    {
        [SerializeField] MirrorSystem system;

        protected override void UpdatePosition()
        {
            base.UpdatePosition();
            system.UpdatePosition(GetActuallyPosition());
        }
    }
}
