/*
 * Turns a player's touch into a burst of dropped items. It only reacts on the master client, and
 * only once. It clears CanCollect, plays the effect on every client through the PlayFX RPC, then
 * runs DropFruits. DropFruits places items at the child points of the shared "fruittarget"
 * transform and afterwards destroys this object over the network. The current debuff in the game
 * info picks the item filter: rain allows only debuff items, and snow allows only plain fruit,
 * with negated points and poisoning.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FruitExplosionTrigger : MonoBehaviour
{
	private PhotonView ph;

	private RaycastHit Hit;

	private Ray FruitRay;

	private ParticleSystem FX;

	private AudioSource TriggerSound;


	/// <summary>
	/// Cleared on the first valid touch, so further trigger overlaps while the drop coroutine runs
	/// start no second burst.
	/// </summary>
	private bool CanCollect = true;
	

	// Use this for initialization
	private void ImpostaComponenti()
	{
		ph = GetComponent<PhotonView>();
		FX = GetComponentInChildren<ParticleSystem>();
		TriggerSound = GetComponent<AudioSource>();

	}

	void Start()
	{
		FruitRay = new Ray(transform.position, Vector3.down);
		ImpostaComponenti();
		CanCollect = true;
	}
	// Update is called once per frame
	void Update()
	{
	}
	void OnTriggerEnter(Collider other)
	{
		if (CanCollect)
			if (other.CompareTag("Player") && PhotonNetwork.isMasterClient)
			{
				// Set before the RPC and coroutine so that a re-entrant trigger in the same frame
				// is already blocked.
				CanCollect = false;
				if (PhotonNetwork.offlineMode)
				{
					// Components are fetched again if the trigger fires before Start has run.
					if (ph == null)
						ImpostaComponenti();
					// The first instantiation value is read as a string id and recorded, so the
					// game info lists this zone as already exploded.
					object[] iid = ph.instantiationData;
					string id;
					id = (string)iid[0];
					NetworkGameController.CurrentGameInfo.zonefruttaesplose.Add(id);
				}
				ph.RPC("PlayFX", PhotonTargets.All);
				StartCoroutine(DropFruits());
			}

	}
	IEnumerator DropFruits()
	{
		// The shared transform is moved here and spun to a random yaw, so its children give a
		// rotated ring of drop points; posizioni is indexed up to piExtraDrops, so it needs at
		// least eight children.
		Transform MyTransform = NetworkGameController.CurrentGameController.Specials["fruittarget"].TObject;
		MyTransform.transform.position = transform.position;
		MyTransform.transform.eulerAngles = new Vector3(0, Random.Range(0f, 360), 0);
		List<Vector3> posizioni = new List<Vector3>();
		posizioni.Clear();
		int countchild = MyTransform.childCount;
		for (int contac = 0; contac < MyTransform.childCount; contac++)
		{
			posizioni.Add(MyTransform.GetChild(contac).position);
		}

		//inizializzo
		int piExtraDrops = Random.Range(4, 8);

		int flagskip = 0;

		int contafrutta = 0;

		bool result = false;
		bool piSuperBubble = false;
		int x = 0;
		int z = 0;

		//Gestione Multiplier
		int size = 1;
		long multiply = 1;
		LayerMask mask = 2;
		int filtrofrutta = FruitManager.FILTERFRUIT_NOFILTER;
		bool poisoned = false;
		long extramultiply = 1;
		if (NetworkGameController.CurrentGameInfo.currentdepotenziamento == NetworkGameController.DEPOTENZIAMENTO_RAIN)
		{
			filtrofrutta = FruitManager.FILTERFRUIT_ONLYDEPOTENZIAMENTO;
		}
		if (NetworkGameController.CurrentGameInfo.currentdepotenziamento == NetworkGameController.DEPOTENZIAMENTO_SNOW)
		{
			filtrofrutta = FruitManager.FILTERFRUIT_ONLYFRUIT;
			extramultiply = -1;
			poisoned = true;
		}
		while (contafrutta < piExtraDrops + 1)
		{

			// The ray starts 10 units above the point and reaches 20 units down; on a miss that
			// slot drops nothing and costs no wait.
			FruitRay.origin = posizioni[contafrutta] + Vector3.up * 10;
			result = Physics.Raycast(FruitRay, out Hit, 20);
			if (result)
			{
				int fruitindex = FruitManager.CurrentFruitManager.DropFruit(filtrofrutta);
				string fruttaname = FruitManager.CurrentFruitManager.Fruits[fruitindex].FruitName;
				long points = FruitManager.CurrentFruitManager.Fruits[fruitindex].Points;

					
				size = 1;
				multiply = 1;
				// Big drops (size 2, ten times the points) come from the horseshoe luck flag or a
				// 1-in-60 roll (Random.Range(0,60) gives 0..59); any non-fruit type is reset to
				// normal below.
				if (contafrutta == 0 && piSuperBubble)
				{
					size = 2;
					multiply = 10;
				}
				else
				if (NetworkGameController.CurrentGameInfo.luckyferrodicavallo)
				{
					size = 2;
					multiply = 10;
				}
				else

				if (Random.Range(0, 60) == 59)
				{
					size = 2;
					multiply = 10;
				}

				if (FruitManager.CurrentFruitManager.Fruits[fruitindex].FruitType != FruitManager.FRUITTYPE)
				{
					size = 1;
					multiply = 1;
				}
				// Worked example: a 50-point fruit that rolled big under snow sends 50 * 10 * -1 =
				// -500 points, marked poisoned.
				NetworkGameController.CurrentGameController.CurrentFruitStore.SendDropFruit(fruttaname, Hit.point, transform.rotation, points * multiply*extramultiply, size, poisoned);
				yield return new WaitForSeconds(.3f);
			}

			contafrutta++;
		}
		// Waits two seconds after the last drop before removing the networked object for all
		// clients.
		yield return new WaitForSeconds(2f);
		PhotonNetwork.Destroy(this.gameObject);

	}
	[PunRPC]
	void PlayFX()
	{
		// The RPC can arrive on a client before this object's Start, so components are looked up
		// on demand.
		if (FX == null)
			ImpostaComponenti();
		TriggerSound.Play();
		FX.Play();
	}
}
