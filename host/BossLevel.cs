// Scene "world10-1" (level 58, the boss): what its Inspector sets on the game controller and on the octopus
// (BossManager: five toilets with five sub-positions each, the head and four tentacles that the animations move),
// and the trigger that ends the game (EndGameController).
using UnityEngine;

namespace CamaleonteHost
{
	public static partial class Scenes
	{
		private static readonly string[] PartiPolipo = { "polipo", "tentacolo1", "tentacolo2", "tentacolo3", "tentacolo4" };

		private static void BossLevel()
		{
			GameObject.Find("gamecontroller").GetComponent<NetworkGameController>().BossStage = true;
			GameObject boss = Root("boss", "bossmanager", "BossManager", "PhotonView");
			BossManager m = boss.GetComponent<BossManager>();
			int n = BossManager.K_MAX;
			m.IndexPosizioni = new[] { 0, 1, 2, 3, 4 };
			m.PosizioniCessi = new Transform[n];
			m.PosizioniSottoCessi = new Transform[n * 5];
			m.Capsule = new MeshCollider[n];
			m.TPolipo = new Transform[n];
			m.Anims = new Animator[n];
			m.SkinPopilo = new SkinnedMeshRenderer[n];
			for (int k = 0; k < n; k++)
			{
				Transform cesso = Part(boss, "cesso" + k, null);
				cesso.localPosition = new Vector3(k * 10f - 20f, 0f, 20f);
				m.PosizioniCessi[k] = cesso;
				m.Capsule[k] = Part(cesso.gameObject, "capsula", "boss", "MeshCollider").GetComponent<MeshCollider>();
				for (int j = 0; j < 5; j++) m.PosizioniSottoCessi[k * 5 + j] = Part(cesso.gameObject, "sottocesso" + j, null);
				Transform parte = Part(boss, PartiPolipo[k], null, "-Animator", "SkinnedMeshRenderer", "BossAnimatorEventHandler");
				m.TPolipo[k] = parte;
				m.Anims[k] = parte.GetComponent<Animator>();
				m.SkinPopilo[k] = parte.GetComponent<SkinnedMeshRenderer>();
				BossAnimatorEventHandler handler = parte.GetComponent<BossAnimatorEventHandler>();
				handler.CurrentManager = m;
				handler.IsTesta = k == BossManager.K_INDEX_POLIPO;
			}
			// one texture per colour (white, red, blue, yellow), one sound per toilet, three fruit spouts
			m.TextureTesta = Blanks<Texture>("testa", 4);
			m.TextureTentacolo = Blanks<Texture>("tentacolo", 4);
			m.SchivatoSound = Blanks<AudioSource>("schivato", n);
			m.SingleHitSound = Blanks<AudioSource>("singlehit", n);
			m.MultipleHitSound = Blanks<AudioSource>("multiplehit", n);
			m.DeadSound = Blanks<AudioSource>("dead", n);
			m.TSpawnFruits = Blanks<Transform>("spawnfruit", 3);
			m.AudioSpawnFruits = Blanks<AudioSource>("audiospawnfruit", 3);
			for (int i = 0; i < 3; i++) m.TSpawnFruits[i].position = new Vector3(i * 10f - 10f, 0f, 10f);
			// the door opens and the stars fall when the octopus is dead
			m.PortaAnimator = (Animator)Engine.BlankAsset(typeof(Animator), "porta");
			m.PortaAnimator.enabled = false;
			m.PioggiaStelle = (GameObject)Engine.BlankAsset(typeof(GameObject), "pioggiastelle");
			m.PioggiaStelle.SetActive(false);
			Root("endgame", null, "EndGameController").transform.position = new Vector3(0f, 0f, 40f);
		}

		private static T[] Blanks<T>(string name, int count) where T : Object
		{
			T[] a = new T[count];
			for (int i = 0; i < count; i++) a[i] = (T)Engine.BlankAsset(typeof(T), name + i);
			return a;
		}
	}
}
