// Stand-in for the Unity engine's UI, event system and scene manager: only what the game calls.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get { return sprite == null ? null : sprite.texture; } }
	}

	public class Text : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Button : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class ScrollRect : Behaviour
	{
		public float verticalNormalizedPosition { get; set; } = 1.0f;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public int pointerId { get; set; }
	}

	public class EventTrigger : MonoBehaviour
	{
		// No entries are registered in the stand-in; a derived trigger overrides this.
		public virtual void OnPointerDown( PointerEventData eventData ) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The build index that LoadScene asked for, -1 when none; the host loads it.
		public static int requestedScene { get; set; } = -1;

		public static void LoadScene( int sceneBuildIndex ) { requestedScene = sceneBuildIndex; }
	}
}
