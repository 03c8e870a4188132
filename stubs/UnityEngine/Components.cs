// Stand-in for Unity's rendering and animation components: they keep their state and draw nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize;
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
	}

	[System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : System.Attribute
	{
		public HeaderAttribute(string header) { }
	}
}
