// Stand-in for Unity's immediate-mode GUI: color, and Label (nothing is drawn).
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white;

		public static void Label(Rect position, string text) { }
	}
}
