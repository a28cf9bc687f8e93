// Stand-in for the Unity engine's UI and event system: the values that a screen would show, and
// the pointer events that the host sends; nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color;
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}

	public class ScrollRect : Behaviour { }
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector3 position;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }

	public interface IDragHandler { void OnDrag(PointerEventData eventData); }

	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

	public interface IDropHandler { void OnDrop(PointerEventData eventData); }
}
