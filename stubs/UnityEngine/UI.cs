// Stand-in for Unity's UI package (UnityEngine.UI) and UnityEngine.Events. Not Unity: the widgets hold
// their state and draw nothing; the host's `show` prints the Texts and Buttons.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listAction = new List<UnityAction>();
		public void AddListener(UnityAction call) { listAction.Add(call); }
		public void Invoke() { foreach (var call in listAction.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class ScrollRect : MonoBehaviour
	{
		public bool vertical = true;
		public bool horizontal = true;
		public RectTransform viewport;
		public RectTransform content;
		public float verticalNormalizedPosition;
		public float horizontalNormalizedPosition;
	}
}
