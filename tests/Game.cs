// Test helper: a fresh run of the game through the host, in a folder of its own.
using System;
using System.IO;
using CamaleonteHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game
{
	public readonly Host Host = new Host();
	public readonly string Data = Path.Combine(Path.GetTempPath(), "camaleonte-test-" + Guid.NewGuid().ToString("N"));

	public Game()
	{
		Application.platform = RuntimePlatform.LinuxPlayer;
		Host.Start(Data);
	}

	/// <summary>Runs host commands, one a line; returns what they print.</summary>
	public string Run(string commands)
	{
		string output = "";
		foreach (string line in commands.Split('\n')) output += Host.Run(line);
		return output;
	}

	public object Eval(string expr) { return Host.Eval(expr); }

	/// <summary>A new game playing slot A's level, started from the menu as a player does, its first tip closed.</summary>
	public static Game InLevel()
	{
		Game g = new Game();
		g.Run("click GUIIntro/sfondo\nframes 2\nclick GUIMenu/frmMain/btstorymode\nclick GUIMenu/frmSlotSelection/btstartgame\nframes 200\nclick GUIGame/frmTip/btclosetip\nframes 1");
		return g;
	}
}
