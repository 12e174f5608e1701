using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveFileTests
{
	[Fact]
	public void SoundSettingsSurviveSaveAndLoad()
	{
		using Game g = new Game();
		SoundInfo sound = new GameObject("s").AddComponent<SoundInfo>();
		sound.checkfile();
		Assert.True(File.Exists(Path.Combine(g.Data, "soundsetting")));
		sound.music = -12.5f; sound.fx = 3f;
		sound.Save();
		sound.SetDefaultValue();
		sound.Load();
		Assert.Equal(-12.5f, sound.music);
		Assert.Equal(3f, sound.fx);
	}

	[Fact]
	public void StorySlotKeepsEveryFieldAndItsDate()
	{
		using Game g = new Game();
		StoryModeInfo slot = new GameObject("s").AddComponent<StoryModeInfo>();
		slot.currentslot = "b";
		slot.checkfile();
		slot.Load();
		Assert.Equal(-1, slot.yyyy);
		Assert.Equal("--/--/----", DateHelper.ToStringDate(slot));
		slot.score = 12345678901L; slot.life = 3; slot.level = 9; slot.letters = 0x2A; slot.luckyquadrifoglio = true;
		slot.bubblepointmultiplier = 2; slot.moneteraccolte = new List<string> { "m1", "m \"2\"" };
		slot.SetDate(new DateTime(2020, 3, 4, 5, 6, 7));
		slot.Save();
		StoryModeInfo again = new GameObject("t").AddComponent<StoryModeInfo>();
		again.currentslot = "b";
		again.Load();
		Assert.Equal(12345678901L, again.score);
		Assert.Equal(new[] { 3, 9, 0x2A }, new[] { again.life, again.level, again.letters });
		Assert.True(again.luckyquadrifoglio);
		Assert.Equal(2, again.bubblepointmultiplier);
		Assert.Equal(new List<string> { "m1", "m \"2\"" }, again.moneteraccolte);
		Assert.Equal("4 March 2020 at 05:06:07", DateHelper.ToStringDate(again));
		again.currentslot = "a";
		again.Load();
		Assert.Equal(0, again.score);
	}
}
