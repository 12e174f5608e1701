/*
 * Sends enemy sleep and wake-up requests by id over this object's PhotonView to the master client,
 * which looks up the enemy controller in the shared game controller and calls its ShutDown object.
 * Once FinishLevel is set, no further requests are sent.
 */
using UnityEngine;

public class EnemyStore : MonoBehaviour
{
	private PhotonView ph;
	public bool FinishLevel;
	
	private void ImpostaComponenti()
	{
		ph = GetComponent<PhotonView>();
	}
	
	void Start ()
	{
		ImpostaComponenti();
	}
	
	public void SendSleep (string piEnemyId)
	{
		if (!FinishLevel)
		{
			// Fetches the view here as well, in case a request is sent before Start has run.
			if (ph == null)
			{
				ph = GetComponent<PhotonView>();
			}
			
			ph.RPC("Sleep", PhotonTargets.MasterClient, piEnemyId);
		}
	}

	[PunRPC]
	public void Sleep (string piEnemyId)
	{
		NetworkGameController.CurrentGameController.EnemyControllers[piEnemyId].ShutDown.Sleep();
	}

	public void SendWakeUp (string piEnemyId)
	{
		if (!FinishLevel)
		{
			if (ph == null )
			{
				ph = GetComponent<PhotonView>();
			}
			
			ph.RPC("WakeUp", PhotonTargets.MasterClient, piEnemyId);
		}
	}
	
	[PunRPC]
	public void WakeUp (string piEnemyId)
	{
		NetworkGameController.CurrentGameController.EnemyControllers[piEnemyId].ShutDown.WakeUp();
	}
}
