/*
 * Handles bubble particles hitting enemies, bubble objects and the boss. A bubble whose colour
 * differs from a coloured target, and is not rainbow, is dodged; otherwise enemies are shown
 * bubbled and reported to the master, and the boss receives a hit request.
 */
using UnityEngine;

public class SparoController : MonoBehaviour {
    public int LastBubbleColor;

    void Start() {

    }

    void Update() {
    }

    public void OnParticleCollision(GameObject other) {
        bool soundPlayed = false;
        EnemyController enemyController = null;

        if (other.CompareTag("bodyenemy")) {
            enemyController = other.GetComponentInParent<EnemyController>();
            // Dodge rule: e.g. a red bubble on a blue enemy is dodged, but any bubble on a white
            // enemy and a rainbow bubble on any enemy are not.
            if (this.LastBubbleColor != enemyController.MonsterColor && enemyController.MonsterColor != NetworkGameController.COLOR_WHITE && this.LastBubbleColor != NetworkGameController.COLOR_RAINBOW) {
                soundPlayed = true;
            }
        } else if (other.CompareTag("bollaenemy")) {
            enemyController = other.GetComponentInParent<EnemyController>();
            if (this.LastBubbleColor != enemyController.MonsterColor && enemyController.MonsterColor != NetworkGameController.COLOR_WHITE && this.LastBubbleColor != NetworkGameController.COLOR_RAINBOW) {
                soundPlayed = true;
            }
        } else if (other.CompareTag("bubbleobject")) {
            BubbleObjectController bubbleObject = other.GetComponentInChildren<BubbleObjectController>();
            bubbleObject.HitByBubble();
        } else if(other.CompareTag("boss")) {
            // The boss takes bubbles only in the window the head's animation callbacks open.
            if (NetworkGameController.CurrentGameController.CurrentBossManager.CanReceiveBubble) {
                if (this.LastBubbleColor != NetworkGameController.CurrentGameController.CurrentBossManager.CurrentPolipoColor && NetworkGameController.CurrentGameController.CurrentBossManager.CurrentPolipoColor != NetworkGameController.COLOR_WHITE && this.LastBubbleColor != NetworkGameController.COLOR_RAINBOW) {
                    NetworkGameController.CurrentGameController.CurrentBossManager.PlaySchivato();
                }
                else {
                    // Only an enabled component reports a hit, though the dodge sound still plays.
                    if (this.enabled) {
                        NetworkGameController.CurrentGameController.CurrentBossManager.SendHitMin();
                    }
                }
            }
        }

        if (soundPlayed) {
            enemyController.PlayBollaSchivata();
        }

        if (other.CompareTag("bodyenemy") || other.CompareTag("bollaenemy")) {
            if (!soundPlayed) {
                if (!enemyController.IsImblubbato) enemyController.ShowBolla(true);
                // Non-master clients mark the enemy locally so they show the state at once.
                if (!PhotonNetwork.isMasterClient) enemyController.SetImblubbato(true);
            }

            if (this.enabled) {
                // A white enemy is caught only by a bubble colour of 0 or more, so a negative
                // colour neither dodges nor catches it.
                if (this.LastBubbleColor == enemyController.MonsterColor || this.LastBubbleColor == NetworkGameController.COLOR_RAINBOW || (enemyController.MonsterColor == NetworkGameController.COLOR_WHITE && this.LastBubbleColor >= 0)) {
                    enemyController.SendInblubbatoToMaster();
                }
            }
        }



    }
}
