// Test helper: a game run as its own process (the host), as a player starts it, driven through its standard input.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

public class GameProcess : IDisposable
{
	private readonly Process process;
	private readonly string data = Path.Combine(Path.GetTempPath(), "camaleonte-test-" + Guid.NewGuid().ToString("N"));
	public string Output = "";

	public GameProcess(GameServer server, PhotonCloud cloud)
	{
		// DOTNET_HOST_PATH names the dotnet running the tests; otherwise "dotnet" is looked up on
		// the path.
		ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", "host.dll")
		{
			WorkingDirectory = AppContext.BaseDirectory,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		start.Environment["CAMALEONTE_SERVER"] = server.Address;
		start.Environment["CAMALEONTE_PHOTON"] = "127.0.0.1:" + cloud.Port;
		// Dispose deletes this folder.
		start.Environment["XDG_CONFIG_HOME"] = data;	// its saved files
		process = Process.Start(start);
	}

	/// <summary>Runs host commands, one a line; returns what they printed.</summary>
	public async Task<string> Run(string commands)
	{
		// The eval's printed line marks the end of this batch's output; the loop needs it to print
		// exactly "Engine.Step = 0.02".
		await process.StandardInput.WriteLineAsync(commands + "\neval Engine.Step");
		string output = "";
		for (string line; (line = await process.StandardOutput.ReadLineAsync()) != "Engine.Step = 0.02";)
		{
			// A null line means the process ended; everything read so far goes into the exception.
			if (line == null) throw new EndOfStreamException(Output + output);
			output += line + "\n";
		}
		Output += output;
		return output;
	}

	/// <summary>From the intro, logs in and goes to the rooms (connecting to the cloud).</summary>
	public Task<string> ToRooms(string user, string password)
	{
		return Run("click GUIIntro/sfondo\nframes 2\nclick GUIMenu/frmMain/btonlinemode\ntype GUIMenu/frmOnline/suser " + user + "\ntype GUIMenu/frmOnline/spassword " + password
			+ "\nclick GUIMenu/frmOnline/btlogin\nframes 5\nclick GUIMenu/frmLoggedIn/btroomselection");
	}

	/// <summary>Runs frames until what the command prints holds the text (what comes through the cloud takes its time).</summary>
	public void Until(string command, string text)
	{
		// Up to 200 tries with 5 frames between, 1000 frames in all; then the assert reports the
		// missing text.
		for (int i = 0; i < 200 && !Run(command).Result.Contains(text); i++) Run("frames 5").Wait();
		Assert.Contains(text, Run(command).Result);
	}

	public string Eval(string expr)
	{
		string line = Run("eval " + expr).Result;
		// Keeps what follows the first " = ": "eval x" printing "x = 3" gives "3".
		return line.Substring(line.IndexOf(" = ") + 3).TrimEnd();
	}

	public string Label(string path)
	{
		string show = Run("show " + path).Result;
		int i = show.IndexOf("text \"");
		// 6 is the length of `text "`; the label runs to the next quote; null when the print has
		// no text.
		return i < 0 ? null : show.Substring(i + 6, show.IndexOf('"', i + 6) - i - 6);
	}

	public void Dispose()
	{
		// The process is killed and awaited before its folder is deleted, so it no longer writes
		// there.
		process.Kill();
		process.WaitForExit();
		if (Directory.Exists(data)) Directory.Delete(data, true);
	}
}
