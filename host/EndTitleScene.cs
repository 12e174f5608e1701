// Scene "endtitle" (the end titles, after the boss): its root object and the script Unity would start there, with its buttons.
using UnityEngine;
using UnityEngine.UI;

namespace CamaleonteHost
{
	public static partial class Scenes
	{
		/// <summary>How many frames the titles' Inspector gives EndTitleController (ACH_END comes at frame 6).</summary>
		public const int EndTitleFrames = 7;

		private static void EndTitle()
		{
			EndTitleController titles = Root("EndTitle", null, "EndTitleController").GetComponent<EndTitleController>();
			titles.Frames = new Sprite[EndTitleFrames];
			for (int i = 0; i < EndTitleFrames; i++) titles.Frames[i] = (Sprite)Engine.BlankAsset(typeof(Sprite), "endtitle" + (i + 1));
			// the Next/Back buttons, their onClick wired in the Inspector
			titles.BtNext = Child(titles.gameObject, "BtNext", true).AddComponent<Button>();
			titles.BtNext.onClick.AddListener(titles.NextFrame);
			titles.BtPrev = Child(titles.gameObject, "BtPrev", true).AddComponent<Button>();
			titles.BtPrev.onClick.AddListener(titles.PrevFrame);
		}
	}
}
