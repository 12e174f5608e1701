/*
 * Exercises single scene behaviours inside a running game: sounds tied to visibility and to a
 * sound signal, the buzzer's pause of control, blinking, the scaled logo's screen width, the crab
 * sprite facing the camera, jump particles, the platform carrying the chameleon, and the
 * statistics log with its testing and exclude files. Most tests enter the level with Game.InLevel,
 * drive it by host commands through Game.Run, then read component state directly.
 */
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
		using Game g = Game.InLevel();
		// A path counts as playing when the host's show output for it contains " playing".
		Func<string, bool> playing = path => g.Run("show " + path).Contains(" playing");
		GameObject.Find("masso").transform.position = new Vector3(5f, 8f, 20f);
		g.Run("send cascata OnBecameVisible\nsend pestone OnBecameVisible\nsend masso OnBecameVisible\nframes 1");
		Assert.True(playing("cascata") && playing("pestone"));
		Assert.False(playing("masso"));	// the floor is beyond its ray
		// Lowered to height 3, the floor comes within reach and its sound starts on the next
		// frame, while cascata stops once invisible.
		GameObject.Find("masso").transform.position = new Vector3(5f, 3f, 20f);
		g.Run("send cascata OnBecameInvisible\nframes 1");
		Assert.True(playing("masso"));
		Assert.False(playing("cascata"));
		// station1 is made invisible first, so the signal to stations 0 and 2 plays those two, and
		// the signal to all still leaves station1 silent.
		g.Run("send station1 OnBecameInvisible\nsend soundcentral SendSoundSignal 0,2");
		Assert.True(playing("station0") && playing("station2"));
		g.Run("send soundcentral SendSoundSignalToAll");
		Assert.False(playing("station1"));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void BuzzerBlinkScaleCrabSpriteAndPuffsWorkInTheLevel()
	{
		using Game g = Game.InLevel();
		GameObject p = GameObject.Find("player1");
		MeshRenderer buzzer = GameObject.Find("buzzer").GetComponent<MeshRenderer>();
		// 51 frames after the touch its sound plays, player control is off and its renderer and
		// collider are hidden; 75 frames more bring renderer and control back.
		g.Run("touch buzzer player1\nframes 51");
		Assert.True(buzzer.GetComponent<AudioSource>().isPlaying && !p.GetComponent<CamaleontePlayerController>().ControlEnable);
		Assert.False(buzzer.enabled || buzzer.GetComponent<BoxCollider>().enabled);
		g.Run("frames 75");
		Assert.True(buzzer.enabled && p.GetComponent<CamaleontePlayerController>().ControlEnable);

		MeshRenderer r = GameObject.Find("blinkobject").GetComponent<MeshRenderer>();
		bool on = r.enabled;
		// Two frames flip the blinking renderer's state; disabling BlinkObject must leave it
		// visible.
		g.Run("frames 2");
		Assert.NotEqual(on, r.enabled);
		r.GetComponent<BlinkObject>().enabled = false;
		Assert.True(r.enabled);
		GameObject logo = GameObject.Find("MainCamera/xscaleobject");	// scaled once: its box's near side, now nearer, looks a bit wider
		// The logo's on-screen width must fall between 10% and 11% of the screen width.
		Assert.InRange(PreviewScreenUtil.getObjectBounds(logo).width, Screen.width * 0.1f, Screen.width * 0.11f);

		g.Run("send granchio(Clone)/nulloanimabile OnBecameVisible\nframes 50");
		Transform crab = GameObject.Find("granchio(Clone)").transform, sprite = crab.Find("sprite");
		// After 50 frames in view the body faces +x while its sprite child faces the main camera,
		// both within 1e-4.
		Assert.True(Vector3.Distance(crab.forward, new Vector3(1f, 0f, 0f)) < 1e-4f);
		Assert.True(Vector3.Distance(sprite.forward, (Camera.main.transform.position - sprite.position).normalized) < 1e-4f);

		// Turned to yaw 180, one jump must emit 100 particles each from sgommata and sbuffocaduta
		// within 60 frames.
		p.transform.eulerAngles = new Vector3(0f, 180f, 0f);
		g.Run("button Jump down\nframes 1\nbutton Jump up\nframes 60");
		Assert.Equal(100, p.transform.Find("sgommata").GetComponent<ParticleSystem>().emitted);
		Assert.Equal(100, p.transform.Find("sbuffocaduta").GetComponent<ParticleSystem>().emitted);
		g.Run("touch areadamage player1\nleave areadamage player1\nframes 10");
		Assert.False(p.GetComponent<MeshRenderer>().enabled);	// hurt, it blinks
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void ChameleonMountsThePlatformUnderItAndIsCarried()
	{
		using Game g = Game.InLevel();
		GameObject chameleon = GameObject.Find("player1");
		GameObject platform = GameObject.Find("piattaforma");
		Vector3 start = chameleon.transform.position;
		platform.transform.position = start + new Vector3(0f, -0.5f, 0f); // its top level with the floor, under the chameleon
		g.Run("frames 1");
		// One frame after the platform is placed, the chameleon records its id "p1".
		Assert.Equal("p1", chameleon.GetComponent<CamaleontePlayerController>().LastMountedPlatformId);
		platform.transform.position += new Vector3(3f, 0f, 0f);
		// Moving the platform 3 along x carries the chameleon by the same 3 as its child; leave
		// unparents it and a touch parents it again.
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
		using Game g = new Game();
		// A plain Game, not in a level: neither a testing file nor a log exists yet.
		Assert.False(LorviLiaStatisticsController.ExistTestingFile());
		Assert.Null(LorviLiaStatisticsController.GetStatLog());
		LorviLiaStatisticsController.WriteLog(LorviLiaStatisticsController.K_START_GAME, 2);
		LorviLiaStatisticsController.WriteLog(LorviLiaStatisticsController.K_START_LEVEL, 1, 3, 10, 5000000000L);
		LorviLiaStatisticsController.WriteLog(LorviLiaStatisticsController.K_END_LEVEL, 1, 2, 11, 600L, 7);
		LorviLiaStatisticsController.WriteLog(LorviLiaStatisticsController.K_DIE);
		Assert.True(LorviLiaStatisticsController.ExistTestingFile());
		// Each line is the key, each argument followed by ';', then a time, ended by CRLF; the
		// trailing CRLF makes Split return a fifth, empty entry, and 5000000000 must be written in
		// full past int range.
		string[] lines = Encoding.UTF8.GetString(LorviLiaStatisticsController.GetStatLog()).Split("\r\n");
		string[] heads = { "SG;2;", "SL;1;3;10;5000000000;", "EL;1;2;11;600;7;", "DIE;" };
		Assert.Equal(5, lines.Length);
		for (int i = 0; i < 4; i++)
		{
			Assert.StartsWith(heads[i], lines[i]);
			// ParseExact throws on any other time format, failing the test.
			DateTime.ParseExact(lines[i].Substring(heads[i].Length), "dd/MM/yyyy HH:mm:ss", null);
		}
		LorviLiaStatisticsController.ResetTestingFile();
		Assert.False(LorviLiaStatisticsController.ExistTestingFile());
		// A second StatOff still leaves the exclude file in place, and StatOn removes it.
		LorviLiaStatisticsController.StatOff();
		LorviLiaStatisticsController.StatOff();
		Assert.True(LorviLiaStatisticsController.ExistExcludeFile());
		LorviLiaStatisticsController.StatOn();
		Assert.False(LorviLiaStatisticsController.ExistExcludeFile());
	}
}
