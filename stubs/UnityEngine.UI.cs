// Stand-in for Unity's UI (UnityEngine.UI): the Text, Button and Image components the scripts read and set.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
	}
}
