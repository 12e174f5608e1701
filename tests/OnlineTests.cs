// The online account, cloud slot sync and multiplayer rooms, against the server and the Photon cloud stand-ins on free loopback ports.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit creates a new instance for each test, so each test gets its own server, cloud, account
/// list and Game, and Dispose ends them.
/// </summary>
public class OnlineTests : IDisposable
{
	private readonly GameServer server = new GameServer();
	private readonly PhotonCloud cloud = new PhotonCloud();
	private readonly Game g;

	public OnlineTests()
	{
		// Both addresses are set before the Game is created and the main scene loaded.
		Environment.SetEnvironmentVariable("CAMALEONTE_SERVER", server.Address);
		Environment.SetEnvironmentVariable("CAMALEONTE_PHOTON", "127.0.0.1:" + cloud.Port);
		// Level 3 shows as "max level 1-4", the level the room test's creator rooms require, while
		// level 2 is refused.
		server.Accounts.Add(new GameServer.Account { user = "mario", password = "pippo1", email = "m@x.it", confirmed = true, level = 3 });
		g = new Game();
		// Loads the main scene directly instead of clicking through the intro.
		g.Run("load main");
	}

	public void Dispose()
	{
		// The game goes first, then the servers it talks to; clearing the variables keeps later
		// tests from inheriting these ports.
		g.Dispose();
		server.Dispose();
		cloud.Dispose();
		Environment.SetEnvironmentVariable("CAMALEONTE_SERVER", null);
		Environment.SetEnvironmentVariable("CAMALEONTE_PHOTON", null);
	}

	private static string Text(string path) { return GameObject.Find("GUIMenu/" + path).GetComponent<UILabel>().text; }
	private static string Message() { return Text("frmDialogSingleMessage/lmessage"); }
	/// <summary>
	/// A form counts as shown when it sits at the local origin.
	/// </summary>
	private static bool Shown(string form) { return GameObject.Find("GUIMenu/" + form).transform.localPosition == Vector3.zero; }

	/// <summary>Runs frames until done (what comes through the cloud takes its time).</summary>
	private void Until(Func<bool> done)
	{
		// At most 200 rounds of 5 frames (1000 frames); on timeout it returns quietly and the next
		// assertion reports the failure.
		for (int i = 0; i < 200 && !done(); i++) g.Run("frames 5");
	}

	private void Login(string user, string password)
	{
		// Goes through the main form's online button, types both fields, and runs two frames so
		// the server's reply can arrive.
		g.Run("click GUIMenu/frmMain/btonlinemode\ntype GUIMenu/frmOnline/suser " + user + "\ntype GUIMenu/frmOnline/spassword " + password + "\nclick GUIMenu/frmOnline/btlogin\nframes 2");
	}

	[Fact]
	public void NewAccountIsConfirmedByMailThenLogsIn()
	{
		g.Run("click GUIMenu/frmMain/btonlinemode\nclick GUIMenu/frmOnline/btgotonewaccount\ntype GUIMenu/frmNewAccount/savatar luigi\ntype GUIMenu/frmNewAccount/spassword1 abcd\ntype GUIMenu/frmNewAccount/spassword2 abcd\ntype GUIMenu/frmNewAccount/semail l@x.it\nclick GUIMenu/frmNewAccount/btsignin\nframes 2\nclick GUIMenu/frmDialogSingleMessage/btok");
		Assert.True(Shown("frmOnline"));
		Login("luigi", "abcd");
		Assert.Contains("not confirmed", Message());
		g.Run("click GUIMenu/frmDialogSingleMessage/btok\ntype GUIMenu/frmSendEmail/ssendemail l@x.it\nclick GUIMenu/frmSendEmail/btsendemail\nframes 2");
		Assert.Equal("The confirmation e-mail has been sent again", Message());
		// The latest mail carries the confirmation link from "http" to its end; fetching it
		// confirms the account on the server.
		string mail = server.Mails[server.Mails.Count - 1];
		new HttpClient().GetStringAsync(mail.Substring(mail.IndexOf("http"))).Wait();
		Login("luigi", "wrong");
		Assert.Contains("Wrong user or password", Message());
		Login("luigi", "abcd");
		Assert.True(Shown("frmLoggedIn"));
		Assert.Equal("luigi", OnlineAccountController.CurrentController.currentuser.user);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void ChangePasswordLogoutForgottenPasswordAndRemoveAccount()
	{
		Login("mario", "pippo1");
		// The seeded level 3 shows as 1-4.
		Assert.Equal("max level 1-4", Text("frmLoggedIn/lmaxlevel"));
		g.Run("click GUIMenu/frmLoggedIn/btcambiapwd\ntype GUIMenu/frmCambiaPwd/soldpassword bad\ntype GUIMenu/frmCambiaPwd/snewpassword1 pluto2\ntype GUIMenu/frmCambiaPwd/snewpassword2 pluto2\nclick GUIMenu/frmCambiaPwd/btconfirmcambiapwd\nframes 2");
		Assert.Contains("Wrong password", Message());
		// Only the old password is retyped; the new-password fields still hold the earlier values.
		g.Run("click GUIMenu/frmDialogSingleMessage/btok\ntype GUIMenu/frmCambiaPwd/soldpassword pippo1\nclick GUIMenu/frmCambiaPwd/btconfirmcambiapwd\nframes 2\nclick GUIMenu/frmDialogSingleMessage/btok");
		// Entering room selection connects to the cloud, so the logout below must also leave the
		// room list.
		g.Run("click GUIMenu/frmLoggedIn/btroomselection");
		Until(() => Shown("frmRoomSelection"));
		g.Run("click GUIMenu/frmLoggedIn/btlogout\nframes 3");
		Assert.True(Shown("frmOnline"));
		// Logout empties the stored session id.
		Assert.Equal("", OnlineAccountController.currentid_session);
		g.Run("click GUIMenu/frmOnline/btforgotpassword\ntype GUIMenu/frmSendPwd/ssendpwd m@x.it\nclick GUIMenu/frmSendPwd/btsendpwd\nframes 2");
		// The new password is the last space-separated word of the mail; Mails[0] is the one,
		// since this test's fresh server has sent no other mail.
		string mailed = server.Mails[0].Substring(server.Mails[0].LastIndexOf(' ') + 1);
		Login("mario", mailed);
		server.Sessions.Clear();	// the session expires on the server: logging out still ends it here
		g.Run("click GUIMenu/frmLoggedIn/btlogout\nframes 3");
		Assert.Contains("Session expired", Message());
		g.Run("click GUIMenu/frmDialogSingleMessage/btok\nclick GUIMenu/frmMain/btonlinemode");
		Assert.True(Shown("frmOnline"));
		Login("mario", mailed);
		Assert.True(Shown("frmLoggedIn"));
		// The first click shows the removal button, the second removes the account.
		g.Run("click GUIMenu/frmLoggedIn/btshowremoveaccount\nclick GUIMenu/frmLoggedIn/btremoveaccount\nframes 3");
		Assert.Equal("Account removed", Message());
		g.Run("click GUIMenu/frmDialogSingleMessage/btok");
		Login("mario", "pluto2");
		Assert.Contains("Wrong user or password", Message());
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void RoomsAboveThePlayersLevelOrFullKeepHimOut()
	{
		// Four extra game processes share this test's server and cloud: one creates a room and
		// three join it.
		GameProcess[] others = new GameProcess[4];
		for (int i = 0; i < others.Length; i++)
		{
			server.Accounts.Add(new GameServer.Account { user = "p" + i, password = "pippo1", email = i + "@x.it", confirmed = true, level = 3 });
			others[i] = new GameProcess(server, cloud);
		}
		try
		{
			// Each process logs in with the account matching its index, all in parallel.
			Task.WaitAll(Array.ConvertAll(others, p => p.ToRooms("p" + Array.IndexOf(others, p), "pippo1")));
			foreach (GameProcess p in others) p.Until("show GUIMenu/frmRoomSelection", "at (0, 0, 0)");
			others[0].Run("click GUIMenu/frmRoomSelection/btcreateroom\nclick GUIMenu/frmCreateRoom/btcreateroomandwait").Wait();
			others[0].Until("show GUIMenu/frmWaitRoom", "at (0, 0, 0)");
			server.Accounts.Add(new GameServer.Account { user = "peach", password = "pippo1", email = "p@x.it", confirmed = true, level = 2 });
			Login("peach", "pippo1");
			g.Run("click GUIMenu/frmLoggedIn/btroomselection");
			// Waits for both the form and the first room entry to exist before clicking it.
			Until(() => Shown("frmRoomSelection") && GameObject.Find("GUIMenu/frmRoomSelection/posizione0") != null);
			g.Run("click GUIMenu/frmRoomSelection/posizione0");
			// The level-2 player is refused by the room's level before its size comes into it.
			Assert.Equal("You cannot enter this room until you reach level 1-4", Message());
			for (int i = 1; i < others.Length; i++)
			{
				// Each joiner waits until the entry is active; creator plus three joiners make
				// four players, and the room then reports full.
				others[i].Until("show GUIMenu/frmRoomSelection/posizione0", ", active");
				others[i].Run("click GUIMenu/frmRoomSelection/posizione0").Wait();
				others[i].Until("show GUIMenu/frmWaitRoom", "at (0, 0, 0)");
			}
			g.Run("click GUIMenu/frmDialogSingleMessage/btok");
			// Waits until the room entry's message says full, then refreshes the list before
			// clicking.
			Until(() => GameObject.Find("GUIMenu/frmRoomSelection/posizione0").GetComponent<RoomController>().Messaggio.Contains("full"));
			g.Run("click GUIMenu/frmRoomSelection/btrefreshroom\nclick GUIMenu/frmRoomSelection/posizione0");
			Assert.Equal("You cannot enter this room because the room is full", Message());
			Assert.Equal(0, Engine.Errors);
		}
		finally
		{
			// In finally so the processes end even when an assertion fails.
			foreach (GameProcess p in others) p.Dispose();
		}
	}

	[Fact]
	public void APrivateRoomChosenIsJoinedEvenWhenTheListMovesUnderIt()
	{
		server.Accounts.Add(new GameServer.Account { user = "p0", password = "pippo1", email = "0@x.it", confirmed = true, level = 3 });
		server.Accounts.Add(new GameServer.Account { user = "p1", password = "pippo1", email = "1@x.it", confirmed = true, level = 3 });
		using GameProcess a = new GameProcess(server, cloud), b = new GameProcess(server, cloud);
		// Both players log in and reach room selection in parallel.
		Task.WaitAll(a.ToRooms("p0", "pippo1"), b.ToRooms("p1", "pippo1"));
		a.Until("show GUIMenu/frmRoomSelection", "at (0, 0, 0)");
		a.Run("click GUIMenu/frmRoomSelection/btcreateroom\nclick GUIMenu/frmCreateRoom/btcreateroomandwait").Wait();
		a.Until("show GUIMenu/frmWaitRoom", "at (0, 0, 0)");
		b.Until("show GUIMenu/frmRoomSelection", "at (0, 0, 0)");
		b.Run("click GUIMenu/frmRoomSelection/btcreateroom\nclick GUIMenu/frmCreateRoom/chkprivateroom\ntype GUIMenu/frmCreateRoom/sroompassword 1234\nclick GUIMenu/frmCreateRoom/btcreateroomandwait").Wait();
		b.Until("show GUIMenu/frmWaitRoom", "at (0, 0, 0)");
		Login("mario", "pippo1");
		g.Run("click GUIMenu/frmLoggedIn/btroomselection");
		// Both rooms must be listed; the private one at position 1 is the one that opens the
		// password form.
		Until(() => PhotonNetwork.GetRoomList().Length == 2);
		g.Run("click GUIMenu/frmRoomSelection/posizione1");
		Assert.True(Shown("frmJoinRoom"));
		// a's room closes and a opens another: b's private room moves up, a's new one takes its place in the list
		a.Run("click GUIMenu/frmWaitRoom/btback").Wait();
		a.Until("show GUIMenu/frmRoomSelection", "at (0, 0, 0)");
		a.Run("click GUIMenu/frmRoomSelection/btcreateroom\nclick GUIMenu/frmCreateRoom/btcreateroomandwait").Wait();
		// Two rooms are listed again, and the first entry now has a password check, meaning the
		// private room moved up.
		Until(() => PhotonNetwork.GetRoomList().Length == 2 && GameObject.Find("GUIMenu/frmRoomSelection/posizione0").GetComponent<RoomController>().PasswordCheck.Length > 0);
		// The password is typed after the list changed, so the join has to reach the room chosen
		// earlier, not the one now in its old place.
		g.Run("type GUIMenu/frmJoinRoom/senterroompassword 1234\nclick GUIMenu/frmJoinRoom/btjoinroom");
		Until(() => Shown("frmWaitRoom"));
		Assert.Equal("1234", PhotonNetwork.room.customProperties["password"]);	// b's room
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void SlotSyncUploadsThenDownloadsTheNewerSlot()
	{
		// Without a login, sync only shows a message.
		g.Run("click GUIMenu/frmMain/btstorymode\nclick GUIMenu/frmSlotSelection/btsync");
		Assert.Equal("login to multiplayer zone if you want to use this feature", Message());
		// The menu's own StoryModeInfo saves to the current slot, a.
		StoryModeInfo story = GameObject.Find("GUIManagerMenu").GetComponent<StoryModeInfo>();
		story.score = 777;
		story.SetDate(new DateTime(2020, 5, 6, 7, 8, 9));
		story.Save();
		// The bound is 2020 × 32,140,800 = 64,924,416,000 seconds, about thirty times
		// int.MaxValue.
		Assert.True(DateHelper.GetDate(new DateTime(2020, 5, 6, 7, 8, 9)) > 2020L * 12 * 31 * 24 * 60 * 60);	// the seconds since year 0 need 64 bits
		g.Run("click GUIMenu/frmDialogSingleMessage/btok\nclick GUIMenu/frmSlotSelection/btback");
		Login("mario", "pippo1");
		// Logs in, goes back to the slot list and uploads the device slot to the cloud.
		g.Run("click GUIMenu/frmLoggedIn/btback\nframes 1\nclick GUIMenu/frmMain/btstorymode\nclick GUIMenu/frmSlotSelection/btsync\nframes 2\nclick GUIMenu/frmSlotSync/btdevicetocloud\nframes 2");
		Assert.Equal("Slot synced", Message());
		// Erasing the slot locally and then downloading puts the uploaded 777 back, so the cloud
		// copy came from the upload.
		g.Run("click GUIMenu/frmDialogSingleMessage/btok\nclick GUIMenu/frmSlotSelection/bteraseslot\nclick GUIMenu/frmDialog/btyes\nclick GUIMenu/frmSlotSelection/btsync\nframes 2\nclick GUIMenu/frmSlotSync/btcloudtodevice\nframes 2");
		Assert.Equal("Slot synced", Message());
		Assert.Equal(777, story.score);
		Assert.Equal(0, Engine.Errors);
	}
}
