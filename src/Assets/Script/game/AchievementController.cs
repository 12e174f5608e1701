using System.IO;
using System.Text;
using UnityEngine;
using Boomlagoon.JSON;

// Gli achievement del gioco: STATUS_ACH_* vale 0 finche' l'achievement e' bloccato e 1 quando e' sbloccato,
// COUNTER_GOAL_* conta verso l'obiettivo. I progressi (stati, contatori e punti raccolti) stanno nel file
// "achievements" sotto Application.persistentDataPath, letto al primo uso della classe.
public static class AchievementController
{
	// L'ultimo livello (10-1), quello del boss finale
	private const int LIVELLO_BOSS = 58;
	private const string NOMEFILE = "achievements";

	// 0 dopo un boss gia' battuto: i punti non contano piu'
	public static long FinalBossFlagMultiplier = 1;
	public static long CollectedPointsSingleplayer = 0;
	public static long CollectedPointsMultiplayer = 0;

	public static int STATUS_ACH_END = 0;
	public static int STATUS_ACH_EAT = 0;
	public static int STATUS_ACH_DIAMONDS = 0;
	public static int STATUS_ACH_DRESS = 0;
	public static int STATUS_ACH_TRICK = 0;
	public static int STATUS_ACH_BOSS = 0;

	public static int COUNTER_GOAL_EAT = 0;
	public static int COUNTER_GOAL_DIAMONDS = 0;
	public static int COUNTER_GOAL_DRESS = 0;

	/// <summary>
	/// Runs on the first access to any member, so the saved progress is loaded before any counter
	/// is read or changed.
	/// </summary>
	static AchievementController()
	{
		CaricaAch();
	}

	// Sblocca l'achievement una volta sola
	public static void AchievementBool(string piId, ref int piStatus)
	{
		// An achievement that is already unlocked is neither logged nor saved again.
		if (piStatus == 0)
		{
			piStatus = 1;
			Debug.Log("Achievement unlocked: " + piId);
			SaveAch();
		}
	}

	// Conta un passo verso l'obiettivo; raggiunto l'obiettivo sblocca l'achievement
	public static void AchievementCounter(string piId, ref int piCounter, int piGoal, ref int piStatus)
	{
		// Once unlocked, the counter stops growing. With goal 3 and counter 2, the next call makes
		// it 3, unlocks and saves through AchievementBool. Below the goal, the else branch saves
		// instead.
		if (piStatus == 0)
		{
			piCounter++;
			if (piCounter >= piGoal)
			{
				AchievementBool(piId, ref piStatus);
			}
			else
			{
				SaveAch();
			}
		}
	}

	// Fine di un livello: il boss finale sblocca ACH_BOSS
	public static void EndLevel(int piLevel, bool piSinglePlayer)
	{
		if (piLevel == LIVELLO_BOSS)
		{
			AchievementBool("ACH_BOSS", ref STATUS_ACH_BOSS);
		}
		// Saves at every level end, even when nothing changed.
		SaveAch();
	}

	public static void SaveAch()
	{
		JSONObject json = new JSONObject();
		json.Add("CollectedPointsSingleplayer", CollectedPointsSingleplayer);
		json.Add("CollectedPointsMultiplayer", CollectedPointsMultiplayer);
		json.Add("STATUS_ACH_END", STATUS_ACH_END);
		json.Add("STATUS_ACH_EAT", STATUS_ACH_EAT);
		json.Add("STATUS_ACH_DIAMONDS", STATUS_ACH_DIAMONDS);
		json.Add("STATUS_ACH_DRESS", STATUS_ACH_DRESS);
		json.Add("STATUS_ACH_TRICK", STATUS_ACH_TRICK);
		json.Add("STATUS_ACH_BOSS", STATUS_ACH_BOSS);
		json.Add("COUNTER_GOAL_EAT", COUNTER_GOAL_EAT);
		json.Add("COUNTER_GOAL_DIAMONDS", COUNTER_GOAL_DIAMONDS);
		json.Add("COUNTER_GOAL_DRESS", COUNTER_GOAL_DRESS);
		// The whole file is rewritten each time, with every field.
		File.WriteAllText(Application.persistentDataPath + "/" + NOMEFILE, json.ToString(), Encoding.UTF8);
	}

	private static void CaricaAch()
	{
		string filename = Application.persistentDataPath + "/" + NOMEFILE;
		// On the first run there is no file, so every value keeps its 0.
		if (!File.Exists(filename)) return;
		JSONObject json = JSONObject.Parse(File.ReadAllText(filename, Encoding.UTF8));
		if (json == null) return;
		// JSON numbers come back as double, and the casts drop any fraction.
		CollectedPointsSingleplayer = (long)json.GetNumber("CollectedPointsSingleplayer");
		CollectedPointsMultiplayer = (long)json.GetNumber("CollectedPointsMultiplayer");
		STATUS_ACH_END = (int)json.GetNumber("STATUS_ACH_END");
		STATUS_ACH_EAT = (int)json.GetNumber("STATUS_ACH_EAT");
		STATUS_ACH_DIAMONDS = (int)json.GetNumber("STATUS_ACH_DIAMONDS");
		STATUS_ACH_DRESS = (int)json.GetNumber("STATUS_ACH_DRESS");
		STATUS_ACH_TRICK = (int)json.GetNumber("STATUS_ACH_TRICK");
		STATUS_ACH_BOSS = (int)json.GetNumber("STATUS_ACH_BOSS");
		COUNTER_GOAL_EAT = (int)json.GetNumber("COUNTER_GOAL_EAT");
		COUNTER_GOAL_DIAMONDS = (int)json.GetNumber("COUNTER_GOAL_DIAMONDS");
		COUNTER_GOAL_DRESS = (int)json.GetNumber("COUNTER_GOAL_DRESS");
	}
}
