/*
 * Plays slot A's story start from the intro and checks level start-up, HUD and tips, movement and
 * shooting, joypad layout on a mobile platform, damage and death, checkpoints, pause with saving,
 * and tip zones. Shown treats a GUIGame form as visible when it sits at local position zero, and
 * Slot reads a slot's saved values back through a new StoryModeInfo, so saving is checked by what
 * a later load returns.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	// Slot A's "start game" from the main menu: the level loads at the end of the last frame.
	private const string StartGame = "click GUIMenu/frmMain/btstorymode\nframes 2\nclick GUIMenu/frmSlotSelection/btslota\nframes 2\n"
		+ "click GUIMenu/frmSlotSelection/btstartgame\nframes 2";

	// The level running, its start-up tip closed.
	private static GameInfo Info { get { return NetworkGameController.CurrentGameInfo; } }
	private static NetworkGameController Controller { get { return NetworkGameController.CurrentGameController; } }
	private static bool Shown(string form) { return GameObject.Find("GUIGame/" + form).transform.localPosition == Vector3.zero; }
	/// <summary>
	/// Counts scene objects by clone name: Count("moneta") matches each moneta(Clone).
	/// </summary>
	private static int Count(string clone) { return Engine.SceneObjects().Count(o => o.name == clone + "(Clone)"); }

	private static StoryModeInfo Slot(string slot)
	{
		StoryModeInfo s = new GameObject("slot").AddComponent<StoryModeInfo>();
		s.currentslot = slot;
		s.Load();
		return s;
	}

	[Fact]
	public void SlotAStartsTheLevelFromItsMapSheetThenShowsHudSavesAndTheFirstTip()
	{
		using Game g = new Game();
		g.Run("click GUIIntro/sfondo\nframes 3\n" + StartGame);
		// Story mode runs offline but still inside a room; the loading window shows the level's
		// sheet and world1-1 is already loaded.
		Assert.True(PhotonNetwork.offlineMode && PhotonNetwork.inRoom);
		Assert.Equal("frmloading", g.Eval("GUIManagerMenu.CurrentGuiManager.currentwindow"));
		Assert.Equal("1-1", g.Eval("GUIManagerMenu.CurrentGuiManager.tsfondoloading.mainTexture.name"));
		Assert.Equal("world1-1", g.Eval("Application.loadedLevelName"));
		g.Run("frames 1");
		// One frame in: 3 moneta, 1 fruitzone, 1 barattolorosso, 2 arealoader and 1 granchio with
		// 2 waypoints, and area0 is the active loader.
		Assert.Equal(new[] { 3, 1, 1, 2, 1 }, new[] { Count("moneta"), Count("fruitzone"), Count("barattolorosso"), Count("arealoader"), Count("granchio") });
		Assert.Equal(2, GameObject.Find("granchio(Clone)").GetComponent<EnemyController>().Waypoints.Length);
		Assert.True(Controller.Areas["area0"].GObject.GetComponent<AreaLoaderController>().IsActive);
		Assert.Equal(new Vector3(2f, 0.1f, 2f), Controller.PlayerSpawnPosition);
		// The spawn point sits at height 0.1 while the player stands at 0.
		Assert.Equal(new Vector3(2f, 0f, 2f), GameObject.Find("player1").transform.position);
		Assert.False(Shown("frmGame"));
		// 101 frames later the HUD shows life 10, score 0, coin 0 and enemy 1 with no letter
		// image, and slot A has been saved with a date.
		g.Run("frames 101");
		Assert.True(Shown("frmGame"));
		Assert.Equal(new[] { "10", "0", "0", "1" }, new[] { "llife", "lscore", "lcoin", "lenemy" }.Select(l => GameObject.Find("GUIGame/frmGame/" + l).GetComponent<UILabel>().text));
		Assert.Null(GameObject.Find("GUIGame/frmGame/imglettera0"));
		Assert.NotEqual(-1, Slot("a").yyyy);
		g.Run("frames 50");
		// 50 frames on, the first tip stops time at scale 0; closing it restores 1 and records
		// tip01 as shown.
		Assert.True(Shown("frmTip"));
		Assert.Equal(0f, Time.timeScale);
		g.Run("click GUIGame/frmTip/btclosetip");
		Assert.True(Shown("frmGame"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(TipperController.AlreadyShowTip("tip01"));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void TheChameleonWalksWithoutSkiddingJumpsLandsAndShootsAsItsPowerUpSays()
	{
		using Game g = Game.InLevel();
		Transform p = GameObject.Find("player1").transform;
		ParticleSystem skid = p.Find("sgommata").GetComponent<ParticleSystem>();
		int skids = skid.emitted;
		// Walking left for 10 frames moves x below 0 without emitting skid particles.
		g.Run("axis Horizontal -1\nframes 10\naxis Horizontal 0");
		Assert.True(p.position.x < 0f);
		Assert.Equal(skids, skid.emitted);
		g.Run("button Jump down\nframes 1\nbutton Jump up\nframes 20");
		// 20 frames after the jump it is above 5, and 60 later back at 0.
		Assert.True(p.position.y > 5f);
		g.Run("frames 60");
		Assert.Equal(0f, p.position.y);
		g.Run("touch barattolorosso(Clone) player1");
		Assert.Equal(new long[] { NetworkGameController.COLOR_RED, 50, 2 }, new[] { Info.bubblecolor, Info.bubblecounter, Info.bubblepointmultiplier });
		Info.powerup = 1;
		Info.bubblecounter = 2;
		g.Run("button Fire1 down\nframes 1\nbutton Fire1 up");
		// three bubbles: two red ones at 2 points spend the colour, the third is white at 1 point
		Assert.Equal(5, Info.score);
		// Worked: 2 + 2 + 1 = 5 points; the spent colour leaves white, counter -1 and multiplier
		// 1.
		Assert.Equal(new long[] { NetworkGameController.COLOR_WHITE, -1, 1 }, new[] { Info.bubblecolor, Info.bubblecounter, Info.bubblepointmultiplier });
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void OnAMobileTheJoypadWidgetsComeFromTheJoypadFile()
	{
		using Game g = new Game();
		// platform Android switches the host before the start, so the joypad widgets are placed
		// from CurrentJoypad.
		g.Run("click GUIIntro/sfondo\nframes 3\nplatform Android\n" + StartGame + "\nframes 2");
		JoypadInfo pad = Controller.CurrentJoypad;
		UITexture fire = GameObject.Find("GUIGame/frmGame/jfireup").GetComponent<UITexture>();
		Assert.True(fire.enabled);
		// jfireup takes xfire, yfire and sizebutton from the joypad data while jbase stays
		// disabled.
		Assert.Equal(new Vector3(pad.xfire, pad.yfire, 0f), fire.transform.localPosition);
		Assert.Equal(pad.sizebutton, fire.width);
		Assert.False(GameObject.Find("GUIGame/frmGame/jbase").GetComponent<UITexture>().enabled);
	}

	[Fact]
	public void DamageBlinksTheShieldAFallRespawnsAndNoLifeEndsTheGame()
	{
		using Game g = Game.InLevel();
		GameObject p = GameObject.Find("player1");
		CamaleontePlayerController c = p.GetComponent<CamaleontePlayerController>();
		// A hit costs one life, 10 to 9, raises the shield, starts blinking and takes control for
		// under 70 frames; 200 more frames end shield and blinking.
		g.Run("touch areadamage player1\nleave areadamage player1");
		Assert.Equal(9, Info.life);
		Assert.True(c.ShieldActive && p.GetComponent<BlinkController>().enabled && !c.ControlEnable);
		g.Run("frames 70");
		Assert.True(c.ControlEnable);
		g.Run("frames 200");
		Assert.False(c.ShieldActive || p.GetComponent<BlinkController>().enabled);
		g.Run("axis Horizontal 1\nframes 20\naxis Horizontal 0\ntouch deadplane player1");
		// A fall into deadplane costs another life and puts the player at PlayerSpawnPosition.
		Assert.Equal(8, Info.life);
		Assert.Equal(Controller.PlayerSpawnPosition, p.transform.position);
		Info.life = 1;
		// 260 frames let the shield end, so the hit with 1 life left counts, killing the player
		// and showing frmGameOver.
		g.Run("frames 260\ntouch areadamage player1\nframes 1");
		Assert.True(c.IsDead && Shown("frmGameOver"));
		g.Run("click GUIGame/frmGameOver/btbacktomain\nframes 3");
		Assert.Equal("main", g.Eval("Application.loadedLevelName"));
		Assert.Equal("frmmain", g.Eval("GUIManagerMenu.CurrentGuiManager.currentwindow"));	// no "Disconnected" error over it
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void TouchingAnAreaLoaderMakesItTheCheckpointAndSavesSlotA()
	{
		using Game g = Game.InLevel();
		// The arealoader addressed by #2 becomes the active checkpoint in place of area0, shows
		// the save icon and stores index 1 in slot A.
		g.Run("touch arealoader(Clone)#2 player1");
		Assert.True(Controller.Areas["area1"].GObject.GetComponent<AreaLoaderController>().IsActive);
		Assert.False(Controller.Areas["area0"].GObject.GetComponent<AreaLoaderController>().IsActive);
		Assert.NotNull(GameObject.Find("GUIGame/frmGame/imgsave"));
		Assert.Equal(1, Slot("a").currentarealoader);
		// 105 frames later the icon is gone, and a fall respawns at that checkpoint, (32,0.1,2).
		g.Run("frames 105\ntouch deadplane player1");
		Assert.Null(GameObject.Find("GUIGame/frmGame/imgsave"));
		Assert.Equal(new Vector3(32f, 0.1f, 2f), GameObject.Find("player1").transform.position);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void PauseStopsTimeSavesASlotAndQuitsToTheMenuOnYes()
	{
		using Game g = Game.InLevel();
		Info.score = 77;
		// Pause stops time at 0 and resume restores 1.
		g.Run("click GUIGame/frmGame/btpause\nframes 1");
		Assert.True(Shown("frmPause") && Time.timeScale == 0f);
		g.Run("click GUIGame/frmPause/btresume");
		Assert.True(Shown("frmGame") && Time.timeScale == 1f);
		g.Run("click GUIGame/frmGame/btpause\nclick GUIGame/frmPause/btsaveb");
		Assert.Equal(77, Slot("b").score);
		g.Run("click GUIGame/frmPause/btsavea\nframes 2");
		Assert.True(Shown("frmPause") && Slot("a").score == 77);	// slot A only saves, as B and C do
		// No on the quit dialog returns to frmPause; yes loads main.
		g.Run("click GUIGame/frmPause/btquit\nclick GUIGame/frmDialog/btno\nframes 2");
		Assert.True(Shown("frmPause"));
		g.Run("click GUIGame/frmPause/btquit\nclick GUIGame/frmDialog/btyes\nframes 3");
		Assert.Equal("main", g.Eval("Application.loadedLevelName"));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void ATipZoneShowsItsTipOnceAndIsGoneFromTheNextStart()
	{
		using Game g = Game.InLevel();
		// The first touch shows the tip and stops time; after closing, a second touch shows
		// nothing.
		g.Run("touch tipzone player1");
		Assert.True(Shown("frmTip") && Time.timeScale == 0f);
		g.Run("click GUIGame/frmTip/btclosetip\ntouch tipzone player1");
		Assert.False(Shown("frmTip"));
		// Quitting and starting again from the menu reloads world1-1 without the tipzone object.
		g.Run("click GUIGame/frmGame/btpause\nclick GUIGame/frmPause/btquit\nclick GUIGame/frmDialog/btyes\nframes 3\n" + StartGame + "\nframes 1");
		Assert.Equal("world1-1", g.Eval("Application.loadedLevelName"));
		Assert.Null(GameObject.Find("tipzone"));
		Assert.Equal(0, Engine.Errors);
	}
}
