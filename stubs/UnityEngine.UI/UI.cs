// Stand-in of the Unity engine's UI (UnityEngine.UI): not Unity, only what the game's scripts call.
// Nothing is drawn: Host.ScreenText prints what would show.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public struct ColorBlock
	{
		public Color normalColor;
		public Color highlightedColor;
	}

	public class Button : Behaviour
	{
		public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white };
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class GridLayoutGroup : Behaviour
	{
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}
}
