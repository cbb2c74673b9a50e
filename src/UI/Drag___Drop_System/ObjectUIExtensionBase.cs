using UnityEngine;
using UnityEngine.EventSystems;

namespace Scrpts.UI.Drag___Drop_System
{
	/// <summary>
	/// A draggable item: it follows the pointer, goes back onto its panel when let go, and takes
	/// the type of the panel it is dropped on. A spawned item starts as Shop.
	/// </summary>
	public class ObjectUIExtensionBase : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
	{
		public PanelUIExtension.Type ActuallyRowType;

		public virtual void Awake()
		{
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			transform.position = eventData.position;
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			transform.position = transform.parent.position;
		}

		public void OnDropToPanel(PanelUIExtension panel)
		{
			transform.SetParent(panel.transform);
			transform.position = panel.transform.position;
			ActuallyRowType = panel.PanelType;
		}
	}
}
