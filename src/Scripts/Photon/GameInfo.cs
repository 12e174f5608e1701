/*
 * Plain state container for one game session. The drop code reads the luck flags and current
 * debuff from it, and the id lists record what has already been collected or exploded.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameInfo
{
	public int bubblecounter = -1;

	public const int TOTAL_LIFE_NETWORK= 4;
	public const int TOTAL_LIFE_LOCAL= 10;

	public int life;

	public long score;

	public int letters;

	public int level;

	public int powerup;

	public int coin;

	public int fastcooldown;

	public int bubblecolor;

	/// <summary>
	/// Read by FruitManager to start rolls at half range.
	/// </summary>
	public bool luckyquadrifoglio;
	
	/// <summary>
	/// Read by the drop routines to make every plain fruit big.
	/// </summary>
	public bool luckyferrodicavallo;

	public long bubblepointmultiplier = 1;

	public int currentarealoader;

	public GameInfo()
	{

	}

	public int currentdepotenziamento = NetworkGameController.DEPOTENZIAMENTO_DISABLE;

	public float currentdepotenziamentotimelenght = NetworkGameController.DEPOTENZIAMENTO_DEFAULT_TIME;

	public float lasttimedepotenziamento = -30f;
	/// <summary>
	/// These lists are null until some other code assigns them.
	/// </summary>
	public List<string> moneteraccolte;
	public List<string> nemiciuccisi;
	public List<string> zonefruttaesplose;
	public List<string> oggettiesplosi;
	public int FruitCollected;
	public int CoinCollected;
	public int EnemyKilled;

}
