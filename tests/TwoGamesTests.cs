// Online play: two games, each its own process, play one room through the Photon cloud stand-in.
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// Each test gets a new server, cloud and pair of game processes. Dispose runs even when the test
/// fails.
/// </summary>
public class TwoGamesTests : IDisposable
{
	private readonly GameServer server = new GameServer();
	private readonly PhotonCloud cloud = new PhotonCloud();
	private readonly GameProcess a, b;
	private readonly ITestOutputHelper log;

	public TwoGamesTests(ITestOutputHelper log)
	{
		this.log = log;
		server.Accounts.Add(new GameServer.Account { user = "mario", password = "pippo1", email = "m@x.it", confirmed = true, level = 3 });
		server.Accounts.Add(new GameServer.Account { user = "luigi", password = "abcd", email = "l@x.it", confirmed = true, level = 3 });
		a = new GameProcess(server, cloud);
		b = new GameProcess(server, cloud);
	}

	public void Dispose()
	{
		// Both games' output is written before the processes are disposed, so a failure can be
		// traced in it.
		log.WriteLine("A:\n" + a.Output + "\nB:\n" + b.Output);
		a.Dispose();
		b.Dispose();
		cloud.Dispose();
		server.Dispose();
	}

	/// <summary>
	/// The show command prints this for a form sitting at the origin, which is how shown forms are
	/// placed.
	/// </summary>
	private const string Shown = "at (0, 0, 0)";

	private void Both(int frames) { Task.WaitAll(a.Run("frames " + frames), b.Run("frames " + frames)); }

	/// <summary>Both games run until what the command prints in each holds the text.</summary>
	private void Both(string command, string text)
	{
		// This runs at most 200 rounds of 5 frames in both games. b is asked only when a already
		// holds. The final check fails with the printed text if a game never gets there.
		for (int i = 0; i < 200 && !(a.Run(command).Result.Contains(text) && b.Run(command).Result.Contains(text)); i++) Both(5);
		foreach (GameProcess g in new[] { a, b }) Assert.Contains(text, g.Run(command).Result);
	}

	[Fact]
	public void TwoGamesPlayOneRoom()
	{
		Task.WaitAll(a.ToRooms("mario", "pippo1"), b.ToRooms("luigi", "abcd"));
		Both("show GUIMenu/frmRoomSelection", Shown);
		a.Run("click GUIMenu/frmRoomSelection/btcreateroom\nclick GUIMenu/frmCreateRoom/btleveldown\nclick GUIMenu/frmCreateRoom/btleveldown\nclick GUIMenu/frmCreateRoom/btleveldown"
			+ "\nclick GUIMenu/frmCreateRoom/chkprivateroom\ntype GUIMenu/frmCreateRoom/sroompassword 1234\nclick GUIMenu/frmCreateRoom/btcreateroomandwait").Wait();
		a.Until("show GUIMenu/frmWaitRoom", Shown);
		// Once luigi has joined, the start button is also missing for the player who is not the
		// master.
		Assert.Contains("not found", a.Run("show GUIMenu/frmWaitRoom/btstartnetworkgame").Result);	// alone, the master can't start
		b.Until("show GUIMenu/frmRoomSelection/posizione0", ", active");
		// The wrong password goes first, so the form stays open for the right one.
		b.Run("click GUIMenu/frmRoomSelection/posizione0\ntype GUIMenu/frmJoinRoom/senterroompassword 9999\nclick GUIMenu/frmJoinRoom/btjoinroom").Wait();
		Assert.Equal("Wrong room password", b.Label("GUIMenu/frmDialogSingleMessage/lmessage"));
		b.Run("click GUIMenu/frmDialogSingleMessage/btok\ntype GUIMenu/frmJoinRoom/senterroompassword 1234\nclick GUIMenu/frmJoinRoom/btjoinroom").Wait();
		Both("show GUIMenu/frmWaitRoom/lplayer2", "luigi");
		foreach (GameProcess g in new[] { a, b }) Assert.Equal("mario", g.Label("GUIMenu/frmWaitRoom/lplayer1"));
		Assert.Contains("not found", b.Run("show GUIMenu/frmWaitRoom/btstartnetworkgame").Result);
		// A starts: both load the level, the master builds it when B has loaded it, each HUD shows the room's lives
		a.Run("click GUIMenu/frmWaitRoom/btstartnetworkgame").Wait();
		Both("show GUIGame/frmGame/llife", "text \"8\"");
		foreach (GameProcess g in new[] { a, b })
		{
			Assert.Equal("world1-1", g.Eval("Application.loadedLevelName"));
			Assert.Contains("Player", g.Run("show player1\nshow player2").Result);
		}
		// B moves: its chameleon follows in A; A takes a coin: B counts it; B pops the crab: gone in both
		b.Run("axis Horizontal 1").Wait();
		Both(40);
		b.Run("axis Horizontal 0").Wait();
		Both(40);
		// The precision of 1 compares the two positions rounded to one decimal place.
		Assert.Equal(Position(b, "player2"), Position(a, "player2"), 1);
		Assert.True(Position(a, "player2") > 0f);
		a.Run("touch moneta(Clone) player1").Wait();
		b.Run("send player2/sparo OnParticleCollision granchio(Clone)/nulloanimabile/corpo\ntouch granchio(Clone)/bolla player2").Wait();
		Both("show granchio(Clone)", "not found");
		foreach (GameProcess g in new[] { a, b })
		{
			Assert.Equal("1", g.Label("GUIGame/frmGame/lcoin"));
			Assert.Equal("0", g.Label("GUIGame/frmGame/lenemy"));
		}
		// A reaches the end: both show the next level's form; A's next level posts the score and both load it
		a.Run("touch vespasiano player1").Wait();
		Both("show GUIGame/frmNextLevel/lpunteggiofinale", "YOUR FINAL SCORE");
		a.Run("click GUIGame/frmNextLevel/btnextlevel").Wait();
		Both("eval Application.loadedLevelName", "world1-2");
		// The score is read after the next level has loaded, because that is when it gets posted
		// to the server.
		string score = a.Eval("NetworkGameController.CurrentGameInfo.score");
		// B quits: A is told, and both go back to the menu
		b.Run("click GUIGame/frmGame/btpause\nclick GUIGame/frmPause/btquit\nclick GUIGame/frmDialog/btyes").Wait();
		b.Until("eval Application.loadedLevelName", "main");
		a.Until("show GUIGame/frmDialogSingleMessage/lmessage", "The game room has been closed");
		a.Run("click GUIGame/frmDialogSingleMessage/btok").Wait();
		a.Until("eval Application.loadedLevelName", "main");
		// Both games run a few more frames so the main menu is in place before it is checked.
		Both(5);
		foreach (GameProcess g in new[] { a, b }) Assert.Contains(Shown, g.Run("show GUIMenu/frmMain").Result);
		// the score reached the game's server: the next login shows it
		a.Run("click GUIMenu/frmMain/btonlinemode\nclick GUIMenu/frmLoggedIn/btlogout\nframes 5\ntype GUIMenu/frmOnline/suser mario\ntype GUIMenu/frmOnline/spassword pippo1\nclick GUIMenu/frmOnline/btlogin\nframes 5").Wait();
		Assert.Equal("max score " + score, a.Label("GUIMenu/frmLoggedIn/lmaxscore"));
		Assert.DoesNotContain("Exception", a.Output);
		// only the master gives the crabs their waypoints: the others' copies fail in EnemyController.Start (Waypoints[-1]), as in Unity
		Assert.All(b.Output.Split("\nException: ").Skip(1), e => Assert.StartsWith("   at EnemyController.Start()", e.Split('\n')[1]));
	}

	private static float Position(GameProcess g, string player)
	{
		string show = g.Run("show " + player).Result;
		// The x coordinate is the text between "at (" and the first comma. InvariantCulture keeps
		// the parse independent of the machine's locale.
		return float.Parse(show.Substring(show.IndexOf("at (") + 4).Split(',')[0], System.Globalization.CultureInfo.InvariantCulture);
	}
}
