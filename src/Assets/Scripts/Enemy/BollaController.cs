using UnityEngine;

// La bolla del nemico (figlio "bolla" o "scalebolla/bolla"): si vede quando il nemico e' imblubbato,
// con l'aspetto normale o con quello del tempo extra. Il player che tocca la bolla fa scoppiare il nemico.
public class BollaController : MonoBehaviour
{
	public Texture StandardBubble;
	public Texture ExtraTimeBubble;
	// La chiave in NetworkGameController.Specials dell'esplosione di questo nemico
	public string ExplosionType = "fxenemy";

	private EnemyController controller;
	private MeshRenderer render;
	private bool StandardLook = true;
	private bool CanExplode = true;

	private void ImpostaComponenti()
	{
		controller = transform.GetComponentInParent<EnemyController>();
		render = GetComponent<MeshRenderer>();
	}

	public void SetBollaRender(bool piShow, bool piStandard = true)
	{
		if (render == null) ImpostaComponenti();
		StandardLook = piStandard;
		if (piStandard) render.material.mainTexture = StandardBubble;
		else render.material.mainTexture = ExtraTimeBubble;
		render.enabled = piShow;
	}

	// Solo il player locale (il suo controller e' abilitato) fa scoppiare il nemico; la bolla del tempo extra e' una superbolla
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player") && CanExplode)
		{
			if (controller == null) ImpostaComponenti();
			CamaleontePlayerController cm = other.GetComponent<CamaleontePlayerController>();
			if (cm.enabled && controller.IsImblubbato && controller.IsAlive)
			{
				CanExplode = false;
				NetworkGameController.CurrentGameInfo.EnemyKilled++;
				controller.HideEnemyBeforeExplode();
				controller.SendFXExplosion(ExplosionType, transform.position, transform.rotation);
				controller.SendExplodeToMaster(!StandardLook, 0);
			}
		}
	}
}
