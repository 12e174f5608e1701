/*
 * A trigger volume that damages a Player-tagged object on entry, unless its controller is
 * disabled, dead or shielded, and marks it as inside the area until it leaves. With FlagSgancia
 * set, a coroutine clears that mark one second after a hit even while the player stays inside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AreaDamage : MonoBehaviour {
    public bool FlagSchiacciato = false;
    public bool FlagSgancia = false;
    
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player"))
        {
            CamaleontePlayerController lpiController = other.GetComponent<CamaleontePlayerController>();
            if (lpiController.enabled && !lpiController.IsDead)
            {
                // The flag is set before the shield check, so a shielded player is still marked
                // inside but takes no damage.
                lpiController.InsideDamageArea = true;
                if (!lpiController.ShieldActive)
                {
                    lpiController.Damage(FlagSchiacciato);
                    if (FlagSgancia)
                        StartCoroutine(SganciaMorte(lpiController));
                }
            }
        }
    }

    IEnumerator SganciaMorte(CamaleontePlayerController piController)
    {
        // WaitForSeconds uses scaled game time, so this delay stalls while Time.timeScale is zero.
        yield return new WaitForSeconds(1f);
        piController.InsideDamageArea = false;
    }

    private void OnTriggerExit(Collider other) {
        if (other.CompareTag("Player"))
        {
            CamaleontePlayerController lpiController = other.GetComponent<CamaleontePlayerController>();
            if (lpiController.enabled)
            {
                lpiController.InsideDamageArea = false;
            }
        }
    }
}
