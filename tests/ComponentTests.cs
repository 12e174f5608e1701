using System;
using System.IO;
using System.Text;
using CamaleonteHost;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	// An object of the loaded scene with its scripts, woken as the scene's are.
	private static GameObject Make(string name, string tag, params string[] scripts)
	{
		GameObject go = null;
		Engine.Build(false, () => go = Scenes.Root(name, tag, scripts));
		return go;
	}

	private static GameObject MainCamera()
	{
		GameObject cam = Make("MainCamera", "MainCamera", "Camera");
		cam.transform.position = new Vector3(0f, 0f, -10f);
		return cam;
	}

	[Fact]
	public void SoundsPlayWhileVisibleAndStationsOnSignal()
	{
		Game g = Game.InLevel();
		Func<string, bool> playing = path => g.Run("show " + path).Contains(" playing");
		GameObject.Find("masso").transform.position = new Vector3(5f, 8f, 20f);
		g.Run("send cascata OnBecameVisible\nsend pestone OnBecameVisible\nsend masso OnBecameVisible\nframes 1");
		Assert.True(playing("cascata") && playing("pestone"));
		Assert.False(playing("masso"));	// the floor is beyond its ray
		GameObject.Find("masso").transform.position = new Vector3(5f, 3f, 20f);
		g.Run("send cascata OnBecameInvisible\nframes 1");
		Assert.True(playing("masso"));
		Assert.False(playing("cascata"));
		g.Run("send station1 OnBecameInvisible\nsend soundcentral SendSoundSignal 0,2");
		Assert.True(playing("station0") && playing("station2"));
		g.Run("send soundcentral SendSoundSignalToAll");
		Assert.False(playing("station1"));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void EffectsBlinkFadeTurnPuffAndScale()
	{
		Game g = new Game();
		MainCamera();
		BlinkController blink = Make("blink", null, "BlinkController").GetComponent<BlinkController>();
		BlinkObject obj = null;
		Engine.Build(false, () => (obj = Scenes.Root("blinkobject", null, "BlinkObject").GetComponent<BlinkObject>()).SearchPath = "mesh");
		GameObject sprite = Make("sprite", null, "SpriteLookAtCamera", "AutoDestroy"), fx = Make("fx", null, "CamaleonteFXController");
		sprite.transform.position = new Vector3(5f, 0f, 0f);
		g.Run("frames 9");
		MeshRenderer r = blink.GetComponent<MeshRenderer>(), ro = obj.transform.Find("mesh").GetComponent<MeshRenderer>();
		Assert.True(r.enabled && ro.enabled);
		g.Run("frames 1");
		Assert.False(r.enabled || ro.enabled);
		blink.enabled = obj.enabled = false;
		Assert.True(r.enabled && ro.enabled);
		Assert.True(Vector3.Distance(sprite.transform.forward, new Vector3(-5f, 0f, -10f).normalized) < 1e-4f);
		g.Run("frames 100");
		Assert.Null(GameObject.Find("sprite"));

		fx.transform.position = new Vector3(0f, 5f, 0f);
		g.Run("frames 1");
		fx.transform.position = Vector3.zero;
		fx.transform.eulerAngles = new Vector3(0f, 180f, 0f);
		g.Run("frames 1");
		Assert.Equal(100, fx.transform.Find("sbuffocaduta").GetComponent<ParticleSystem>().emitted);
		Assert.Equal(100, fx.transform.Find("sgommata").GetComponent<ParticleSystem>().emitted);

		GameObject logo = Make("logo", null, "XScaleModifayer");
		logo.transform.position = new Vector3(0f, 0f, 10f);
		g.Run("frames 20");
		Assert.InRange(PreviewScreenUtil.getObjectBounds(logo).width, Screen.width * 0.099f, Screen.width * 0.101f);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void ChameleonMountsThePlatformUnderItAndIsCarried()
	{
		Game g = Game.InLevel();
		GameObject chameleon = GameObject.Find("player1");
		GameObject platform = GameObject.Find("piattaforma");
		Vector3 start = chameleon.transform.position;
		platform.transform.position = start + new Vector3(0f, -0.5f, 0f); // its top level with the floor, under the chameleon
		g.Run("frames 1");
		Assert.Equal("p1", chameleon.GetComponent<CamaleontePlayerController>().LastMountedPlatformId);
		platform.transform.position += new Vector3(3f, 0f, 0f);
		g.Run("frames 5");
		Assert.Same(platform.transform, chameleon.transform.parent);
		Assert.True(Vector3.Distance(start + new Vector3(3f, 0f, 0f), chameleon.transform.position) < 1e-4f);
		g.Run("leave piattaforma player1");
		Assert.Null(chameleon.transform.parent);
		g.Run("touch piattaforma player1");
		Assert.Same(platform.transform, chameleon.transform.parent);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void StatisticsLogAndExcludeFile()
	{
		new Game();
		Assert.False(LorviLiaStatisticsController.ExistTestingFile());
		Assert.Null(LorviLiaStatisticsController.GetStatLog());
		LorviLiaStatisticsController.WriteLog(LorviLiaStatisticsController.K_START_GAME, 2);
		LorviLiaStatisticsController.WriteLog(LorviLiaStatisticsController.K_START_LEVEL, 1, 3, 10, 5000000000L);
		LorviLiaStatisticsController.WriteLog(LorviLiaStatisticsController.K_END_LEVEL, 1, 2, 11, 600L, 7);
		LorviLiaStatisticsController.WriteLog(LorviLiaStatisticsController.K_DIE);
		Assert.True(LorviLiaStatisticsController.ExistTestingFile());
		string[] lines = Encoding.UTF8.GetString(LorviLiaStatisticsController.GetStatLog()).Split("\r\n");
		string[] heads = { "SG;2;", "SL;1;3;10;5000000000;", "EL;1;2;11;600;7;", "DIE;" };
		Assert.Equal(5, lines.Length);
		for (int i = 0; i < 4; i++)
		{
			Assert.StartsWith(heads[i], lines[i]);
			DateTime.ParseExact(lines[i].Substring(heads[i].Length), "dd/MM/yyyy HH:mm:ss", null);
		}
		LorviLiaStatisticsController.ResetTestingFile();
		Assert.False(LorviLiaStatisticsController.ExistTestingFile());
		LorviLiaStatisticsController.StatOff();
		LorviLiaStatisticsController.StatOff();
		Assert.True(LorviLiaStatisticsController.ExistExcludeFile());
		LorviLiaStatisticsController.StatOn();
		Assert.False(LorviLiaStatisticsController.ExistExcludeFile());
	}

	[Fact]
	public void RemoteChameleonFollowsWhatTheStreamSends()
	{
		Game g = new Game();
		GameObject platform = Make("piattaforma", "platform", "PlatformInfo");
		platform.GetComponent<PlatformInfo>().PlatformId = "p1";
		platform.transform.position = new Vector3(10f, 0f, 0f);
		NetworkGameController game = NetworkGameController.CurrentGameController = (NetworkGameController)Engine.BlankAsset(typeof(NetworkGameController), "game");
		game.Platforms = new SpecialObjectInfoColl();
		game.Platforms.CollectPlatform();
		GameObject me = Make("camaleonte", "Player", "CamaleonteNetworkController", "CamaleontePlayerController");
		GameObject other = Make("camaleonte2", "Player", "CamaleonteNetworkController", "CamaleontePlayerController");
		me.GetComponent<CamaleontePlayerController>().enabled = other.GetComponent<CamaleontePlayerController>().enabled = false;
		me.GetComponent<CamaleontePlayerController>().LastMountedPlatformId = "p1";
		me.transform.localPosition = new Vector3(1f, 2f, 3f);
		me.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
		me.GetComponent<Animator>().SetFloat("speed", 0.5f);
		me.GetComponent<Animator>().SetBool("jump", true);

		PhotonStream written = new PhotonStream(true, null);
		Engine.Call(me.GetComponent<CamaleonteNetworkController>(), "OnPhotonSerializeView", written, new PhotonMessageInfo());
		Assert.Equal(10, written.Count);
		Engine.Call(other.GetComponent<CamaleonteNetworkController>(), "OnPhotonSerializeView", new PhotonStream(false, written.ToArray()), new PhotonMessageInfo());
		Assert.Equal(0.5f, other.GetComponent<Animator>().GetFloat("speed"));
		Assert.True(other.GetComponent<Animator>().GetBool("jump"));
		g.Run("frames 40");
		NetworkGameController.CurrentGameController = null;
		Assert.Same(platform.transform, other.transform.parent);
		Assert.True(Vector3.Distance(new Vector3(11f, 2f, 3f), other.transform.position) < 0.01f);
		Assert.True(Vector3.Distance(me.transform.forward, other.transform.forward) < 0.01f);
		Assert.Equal(0, Engine.Errors);
	}
}
