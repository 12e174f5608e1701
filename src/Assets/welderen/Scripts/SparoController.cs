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
            if (this.LastBubbleColor != enemyController.MonsterColor && enemyController.MonsterColor != 0 && this.LastBubbleColor != 4) {
                soundPlayed = true;
            }
        } else if (other.CompareTag("bollaenemy")) {
            enemyController = other.GetComponentInParent<EnemyController>();
            if (this.LastBubbleColor != enemyController.MonsterColor && enemyController.MonsterColor != 0 && this.LastBubbleColor != 4) {
                soundPlayed = true;
            }
        } else if (other.CompareTag("bubbleobject")) {
            BubbleObjectController bubbleObject = other.GetComponentInChildren<BubbleObjectController>();
            bubbleObject.HitByBubble();
        } else if(other.CompareTag("boss")) {
            if (NetworkGameController.CurrentGameController.CurrentBossManager.CanReceiveBubble) {
                if (this.LastBubbleColor != NetworkGameController.CurrentGameController.CurrentBossManager.CurrentPolipoColor && NetworkGameController.CurrentGameController.CurrentBossManager.CurrentPolipoColor != 0 && this.LastBubbleColor != 4) {
                    NetworkGameController.CurrentGameController.CurrentBossManager.PlaySchivato();
                }
                else {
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
                if (!PhotonNetwork.isMasterClient) enemyController.SetImblubbato(true);
            }

            if (this.enabled) {
                if (this.LastBubbleColor == enemyController.MonsterColor || this.LastBubbleColor == 4 || (enemyController.MonsterColor == 0 && this.LastBubbleColor >= 0)) {
                    enemyController.SendInblubbatoToMaster();
                }
            }
        }



    }
}
