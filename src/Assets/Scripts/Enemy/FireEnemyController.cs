/*
 * Passes fire particle hits on enabled, unshielded players to the EnemyController, identified by
 * the player object's name.
 */
using UnityEngine;

public class FireEnemyController : MonoBehaviour 
{
	public EnemyController Controller;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void OnParticleCollision(GameObject other)
	{
		if (other.CompareTag("Player"))
		{
			CamaleontePlayerController tcontroller = other.GetComponent<CamaleontePlayerController>();
			if (tcontroller.enabled && !tcontroller.ShieldActive)
			{
				// Only the master client calls ToccatoPlayer; every other client calls
				// SendToccatoPlayer instead.
				if (PhotonNetwork.isMasterClient)
				{
					Controller.ToccatoPlayer(other.name);
				}
				else
				{
					Controller.SendToccatoPlayer(other.name);
				}
			}
		}
	}
	
}
