/*
 * Drives the game's menus through the scripted Game harness: each test feeds newline-separated
 * commands (platform, click, frames, finger, load) to Run and then checks the current window name,
 * label texts found by scene path, component fields, mixer values and files written under the
 * game's data folder. Menu gets past the intro so most tests start on the main form, while the
 * slot test writes its save before doing that by hand. Each test ends by requiring Engine.Errors
 * to be zero, so an error logged anywhere during the run fails it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Sets the platform first, then clicks the intro background and runs two frames, so the menu
	/// opens for that platform; with the default, the Android-only screen-size form does not come
	/// up.
	/// </summary>
	private static Game Menu(string platform = "LinuxPlayer")
	{
		Game g = new Game();
		g.Run("platform " + platform + "\nclick GUIIntro/sfondo\nframes 2");
		return g;
	}

	/// <summary>
	/// Eval returns an object, cast here; the window name comes back lowercase, which is why
	/// expected form names are lowercased before comparing.
	/// </summary>
	private static string Window(Game g) { return (string)g.Eval("GUIManagerMenu.CurrentGuiManager.currentwindow"); }
	/// <summary>
	/// GameObject.Find returns null for a missing path, so a wrong path ends in a
	/// NullReferenceException rather than a failed assertion.
	/// </summary>
	private static string Text(string path) { return GameObject.Find("GUIMenu/" + path).GetComponent<UILabel>().text; }

	[Fact]
	public void MenuStartsAndEachFormReturnsToMain()
	{
		using Game g = Menu();
		Assert.True((bool)g.Eval("GUIManagerMenu.CurrentGuiManager.IntroSound.isPlaying"));
		Assert.Equal("frmmain", Window(g));
		// Each triple is the main-form button, the form it opens and the button that closes that
		// form again; touch settings on a desktop platform opens the single-message dialog instead
		// of its setup form.
		foreach (string[] f in new[] { new[] { "btstorymode", "frmSlotSelection", "btback" },
			new[] { "btaudiosettings", "frmSound", "btcancel" }, new[] { "btdressingroom", "frmDressingRoom", "btcanceldress" },
			new[] { "bttouchsettings", "frmDialogSingleMessage", "btok" } })
		{
			g.Run("click GUIMenu/frmMain/" + f[0]);
			Assert.Equal(f[1].ToLower(), Window(g));
			g.Run("click GUIMenu/" + f[1] + "/" + f[2]);
			Assert.Equal("frmmain", Window(g));
		}
		// Callbacks append in the order they run, so "okyesno" shows that OK ran its callback
		// once, yes ran only the yes callback and no ran only the no callback.
		string called = "";
		GUIManagerMenu.CurrentGuiManager.showmessage("m", () => called += "ok");
		g.Run("click GUIMenu/frmDialogSingleMessage/btok");
		GUIManagerMenu.CurrentGuiManager.showyesnomessage("q", () => called += "yes", () => called += "no");
		g.Run("click GUIMenu/frmDialog/btyes");
		GUIManagerMenu.CurrentGuiManager.showyesnomessage("q", () => called += "yes", () => called += "no");
		g.Run("click GUIMenu/frmDialog/btno");
		Assert.Equal("okyesno", called);
		Assert.Equal("frmmain", Window(g));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void SlotsShowTheirOwnDataAndEraseResetsOnYes()
	{
		using Game g = new Game();
		// A separate StoryModeInfo writes slot b's file before the menu exists, so the menu has to
		// read that file back from disk.
		StoryModeInfo b = new GameObject("s").AddComponent<StoryModeInfo>();
		b.currentslot = "b";
		b.checkfile();
		// The score is above int.MaxValue (2147483647), so the save and the score label must keep
		// all 64 bits; the label must show 12345678901 in full.
		b.score = 12345678901L; b.life = 3; b.level = 9; b.powerup = 2; b.coin = 77; b.fastcooldown = 5; b.letters = 1;
		// The quoted coin name checks that the saved list survives quotes inside its strings.
		b.luckyquadrifoglio = true; b.bubblepointmultiplier = 2; b.moneteraccolte = new List<string> { "m1", "m \"2\"" };
		b.SetDate(new DateTime(2020, 3, 4, 5, 6, 7));
		b.Save();
		g.Run("click GUIIntro/sfondo\nframes 2\nclick GUIMenu/frmMain/btstorymode");
		Assert.Equal("frmslotselection", Window(g));
		// Slot a is selected on entry; with no save it shows level 1-1 and the placeholder date.
		Assert.Equal("a", GUIManagerMenu.CurrentSlot);
		Assert.Equal("1-1", Text("frmSlotSelection/llevel"));
		Assert.Equal("--/--/----", Text("frmSlotSelection/ldate"));
		g.Run("click GUIMenu/frmSlotSelection/btslotb");
		// The labels show the fields set above; the saved level 9 shows as "2-1", fastcooldown
		// feeds lcaramella, and the date is written out with the month name and the time.
		Assert.Equal(new[] { "12345678901", "3", "2-1", "2", "77", "5", "4 March 2020 at 05:06:07" }, Array.ConvertAll(
			new[] { "lscore", "llife", "llevel", "lpowerup", "lcoin", "lcaramella", "ldate" }, l => Text("frmSlotSelection/" + l)));
		// Selecting the slot also loads fields that have no label into the StoryModeInfo on
		// GUIManagerMenu.
		StoryModeInfo menus = GameObject.Find("GUIManagerMenu").GetComponent<StoryModeInfo>();
		Assert.True(menus.luckyquadrifoglio);
		Assert.Equal(2, menus.bubblepointmultiplier);
		Assert.Equal(b.moneteraccolte, menus.moneteraccolte);
		// With letters set to 1, the first letter image exists and the second does not.
		Assert.NotNull(GameObject.Find("GUIMenu/frmSlotSelection/imglettera0"));
		Assert.Null(GameObject.Find("GUIMenu/frmSlotSelection/imglettera1"));
		// Erase asks first: No leaves the slot's data on screen.
		g.Run("click GUIMenu/frmSlotSelection/bteraseslot\nclick GUIMenu/frmDialog/btno");
		Assert.Equal("12345678901", Text("frmSlotSelection/lscore"));
		g.Run("click GUIMenu/frmSlotSelection/bteraseslot\nclick GUIMenu/frmDialog/btyes");
		Assert.Equal("frmslotselection", Window(g));
		Assert.Equal("0", Text("frmSlotSelection/lscore"));
		// Reloading through the other component shows that the reset reached the file: score 0 and
		// yyyy -1, the no-date value.
		b.Load();
		Assert.Equal(0, b.score);
		Assert.Equal(-1, b.yyyy);
		g.Run("click GUIMenu/frmSlotSelection/btslotc");
		Assert.Equal("c", GUIManagerMenu.CurrentSlot);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void SoundButtonsDriveTheMixerSaveAndCancel()
	{
		using Game g = Menu();
		AudioMixer mixer = GUIManagerMenu.CurrentGuiManager.CurrentMixer;
		float music, fx;
		g.Run("click GUIMenu/frmMain/btaudiosettings\nclick GUIMenu/frmSound/btplusmusic\nclick GUIMenu/frmSound/btlessfx");
		mixer.GetFloat("MusicVolume", out music); mixer.GetFloat("FXVolume", out fx);
		// Reset below gives -4 for music and 0 for effects, and mute gives -70.
		Assert.Equal((-2f, -2f), (music, fx));
		// Save writes the levels to the soundsetting file as JSON, and reopening the form makes
		// them the levels that cancel returns to.
		g.Run("click GUIMenu/frmSound/btsave\nclick GUIMenu/frmMain/btaudiosettings");
		Assert.Contains("\"music\":-2", File.ReadAllText(Path.Combine(g.Data, "soundsetting")));
		g.Run("click GUIMenu/frmSound/btmutemusic\nclick GUIMenu/frmSound/btresetfx");
		mixer.GetFloat("MusicVolume", out music); mixer.GetFloat("FXVolume", out fx);
		Assert.Equal((-70f, 0f), (music, fx));
		g.Run("click GUIMenu/frmSound/btresetmusic\nclick GUIMenu/frmSound/btmutefx");
		mixer.GetFloat("MusicVolume", out music); mixer.GetFloat("FXVolume", out fx);
		Assert.Equal((-4f, -70f), (music, fx));
		// Cancel undoes the mute and reset changes made since the form opened, bringing the mixer
		// back to the saved -2/-2.
		g.Run("click GUIMenu/frmSound/btcancel");
		mixer.GetFloat("MusicVolume", out music); mixer.GetFloat("FXVolume", out fx);
		Assert.Equal((-2f, -2f), (music, fx));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void JoypadSetupOnlyOnMobileChangesResetsAndSaves()
	{
		using Game g = Menu();
		g.Run("click GUIMenu/frmMain/bttouchsettings");
		Assert.Equal("this function is available only on mobile platform", Text("frmDialogSingleMessage/lmessage"));
		// The platform is switched while the game runs, and the same button then opens the joypad
		// setup form.
		g.Run("click GUIMenu/frmDialogSingleMessage/btok\nplatform Android\nclick GUIMenu/frmMain/bttouchsettings");
		Assert.Equal("frmsetupjoypad", Window(g));
		JoypadInfo j = GameObject.Find("GUIManagerMenu").GetComponent<JoypadInfo>();
		// The sizes read right after opening are what reset must restore; each plus or minus click
		// moves a value by 5.
		int button = j.sizebutton, knob = j.sizeknob, sens = j.sensibility;
		g.Run("click GUIMenu/frmSetupJoypad/btplussizebutton\nclick GUIMenu/frmSetupJoypad/btlesssizeknob\nclick GUIMenu/frmSetupJoypad/btplussensibility");
		Assert.Equal((button + 5, knob - 5, sens + 5), (j.sizebutton, j.sizeknob, j.sensibility));
		Assert.Equal(button + 5, GameObject.Find("GUIMenu/frmSetupJoypad/jfire").GetComponent<UITexture>().width);
		g.Run("click GUIMenu/frmSetupJoypad/btreset");
		Assert.Equal((button, knob, sens), (j.sizebutton, j.sizeknob, j.sensibility));
		Transform fire = GameObject.Find("GUIMenu/frmSetupJoypad/jfire").transform;
		Vector3 at = fire.localPosition;
		// The local position is taken as relative to the screen centre, so adding half the screen
		// size gives the screen point of the fire button.
		int fx = (int)at.x + Screen.width / 2, fy = (int)at.y + Screen.height / 2;
		// After the cancel, finger id 0 begins again elsewhere and drags 100 pixels right; if the
		// cancelled touch were still holding the button, the drag would move it.
		g.Run("finger 0 Began " + fx + " " + fy + "\nframes 1\nfinger 0 Canceled " + fx + " " + fy + "\nframes 1\nfinger 0 Began 300 300\nframes 1\nfinger 0 Moved 400 300\nframes 1");
		Assert.Equal(at, fire.localPosition);	// a cancelled touch lets go of the button it held
		// Minus after the reset leaves the button 5 smaller, and save both writes the joypad file
		// and returns to the main form.
		g.Run("click GUIMenu/frmSetupJoypad/btlesssizebutton\nclick GUIMenu/frmSetupJoypad/btsave");
		Assert.Equal("frmmain", Window(g));
		Assert.Contains("\"sizebutton\":" + (button - 5), File.ReadAllText(Path.Combine(g.Data, "joypad")));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void DressingRoomCyclesPutsTheDressOnTheBoneSavesAndCancels()
	{
		using Game g = Menu();
		Transform chameleon = GameObject.Find("camaleonte").transform;
		g.Run("click GUIMenu/frmMain/btdressingroom\nframes 1\nclick GUIMenu/frmDressingRoom/btlessdress\nframes 1\nclick GUIMenu/frmDressingRoom/btlesszone");
		// The chameleon turns while the form is open; the angle is read after the clicks so only
		// the next ten frames count.
		float turn = chameleon.eulerAngles.y;
		g.Run("frames 10");
		// 18 degrees over 10 frames at 90 degrees a second means each frame advances 0.02 s.
		Assert.Equal(turn + 18f, chameleon.eulerAngles.y, 3);	// 90 degrees a second
		g.Run("click GUIMenu/frmDressingRoom/btstopdress\nframes 10");
		Assert.Equal(turn + 18f, chameleon.eulerAngles.y, 3);
		// With five zones, minus zone from zone 0 wraps to zone 4.
		Assert.Equal(4, DressManager.CurrentDressIndex);
		g.Run("click GUIMenu/frmDressingRoom/btplusdress\nframes 1\nclick GUIMenu/frmDressingRoom/btpluszone");
		int last = DressManager.TexVestiti[0].Length - 1;
		// Minus dress in zone 0 wrapped to its last texture, plus dress in zone 4 moved it to 1,
		// and plus zone wrapped back to 0, whose texture the picture now shows.
		Assert.Equal(new[] { last, 0, 0, 0, 1 }, DressManager.DressIndexis);
		Assert.Same(DressManager.TexVestiti[0][last], GameObject.Find("GUIMenu/frmDressingRoom/imgdress").GetComponent<UITexture>().mainTexture);
		Transform bone = chameleon.Find(DressManager.K_PATH_TESTA);
		// Exactly one dress0 child under the head bone: the dress is attached once, not added
		// again on each change.
		Assert.Single(bone.Cast<Transform>(), t => t.name == "dress0");
		g.Run("click GUIMenu/frmDressingRoom/btsavedress");
		// The file joins the five indices with dashes; a leading byte order mark is stripped
		// before comparing.
		Assert.Equal(last + "-0-0-0-1", File.ReadAllText(Path.Combine(g.Data, "dress")).TrimStart('\uFEFF'));
		Assert.True(File.Exists(Path.Combine(g.Data, "dressdate")));
		Assert.Equal(1, AchievementController.COUNTER_GOAL_DRESS);
		// Reset followed by cancel must leave the saved indices in place.
		g.Run("click GUIMenu/frmMain/btdressingroom\nclick GUIMenu/frmDressingRoom/btresetdress\nclick GUIMenu/frmDressingRoom/btcanceldress");
		Assert.Equal(new[] { last, 0, 0, 0, 1 }, DressManager.DressIndexis);
		Assert.Equal("frmmain", Window(g));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void ScreenSizeShowsOnFirstAndroidRunWithinItsBounds()
	{
		using Game g = Menu("Android");
		// On Android with no screensizeandroid file, the screen-size form comes before the main
		// form.
		Assert.Equal("frmscreensize", Window(g));
		// Twenty minus and 110 plus clicks are meant to pass the bounds, so the labels show the
		// clamped minimum 4.0 and maximum 14.0.
		for (int i = 0; i < 20; i++) g.Run("click GUIMenu/frmScreenSize/btlessscreensize");
		Assert.Equal("4.0", Text("frmScreenSize/lscreensize"));
		for (int i = 0; i < 110; i++) g.Run("click GUIMenu/frmScreenSize/btplusscreensize");
		Assert.Equal("14.0", Text("frmScreenSize/lscreensize"));
		g.Run("click GUIMenu/frmScreenSize/btconfirmscreensize");
		Assert.Equal("frmmain", Window(g));
		// The size is saved in tenths, so 14.0 is written as 140.
		Assert.Equal("140", File.ReadAllText(Path.Combine(g.Data, "screensizeandroid")));
		// With the file present, reloading the main scene goes straight to the main form.
		g.Run("load main");
		Assert.Equal("frmmain", Window(g));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void HallOfFameOpensTheAddressElseAsksForGameCenter()
	{
		using Game g = Menu();
		// The harness prints OpenURL calls to the console, so output is captured and Console.Out
		// restored in finally, even when Run throws.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try { g.Run("click GUIMenu/frmMain/btcredits"); }
		finally { Console.SetOut(console); }
		Assert.Contains("OpenURL: http://www.gamesite.example/hf.php", printed.ToString());
		// On iPhone without a Game Center login, the same button shows a message instead of
		// opening the page.
		g.Run("platform IPhonePlayer\nclick GUIMenu/frmMain/btcredits");
		Assert.Equal("You need to login to Game Center", Text("frmDialogSingleMessage/lmessage"));
		Assert.Equal(0, Engine.Errors);
	}
}
