/*
 * The concrete draggable UI object, which requires an Image. Each override only forwards to
 * ObjectUIExtensionBase, so all pointer and drag behaviour lives in the base class.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Scrpts.UI.Drag___Drop_System
{
    [RequireComponent(typeof(Image))]
	public class ObjectUIExtension : ObjectUIExtensionBase
	{
		public override void Awake()
		{
			base.Awake();
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			base.OnPointerDown(eventData);
		}

		public override void OnDrag(PointerEventData eventData)
		{
			base.OnDrag(eventData);
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			base.OnPointerUp(eventData);
		}
	}
}
