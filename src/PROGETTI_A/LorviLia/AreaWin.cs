/*
 * Ends the level when a player reaches this trigger. An enabled player controller loses its
 * shield, is marked first to finish, announces it and stops the enemies. The master client ends
 * the level once, naming the entering object, unless FinalVespasiano is set. UnlockRegalo
 * separately plays a timed reveal of the hidden reward object.
 */
using UnityEngine;
using System.Collections;

public class AreaWin : MonoBehaviour {
	public ParticleSystem FXFineLivello;
	public GameObject Regalo;
	public Camera CameraRegalo;
	public Camera CameraStep1;
	public Camera CameraStep2;
	public Camera CameraStep3;
	public Transform WinPosition;
	public bool FinalVespasiano = false;
	bool CanWin = true;
	AudioSource RegaloSound;
	// Use this for initialization
	void Start () {
		WinPosition = transform.FindChild ("winposition");
		RegaloSound = this.GetComponent<AudioSource> ();
		// The reward's bubble gets 25 fruit drops and its reward flag before Regalo is hidden.
		BubbleObjectController b = Regalo.GetComponentInChildren<BubbleObjectController> ();
		b.FruitDrops = 25;
		b.IsRegalo = true;
		Regalo.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator UnlockRegaloRoutine () {
		CameraRegalo.enabled = true;
		// Timeline from the call: camera on at 0 s, particles and sound at 1.5 s, reward shown at
		// 2 s, camera off at 3.5 s.
		yield return new WaitForSeconds (1.5f);
		FXFineLivello.Emit (50);
		RegaloSound.Play();
		yield return new WaitForSeconds (0.5f);
		Regalo.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		CameraRegalo.enabled = false;
	}
	
	public void UnlockRegalo () {
		StartCoroutine (UnlockRegaloRoutine ());
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.CompareTag ("Player")) {
			CamaleontePlayerController camaleonte = other.GetComponent<CamaleontePlayerController> ();
			if (camaleonte.enabled) {
					camaleonte.DisattivaShield ();
					NetworkGameController.CurrentGameController.FirstPlayerToFinish = true;
					NetworkGameController.CurrentGameController.SendMessageToOtherPlayer (PhotonNetwork.player.name + " finish level");
					NetworkGameController.CurrentGameController.SendStopEnemy ();
				}
			if (PhotonNetwork.isMasterClient && CanWin) {
				// Cleared before ending the level, and never set back, so later entries cannot end
				// it a second time.
				CanWin = false;
				if (!FinalVespasiano) NetworkGameController.CurrentGameController.EndLevel (other.gameObject.name);
				else {
				}
			}
		}
	}
}
