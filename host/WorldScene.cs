// Scenes "world" + LevelManager.LevelToString(n) (the levels): root objects, scripts and the prefabs they instantiate.
using UnityEngine;

namespace CamaleonteHost
{
	public static partial class Scenes
	{
		// FruitManager's fruits: FruitStore clones them from the children of "fruitstore" named so.
		private static readonly string[] Frutti = ("albicocca pera banana arancia pesca avocado anguria coppagelato caramella castagne"
			+ " cocco hamburger patatine popcorn ananas ficodindia formaggio fragola fruttidibosco kiwi limone mango mela melograno"
			+ " arachide melone miele noce papaya cappuccino uva pannocchia caffe ciliegia cioccolato conogelato corona diamante"
			+ " leccalecca arcobaleno sveglia ombrello pupazzodineve donut ciuccio fungo quadrifoglio ferrodicavallo lettera0 lettera1"
			+ " lettera2 lettera3 lettera4 lettera5 ghiacciolo peperoncino colla luna polipo imbuto").Split(' ');

		// Templates of "specials" (SpecialObjectInfoColl.CollectObject), cloned and then activated by the code.
		private static readonly string[] Speciali = ("vanishfruit fxfruit1 fxfruit2 fxfruit3 fxfruit4 fxfruit1marcia fxfruit2marcia"
			+ " fxfruit3marcia fxfruit4marcia macchia1a macchia2a macchia3a macchia4a macchia1b macchia2b macchia3b macchia4b fxenemy").Split(' ');

		private static void WorldPrefabs()
		{
			prefabs["camaleonte"] = new[] { "Player", "-CamaleontePlayerController", "CamaleonteNetworkController", "CamaleonteFXController", "-BlinkController", "PhotonView" };
			prefabValues["camaleonte"] = go => go.GetComponent<PhotonView>().synchronization = ViewSynchronization.UnreliableOnChange;
			prefabs["moneta"] = new[] { null, "CollectCoin" };
			prefabs["fruitzone"] = new[] { null, "FruitExplosionTrigger" };
			prefabs["arealoader"] = new[] { "arealoader" };
			prefabs["barattolorosso"] = new[] { null, "CollectBubbleColor" };
			prefabs["barattoloblu"] = new[] { null, "CollectBubbleColor" };
			prefabs["barattologiallo"] = new[] { null, "CollectBubbleColor" };
			prefabValues["barattoloblu"] = go => go.GetComponent<CollectBubbleColor>().BubbleColor = NetworkGameController.COLOR_BLUE;
			prefabValues["barattologiallo"] = go => go.GetComponent<CollectBubbleColor>().BubbleColor = NetworkGameController.COLOR_YELLOW;
		}

		private static void World(string name)
		{
			WorldPrefabs();
			// GUIGameManager starts before NetworkGameController, which asks it for the loading screen
			Root("GUIGame", null, "GUIResizer", "GUIGameManager");
			// LevelManager starts before NetworkGameController, which asks it (online) to have the others load the level
			Root("levelmanager", null, "LevelManager", "PhotonView");
			NetworkGameController controller = Root("gamecontroller", null, "NetworkGameController", "PhotonView").GetComponent<NetworkGameController>();
			Engine.None(controller, "CurrentBossManager");	// the boss level finds its own
			controller.CanFireEnemy = name == "world1-2";	// the level whose enemies fire
			GameObject store = Root("fruitstore", null, "FruitStore", "EnemyStore", "PhotonView");
			foreach (string frutto in Frutti) Frutto(Child(store, frutto, false));
			Root("fruitmanager", null, "FruitManager");
			GameObject camera = Root("MainCamera", "MainCamera", "Camera");
			Root("bgmusic", null, "AudioSource");
			Root("Directional light", null, "Light");
			GameObject vespasiano = Root("vespasiano", null, "AreaWin");
			vespasiano.transform.position = new Vector3(0f, 0f, 80f);
			// its gift (AreaWin.Regalo), an object to bubble too
			GameObject regalo = Child(vespasiano, "regalo", true);
			regalo.tag = "bubbleobject";
			Child(regalo, "oggetto/bolla", true).AddComponent<BubbleObjectController>().BubbleObjectId = "regalo";
			vespasiano.GetComponent<AreaWin>().Regalo = regalo;
			GameObject specials = Root("specials", null);
			foreach (string s in Speciali) Child(specials, s, false);
			Child(specials, "popupfruit", true);
			GameObject target = Child(specials, "fruittarget", true);
			for (int i = 0; i < 12; i++)
				Child(target, "drop" + i, true).transform.localPosition = Quaternion.Euler(0f, i * 30f, 0f) * new Vector3(0f, 0f, 1.5f + i % 3);
			// the level's own: an object to bubble, a fall out of it, a damaging area and a tip zone
			GameObject oggetto = Root("bubbleobject", "bubbleobject");
			oggetto.transform.position = new Vector3(-15f, 0f, -15f);
			Child(oggetto, "oggetto/bolla", true).AddComponent<BubbleObjectController>().BubbleObjectId = "bubbleobject";
			Root("deadplane", "deadplane", "FallingController").transform.position = new Vector3(0f, -20f, 0f);
			Root("areadamage", null, "AreaDamage").transform.position = new Vector3(-10f, 0f, 10f);
			GameObject tip = Root("tipzone", "tipzone", "TipperController");
			tip.GetComponent<TipperController>().TipToShow = "tip02";
			tip.transform.position = new Vector3(10f, 0f, -10f);
			// a moving platform (collected by its tag) and the level's sounds
			GameObject piattaforma = Root("piattaforma", "platform", "MobilePlatformController", "PlatformInfo", "BoxCollider");
			piattaforma.GetComponent<PlatformInfo>().PlatformId = "p1";
			piattaforma.transform.position = new Vector3(20f, -0.5f, 2f);
			Root("cascata", null, "LoopingSoundController");
			GameObject pestone = Root("pestone", null, "StompSoundController");	// a stomper that falls on the floor
			pestone.transform.position = new Vector3(0f, 0.5f, 20f);
			pestone.GetComponent<StompSoundController>().RayDirection = Vector3.down;
			Root("masso", null, "FallingRockSoundController").transform.position = new Vector3(5f, 3f, 20f);
			SoundStationController[] stazioni = new SoundStationController[3];
			for (int i = 0; i < stazioni.Length; i++) stazioni[i] = Root("station" + i, null, "SoundStationController").GetComponent<SoundStationController>();
			Root("soundcentral", null, "SoundCentralStationController").GetComponent<SoundCentralStationController>().Stations = stazioni;
			// a buzzer (its mesh and collider go for a while once touched), a blinking object, and one before the camera
			// scaled at the start to a tenth of the screen's width (the goal's shots turn the main camera off)
			GameObject buzzer = Root("buzzer", null, "BuzzerController", "MeshRenderer", "BoxCollider", "AudioSource");
			buzzer.transform.position = new Vector3(-5f, -0.5f, 5f);
			buzzer.GetComponent<BuzzerController>().MRenders = new[] { buzzer.GetComponent<MeshRenderer>() };
			buzzer.GetComponent<BuzzerController>().BCollider = buzzer.GetComponent<BoxCollider>();
			Root("blinkobject", null, "BlinkObject", "MeshRenderer").transform.position = new Vector3(5f, 1f, 5f);
			Transform xscale = Part(camera, "xscaleobject", null, "XScaleModifayer", "MeshRenderer");
			xscale.localPosition = new Vector3(0f, 0f, 10f);
			xscale.GetComponent<XScaleModifayer>().calulateStartOnly = true;
			if (name == "world10-1") BossLevel();
		}

		// CollectFruit's Inspector values on the fruits: letters, power-ups, maluses (NetworkGameController's DEPOTENZIAMENTO_ cases 0..10 in this order, 0 the slow-down), achievements
		private static readonly string[] Malus = "sveglia ombrello pupazzodineve donut ciuccio fungo peperoncino luna colla polipo imbuto".Split(' ');
		private static readonly string[] PowerUp = "quadrifoglio ferrodicavallo caramella leccalecca arcobaleno".Split(' ');

		private static void Frutto(GameObject model)
		{
			string n = model.name;
			model.AddComponent<AutoRotate>().enabled = false;
			CollectFruit f = model.AddComponent<CollectFruit>();
			f.enabled = false;
			f.Lettera = n.StartsWith("lettera") ? 1 << (n[7] - '0') : 0;
			f.PowerUpLuckyQuadrifoglio = n == PowerUp[0];
			f.PowerUpLuckyFerrodicavallo = n == PowerUp[1];
			f.PowerUpFireCoolDown = n == PowerUp[2];
			f.PowerUpFireBubble = n == PowerUp[3];
			f.PowerUpFireRainbow = n == PowerUp[4];
			f.Depotenziamento = System.Array.IndexOf(Malus, n);
			if (n == "diamante") f.Achievement_ID = "ACH_DIAMONDS";
			else if (f.Lettera == 0 && f.Depotenziamento == -1 && System.Array.IndexOf(PowerUp, n) == -1) f.Achievement_ID = "ACH_EAT";
		}

		private static GameObject Child(GameObject parent, string name, bool active)
		{
			GameObject go = parent.transform.Find(name).gameObject;
			go.SetActive(active);
			return go;
		}
	}
}
