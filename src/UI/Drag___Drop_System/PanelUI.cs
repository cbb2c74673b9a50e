using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Scrpts.UI.Drag___Drop_System
{
	/// <summary>
	/// A drop target: its image, its type, and the objects dropped on it.
	/// </summary>
	public class PanelUI : MonoBehaviour, IDropHandler
	{
		public List<ObjectUIExtensionBase> objects = new List<ObjectUIExtensionBase>();
		public PanelUIExtension.Type PanelType => _panelType;

		[SerializeField] PanelUIExtension.Type _panelType;
		protected Image _panelImage;

		void Awake()
		{
			_panelImage = GetComponent<Image>();
		}

		public virtual void OnDrop(PointerEventData eventData)
		{
		}
	}
}
