// Scene "main" (the menu): its root objects and the scripts Unity would start there.
using UnityEngine;

namespace CamaleonteHost
{
	public static partial class Scenes
	{
		private static void MainMenu()
		{
			Root("GUIManagerMenu", null, "GUIManagerMenu", "SlotController", "StoryModeInfo", "JoypadInfo", "SoundInfo");
			Root("LevelManager", null, "LevelManager", "PhotonView");
			Root("MyNetworkManager", null, "MyNetworkManager");
			Root("OnlineAccountController", null, "OnlineAccountController");
			Root("GUIMenu", null, "GUIResizer");
			// the dressing room's chameleon, found by name (GameObject.Find("camaleonte"))
			Root("camaleonte", null, "AutoRotate");
		}
	}
}
