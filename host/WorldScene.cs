// Scenes "world" + LevelManager.LevelToString(n) (the levels): root objects, scripts and the prefabs they instantiate.
using UnityEngine;

namespace CamaleonteHost
{
	public static partial class Scenes
	{
		private static void World(string name)
		{
		}
	}
}
