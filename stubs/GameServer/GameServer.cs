// Stand-in for the game's web server: the *.php pages the game posts to, on 127.0.0.1, with an in-memory store
// (accounts, sessions, max level and score, save slots and dress with their dates, the mails it would send).
// Each page answers JSON: "result" 0 and its fields, or "result" > 0 and "error".
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer : IDisposable
{
	public class Account
	{
		public string user, password, email, code, dress;
		public bool confirmed;
		public long level, points;
		public int[] dressdate = { -1, 0, 0, 0, 0, 0 };
		public readonly Dictionary<string, byte[]> slots = new Dictionary<string, byte[]>();
		public readonly Dictionary<string, int[]> slotdates = new Dictionary<string, int[]>();
	}

	public readonly List<Account> Accounts = new List<Account>();
	public readonly Dictionary<string, Account> Sessions = new Dictionary<string, Account>();
	/// <summary>The mails the server would send (also printed): "to: text".</summary>
	public readonly List<string> Mails = new List<string>();
	public readonly string Address;
	private readonly HttpListener listener = new HttpListener();

	public GameServer(int port = 0)
	{
		if (port == 0)
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
		}
		Address = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Address);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public static void Main(string[] args)
	{
		GameServer s = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 8080);
		Console.WriteLine("Game server stand-in on " + s.Address + " (Ctrl+C stops it)");
		Thread.Sleep(Timeout.Infinite);
	}

	public void Dispose() { listener.Close(); }

	private void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext c;
			try { c = listener.GetContext(); } catch (Exception) { return; }
			Dictionary<string, object> answer;
			try
			{
				NameValueCollection f = System.Web.HttpUtility.ParseQueryString(c.Request.Url.Query);
				Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
				Read(c.Request, f, files);
				lock (this) answer = Page(c.Request.Url.AbsolutePath.TrimStart('/'), f, files);
			}
			catch (Exception e) { answer = Error(99, e.Message); }
			byte[] b = answer == null ? new byte[0] : JsonSerializer.SerializeToUtf8Bytes(answer);
			c.Response.StatusCode = answer == null ? 404 : 200;
			c.Response.ContentType = "application/json";
			c.Response.OutputStream.Write(b, 0, b.Length);
			c.Response.Close();
		}
	}

	// The posted fields: url-encoded, or multipart (its file parts go to files).
	private static void Read(HttpListenerRequest r, NameValueCollection f, Dictionary<string, byte[]> files)
	{
		if (!r.HasEntityBody) return;
		MemoryStream m = new MemoryStream();
		r.InputStream.CopyTo(m);
		string type = r.ContentType ?? "";
		if (!type.StartsWith("multipart/"))
		{
			f.Add(System.Web.HttpUtility.ParseQueryString(Encoding.UTF8.GetString(m.ToArray())));
			return;
		}
		string body = Encoding.Latin1.GetString(m.ToArray());
		string boundary = "--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"');
		foreach (string part in body.Split(boundary))
		{
			int h = part.IndexOf("\r\n\r\n");
			int n = part.IndexOf("name=");
			if (h < 0 || n < 0 || n > h) continue;
			string name = part.Substring(n + 5).Split(';', '\r')[0].Trim('"');
			byte[] data = Encoding.Latin1.GetBytes(part.Substring(h + 4, part.Length - h - 6));
			if (part.Substring(0, h).Contains("filename=")) files[name] = data;
			else f[name] = Encoding.UTF8.GetString(data);
		}
	}

	private static Dictionary<string, object> Error(int result, string error)
	{
		return new Dictionary<string, object> { { "result", result }, { "error", error } };
	}

	private static Dictionary<string, object> Ok(params object[] kv)
	{
		Dictionary<string, object> d = new Dictionary<string, object> { { "result", 0 } };
		for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
		return d;
	}

	private static Dictionary<string, object> Date(int[] d, params object[] kv)
	{
		Dictionary<string, object> a = Ok(kv);
		string[] names = { "yyyy", "mm", "dd", "hh", "mi", "ss" };
		for (int i = 0; i < 6; i++) a[names[i]] = d[i];
		return a;
	}

	private static int[] Date(NameValueCollection f)
	{
		return Array.ConvertAll(new[] { "yyyy", "mm", "dd", "hh", "mi", "ss" }, k => int.Parse(f[k] ?? "-1"));
	}

	private Account Find(Func<Account, bool> p)
	{
		foreach (Account a in Accounts) if (p(a)) return a;
		return null;
	}

	private void Mail(Account a, string text)
	{
		Mails.Add(a.email + ": " + text);
		Console.WriteLine("mail to " + a.email + ": " + text);
	}

	private void MailConfirm(Account a)
	{
		Mail(a, "confirm your account " + a.user + ": " + Address + "confirm.php?user=" + Uri.EscapeDataString(a.user) + "&code=" + a.code);
	}

	private Dictionary<string, object> Page(string page, NameValueCollection f, Dictionary<string, byte[]> files)
	{
		string user = f["user"] ?? "";
		switch (page)
		{
			case "newaccount.php":
				if (user.Trim().Length == 0) return Error(1, "Insert a user name");
				if (Find(a => a.user.ToLower() == user.ToLower()) != null) return Error(2, "User " + user + " already exists");
				if ((f["password1"] ?? "").Length < 4) return Error(3, "The password needs at least 4 characters");
				if (f["password1"] != f["password2"]) return Error(4, "The passwords do not match");
				if (!(f["email"] ?? "").Contains("@")) return Error(5, "Insert a valid e-mail address");
				Account n = new Account { user = user, password = f["password1"], email = f["email"], code = Guid.NewGuid().ToString("N").Substring(0, 8) };
				Accounts.Add(n);
				MailConfirm(n);
				return Ok();
			case "confirm.php":
				Account c = Find(a => a.user == user && a.code == f["code"]);
				if (c == null) return Error(1, "Wrong confirmation code");
				c.confirmed = true;
				return Ok();
			case "sendemail.php":
				Account e = Find(a => a.email == f["email"] && !a.confirmed);
				if (e == null) return Error(1, "No account waits for confirmation at this e-mail");
				MailConfirm(e);
				return Ok();
			case "sendpwd.php":
				Account p = Find(a => a.email == f["email"]);
				if (p == null) return Error(1, "No account with this e-mail");
				Mail(p, "user " + p.user + ", password " + p.password);
				return Ok();
			case "login.php":
				Account l = Find(a => a.user == user && a.password == f["password"]);
				if (l == null) return Error(1, "Wrong user or password");
				if (!l.confirmed) return Error(2, "Account not confirmed: confirm it from the e-mail we sent you");
				string id = Guid.NewGuid().ToString("N");
				Sessions[id] = l;
				return Ok("id_session", id, "user", l.user, "level", l.level, "points", l.points);
		}
		Account s;
		if (!Sessions.TryGetValue(f["id_session"] ?? "", out s)) return page.EndsWith(".php") ? Error(9, "Session expired: log in again") : null;
		string slot = f["slot"] ?? "";
		switch (page)
		{
			case "logout.php":
				Sessions.Remove(f["id_session"]);
				return Ok();
			case "removeaccount.php":
				Accounts.Remove(s);
				foreach (string k in new List<string>(Sessions.Keys)) if (Sessions[k] == s) Sessions.Remove(k);
				return Ok();
			case "cambiapwd.php":
				if (f["oldpassword"] != s.password) return Error(1, "Wrong password");
				if ((f["newpassword1"] ?? "").Length < 4) return Error(3, "The password needs at least 4 characters");
				if (f["newpassword1"] != f["newpassword2"]) return Error(4, "The passwords do not match");
				s.password = f["newpassword1"];
				return Ok();
			case "savescore.php":
				s.level = Math.Max(s.level, long.Parse(f["level"]));
				s.points = Math.Max(s.points, long.Parse(f["points"]));
				return Ok();
			case "slotsyncstatus.php":
				return Date(s.slotdates.ContainsKey(slot) ? s.slotdates[slot] : new[] { -1, 0, 0, 0, 0, 0 });
			case "slotsyncset.php":
				if (!files.ContainsKey("slotbinary")) return Error(1, "No slot data");
				s.slots[slot] = files["slotbinary"];
				s.slotdates[slot] = Date(f);
				return Ok();
			case "slotsyncget.php":
				if (!s.slots.ContainsKey(slot)) return Error(1, "No slot " + slot + " in the cloud");
				return Date(s.slotdates[slot], "savedata", Convert.ToBase64String(s.slots[slot]));
			case "dresssyncstatus.php":
				return Date(s.dressdate);
			case "dresssyncset.php":
				s.dress = f["dress"];
				s.dressdate = Date(f);
				return Ok();
			case "dresssyncget.php":
				if (s.dress == null) return Error(1, "No dress in the cloud");
				return Date(s.dressdate, "dress", s.dress);
		}
		return null;
	}
}
