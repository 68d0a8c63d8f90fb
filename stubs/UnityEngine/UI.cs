// Stand-in for the Unity engine's UI: not the engine's code.
namespace UnityEngine.UI {

	public class Image : Component {
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Text : Component {
		public string text;
	}
}
