using UnityEngine;
using System.Collections.Generic;

// Un giocatore del livello: PlayerId e' il nome del suo oggetto ("player1".."player4").
public class TrackingPlayerInfo
{
	public string PlayerId;
	public Transform TPlayer = null;
	public CamaleontePlayerController Controller = null;

	public TrackingPlayerInfo(string piPlayerId, Transform piPlayer, CamaleontePlayerController piController)
	{
		PlayerId = piPlayerId;
		TPlayer = piPlayer;
		Controller = piController;
	}
}

// I giocatori del livello, per indice o per nome.
public class TrackingPlayerInfoColl : List<TrackingPlayerInfo>
{
	public TrackingPlayerInfoColl() : base(){}

	// Raccoglie gli oggetti con tag "Player"
	public void CollectPlayer()
	{
		Clear();
		GameObject[] tplayers = GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject tplayer in tplayers)
		{
			Add(new TrackingPlayerInfo(tplayer.name, tplayer.transform, tplayer.GetComponent<CamaleontePlayerController>()));
		}
	}

	private int GetIndex(string piId)
	{
		int tindex = -1;
		int i = 0;
		while (i < Count && tindex == -1)
		{
			if (this[i].PlayerId == piId) tindex = i;
			else i++;
		}
		return tindex;
	}

	public TrackingPlayerInfo this [string piName]
	{
		get
		{
			int tindex = GetIndex(piName);
			if (tindex == -1) return null;
			return this[tindex];
		}
	}
}
