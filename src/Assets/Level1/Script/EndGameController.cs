/*
 * When a collider tagged Player enters, offline play loads the endtitle scene, while online only a
 * player whose controller is enabled triggers the boss manager's SendFineMultiplayer.
 */
using UnityEngine;

public class EndGameController : MonoBehaviour
{
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			if (PhotonNetwork.offlineMode)
			{
				Application.LoadLevel("endtitle");
			}
			else
			{
				CamaleontePlayerController script = other.GetComponent<CamaleontePlayerController>();
				
				if (script.enabled)
				{
					NetworkGameController.CurrentGameController.CurrentBossManager.SendFineMultiplayer();
				}
			}
		}
	}
}
