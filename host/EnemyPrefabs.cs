// The enemy prefabs (BubbleUtility.GetEnemyPrefabName) and what their Inspector holds; the boss level's objects.
using UnityEngine;

namespace CamaleonteHost
{
	public static partial class Scenes
	{
		/// <summary>An enemy: the root (tag "enemy") with its scripts; "nulloanimabile" (the animated body, seen by the
		/// camera: ShutDownEnemyController) holding "corpo" (tag "bodyenemy"); "bolla" (tag "bollaenemy", BollaController);
		/// "areadanno" (AreaDamageEnemy) and "sparonemico" (FireEnemyController) pointing at the root's EnemyController;
		/// "sprite" (SpriteLookAtCamera), the enemy's sprite that faces the camera.
		public static GameObject EnemyPrefab(string path)
		{
			bool enemy = false;
			for (int i = 0; i < 30 && !enemy; i++) enemy = path == BubbleUtility.GetEnemyPrefabName(i);
			if (!enemy) return null;
			GameObject go = null;
			Engine.Build(true, () =>
			{
				go = Root(path, "enemy", "PhotonView", "NavMeshAgent", "Animator", "EnemyController", "-ProximityController", "EnemySoundController");
				EnemyController controller = go.GetComponent<EnemyController>();
				controller.MaterialsToChange = new[] { "nulloanimabile/corpo" };
				go.GetComponent<ProximityController>().DamagePoints = new[] { "nulloanimabile" };
				Transform body = Part(go, "nulloanimabile", null, "ShutDownEnemyController");
				Part(body.gameObject, "corpo", "bodyenemy");
				Part(go, "sprite", null, "SpriteLookAtCamera");
				Part(go, "bolla", "bollaenemy", "BollaController");
				Part(go, "areadanno", null, "AreaDamageEnemy").GetComponent<AreaDamageEnemy>().Controller = controller;
				Part(go, "sparonemico", null, "ParticleSystem", "FireEnemyController").GetComponent<FireEnemyController>().Controller = controller;
			});
			go.GetComponent<EnemyController>().TrackingPlayer = null;	// None in the Inspector
			return go;
		}

		private static Transform Part(GameObject parent, string name, string tag, params string[] scripts)
		{
			Transform t = Root(name, tag, scripts).transform;
			t.SetParent(parent.transform, false);
			return t;
		}
	}
}
