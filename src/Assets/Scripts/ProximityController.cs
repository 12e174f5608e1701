/*
 * Each frame, finds the smallest distance between any player and any of this enemy's named damage
 * points, and tells the EnemyController when that distance enters or leaves the watch range.
 * Entering calls AvvistatoPlayer with the nearest player's name, and leaving calls Evade. Update
 * reads the player cache that SetPlayerPosition fills, so that method must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProximityController : MonoBehaviour {

	public const float WATCHRANGE = 15.0f;
	/// <summary>
	/// Scales the squared threshold, not the distance. For example, 4 gives 15*15*4 = 900, which is
	/// the square of 30 units.
	/// </summary>
	public static float CurrentWatchRange = 1;
	public string[] DamagePoints;
	float CurrentDist;
	bool PlayerInRange = false;
	bool OldPlayerInRange = false;

	int CurrentTrackIndex;
	int OldCurrentTrackIndex;
	Transform[] Players;

	EnemyController Controller;
	List<Transform> MyPos;


	public void SetPlayerPosition()
	{
		GameObject[] PlayerV = GameObject.FindGameObjectsWithTag("Player");
		Players = new Transform[PlayerV.Length];
		for (int i=0; i<PlayerV.Length; i++) {
			Players[i] = PlayerV[i].transform;
		}
	}

	public void ResetAfterDisconnect()
	{
		SetPlayerPosition ();
	}

	// Use this for initialization
	void Start () {
		MyPos = new List<Transform>();
		foreach(string p in DamagePoints)
		{
			MyPos.Add(transform.FindChild(p));
		}
		PlayerInRange = false;
		OldPlayerInRange = false;
		CurrentTrackIndex = 0;
		OldCurrentTrackIndex = 0;

		Controller = gameObject.GetComponent<EnemyController>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Players.Length>0 && !Controller.IsImblubbato )
		{
			int currentPlayer = 0; 
			// Player 0 seeds the minimum over all damage points, so a later player takes over only
			// with a strictly smaller squared distance.
			CurrentDist = (MyPos[0].position - Players[0].position).sqrMagnitude;
			for(int v = 1; v<MyPos.Count; v++)
			{
				if( (MyPos[v].position - Players[0].position).sqrMagnitude < CurrentDist )
				{
					CurrentDist = (MyPos[v].position - Players[0].position).sqrMagnitude;
				}
			}
			for (int p=1; p<Players.Length; p++) {
					for(int j = 0; j<MyPos.Count; j++)
					{
						if( (MyPos[j].position - Players[p].position).sqrMagnitude < CurrentDist )
						{
							CurrentDist = (MyPos[j].position - Players[p].position).sqrMagnitude;
							currentPlayer = p;
						}
					}
			}
			// When the nearest player changes, clearing the old state makes an in-range result
			// call AvvistatoPlayer again with the new name.
			if(currentPlayer!=OldCurrentTrackIndex)
			{
				OldPlayerInRange = false;
			}
			// With CurrentWatchRange at 1 the limit is 225, which means within 15 units.
			if( CurrentDist < WATCHRANGE*WATCHRANGE*CurrentWatchRange )
			{		
				PlayerInRange = true;
			} 
			else 
			{
				PlayerInRange = false;
			}
			if( OldPlayerInRange!=PlayerInRange )
			{
				if(PlayerInRange)
				{
					Controller.AvvistatoPlayer(Players[currentPlayer].gameObject.name);
				}else{
					Controller.Evade();
				}
			}
			OldPlayerInRange = PlayerInRange;
			OldCurrentTrackIndex = currentPlayer;
		}
	}
}
