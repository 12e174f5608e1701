/*
 * Turns player contact with this trigger into a hit on the linked EnemyController, and clears the
 * player's InsideDamageArea flag on exit.
 */
using UnityEngine;

public class AreaDamageEnemy : MonoBehaviour {

    public EnemyController Controller;

    void Start() {
    }

    void Update() {
    }

    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            CamaleontePlayerController pla = other.GetComponent<CamaleontePlayerController>();
            if (pla.enabled && pla.ShieldActive == false) {
                // The master client calls ToccatoPlayer itself, and any other client calls
                // SendToccatoPlayer instead. Both receive the collider's GameObject name to
                // identify the player.
                if (PhotonNetwork.isMasterClient) {
                    Controller.ToccatoPlayer(other.name);
                }
                else {
                    Controller.SendToccatoPlayer(other.name);
                }
            }
        }
    }
    void OnTriggerExit(Collider other) {
        if (other.CompareTag("Player")) {
            CamaleontePlayerController pla = other.GetComponent<CamaleontePlayerController>();
            if (pla.enabled) {
                pla.InsideDamageArea = false;
            }
        }
    }
}
