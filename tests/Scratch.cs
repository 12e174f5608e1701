using System;
using System.Diagnostics;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Scratch
{
	private readonly ITestOutputHelper log;
	public Scratch(ITestOutputHelper log) { this.log = log; }
	[Fact]
	public void CloudDies()
	{
		GameServer server = new GameServer();
		server.Accounts.Add(new GameServer.Account { user = "mario", password = "pippo1", email = "m@x.it", confirmed = true, level = 3 });
		Environment.SetEnvironmentVariable("CAMALEONTE_SERVER", server.Address);
		Environment.SetEnvironmentVariable("CAMALEONTE_PHOTON", "127.0.0.1:5077");
		Process cloud = Process.Start(new ProcessStartInfo("dotnet", "PhotonCloud.dll 5077") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true });
		cloud.StandardOutput.ReadLine();
		Game g = new Game();
		string login = "click GUIMenu/frmMain/btonlinemode\ntype GUIMenu/frmOnline/suser mario\ntype GUIMenu/frmOnline/spassword pippo1\nclick GUIMenu/frmOnline/btlogin\nframes 2";
		g.Run("load main\n" + login + "\nclick GUIMenu/frmLoggedIn/btback\nframes 3\n" + login + "\nclick GUIMenu/frmLoggedIn/btroomselection\nframes 10");
		log.WriteLine(g.Run("show GUIMenu/frmRoomSelection"));
		cloud.Kill();
		log.WriteLine(g.Run("frames 10\nshow GUIMenu/frmDialogSingleMessage/lmessage\nshow GUIMenu/frmRoomSelection"));
		log.WriteLine("LoggingOut " + MyNetworkManager.LoggingOut);
	}
}
