// Test helper: a fresh run of the game through the host, in a folder of its own that Dispose deletes.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using CamaleonteHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game : IDisposable
{
	public readonly Host Host = new Host();
	/// <summary>
	/// A new folder per Game, so no two runs share saved files.
	/// </summary>
	public readonly string Data = Path.Combine(Path.GetTempPath(), "camaleonte-test-" + Guid.NewGuid().ToString("N"));

	public Game()
	{
		Start();
	}

	/// <summary>Starts the game on this game's saved files as a new run of the program does: the game's statics
	/// as at a process start (cleared, then each class's static initializer runs again), then the first scene.</summary>
	public void Start()
	{
		// Reset each Start, as the "platform" command changes it.
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.persistentDataPath = Data;
		foreach (Type t in typeof(AchievementController).Assembly.GetTypes())
		{
			// DeclaredOnly resets each field once, in the type that declares it.
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
			if (t.TypeInitializer == null) continue;
			// the runtime runs a static constructor once: call it again as a method
			DynamicMethod init = new DynamicMethod("init", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = init.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((Action)init.CreateDelegate(typeof(Action)))();
		}
		// The host starts only after the statics are reset, so the first scene sees them fresh.
		Host.Start(Data);
	}

	public void Dispose()
	{
		Directory.Delete(Data, true);
	}

	/// <summary>Runs host commands, one a line; returns what they print.</summary>
	public string Run(string commands)
	{
		string output = "";
		// Each line goes to the host alone; their prints join in order.
		foreach (string line in commands.Split('\n')) output += Host.Run(line);
		return output;
	}

	public object Eval(string expr) { return Host.Eval(expr); }

	/// <summary>A new game playing slot A's level (1-1, or the level saved in the slot first), started from the menu
	/// as a player does; 1-1's first tip closed.</summary>
	public static Game InLevel(int level = 0)
	{
		Game g = new Game();
		// Level 0 leaves slot A empty, so the menu starts 1-1.
		if (level > 0)
		{
			// The slot file is written before the menu reads it on start.
			StoryModeInfo slot = new GameObject("slot").AddComponent<StoryModeInfo>();
			slot.checkfile();
			slot.level = level;
			slot.Save();
		}
		// 200 frames load the level; only 1-1 opens with a tip to close.
		g.Run("click GUIIntro/sfondo\nframes 2\nclick GUIMenu/frmMain/btstorymode\nclick GUIMenu/frmSlotSelection/btstartgame\nframes 200"
			+ (level == 0 ? "\nclick GUIGame/frmTip/btclosetip" : "") + "\nframes 1");
		return g;
	}
}
