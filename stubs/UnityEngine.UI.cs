// The stand-in for Unity's UI: only Text.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
		public Color color;
		public RectTransform rectTransform;
	}
}
