/*
 * After the base class updates the position, passes the resulting position to the linked
 * LaserSystem, which moves the emitter and redraws the beam.
 */
using UnityEngine;
using Scrpts.UI.Drag___Drop_System;

namespace Scrpts.UI
{
    public class LaserRenderer : SystemRendererHandler
    {
        [SerializeField] LaserSystem system;

        protected override void UpdatePosition()
        {
            base.UpdatePosition();
            system.UpdatePosition(GetActuallyPosition());
        }
    }
}
