// Scene "main" (the menu): its root objects and the scripts Unity would start there.
using UnityEngine;

namespace CamaleonteHost
{
	public static partial class Scenes
	{
		private static void MainMenu()
		{
		}
	}
}
