// Stand-in for Unity's immediate-mode GUI: color, and Label keeping the labels of the last frame that drew any.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		private static readonly List<string> labels = new List<string>();
		private static int labelsFrame = -1;

		public static Color color = Color.white;

		/// <summary>Draws nothing; the texts are kept for reading back (Labels).</summary>
		public static void Label(Rect position, string text)
		{
			if (labelsFrame != Time.frameCount) { labels.Clear(); labelsFrame = Time.frameCount; }
			labels.Add(text);
		}
		public static string[] Labels { get { return labels.ToArray(); } }
	}
}
