/*
 * A drop-target panel that records objects dropped on it and highlights while the pointer is over
 * it. OnDrop hands the dragged object this panel and adds it to the inherited objects list. Enter
 * and exit swap the panel image's colour with the one captured in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Scrpts.UI.Drag___Drop_System
{
	public class PanelUIExtension : PanelUI, IPointerEnterHandler, IPointerExitHandler
	{
		public Color PanelColor => _panelColor;
		public enum Type {
			Shop,
			GameGrid
		}

		Color _panelColor;

		void Start()
		{
			// Captured in Start, so a colour change made later is lost on the next pointer exit.
			_panelColor = _panelImage.color;
		}

		void OnDestroy()
		{
			objects.Clear();
		}

		public override void OnDrop(PointerEventData eventData)
		{
			base.OnDrop(eventData);
			
			// pointerDrag is the object being dragged; one without ObjectUIExtensionBase is
			// ignored.
			ObjectUIExtensionBase draggableObject = eventData.pointerDrag.GetComponent<ObjectUIExtensionBase>();
			
			if(draggableObject)
			{
				draggableObject.OnDropToPanel(this);
				objects.Add(draggableObject);		
			}
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			// Highlight is half-transparent white, whatever the panel's own colour.
			_panelImage.color = new Color(1f, 1f, 1f, 0.5f);
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			_panelImage.color = _panelColor;
		}
	}
}
