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

		public CanvasRenderer canvasRenderer
		{
			get { return GetComponent<CanvasRenderer>() ?? (CanvasRenderer)gameObject.AddComponent(typeof(CanvasRenderer)); }
		}

		/// <summary>No frames are drawn: the fade ends at once at its alpha.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Text : Graphic
	{
		public string text = "";
		public TextAnchor alignment;
		public int fontSize = 14;

		// Laid out as one line of fixed-width characters.
		public float preferredWidth { get { return text.Length * fontSize * 0.6f; } }
		public float preferredHeight { get { return (text.Split('\n').Length) * fontSize * 1.2f; } }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		Image imgTarget;
		// The graphic it tints: the Image on its own object unless set.
		public Image image
		{
			get { return imgTarget ?? (imgTarget = GetComponent<Image>()); }
			set { imgTarget = value; }
		}
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	public class GraphicRaycaster : Behaviour { }

	public class GridLayoutGroup : MonoBehaviour
	{
		public Vector2 cellSize;
		public Vector2 spacing;
	}

	public class Outline : MonoBehaviour
	{
		public Color effectColor;
	}

	public class ScrollRect : MonoBehaviour
	{
		public bool vertical = true;
		public bool horizontal = true;
		public RectTransform content;
		RectTransform rtViewport;

		// Without a viewport of its own, the scroll rect's own rect is the viewport, as in Unity.
		public RectTransform viewport
		{
			get { return rtViewport ?? (RectTransform)transform; }
			set { rtViewport = value; }
		}
		public float verticalNormalizedPosition;
		public float horizontalNormalizedPosition;
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class CanvasRenderer : Component
	{
		float fAlpha = 1f;
		public void SetAlpha(float alpha) { fAlpha = alpha; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
