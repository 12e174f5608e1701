/*
 * Relays item spawns, removals and HUD feedback over Photon. Each Send method fetches the
 * PhotonView lazily and sends an RPC, and the matching [PunRPC] method does the local work on each
 * receiver. Spawned items are tracked in ActiveFruits under an id made once by the sender, so
 * every client can later remove the same item through DestroyFruit. InitComponent must run before
 * DropFruit or DestroyFruit RPCs arrive, because it builds the prefab lookup and the active list.
 * SendBubbleComplete plays a sound everywhere and runs the reward drop only on the master client.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FruitStore : MonoBehaviour
{
	/// <summary>
	/// Fruits maps item names to prefab templates; ActiveFruits holds the spawned items by id.
	/// </summary>
	private SpecialObjectInfoColl Fruits;
	private SpecialObjectInfoColl ActiveFruits;
	private PhotonView ph;
	private RaycastHit Hit;
	private Ray FruitRay;

	// Use this for initialization
	void Start()
	{
		FruitRay = new Ray(transform.position, Vector3.down);
	}

	/// <summary>
	/// Builds both collections; Fruits is filled by CollectFruitStore, while ActiveFruits starts
	/// empty.
	/// </summary>
	public void InitComponent()
	{
		Fruits = new SpecialObjectInfoColl();
		Fruits.CollectFruitStore();
		ActiveFruits = new SpecialObjectInfoColl();
		ActiveFruits.Clear();
	}

	public void SendVanishFruit(Vector3 piPosition, Quaternion piRotation)
	{
		if (ph == null)
			ph = GetComponent<PhotonView>();
		ph.RPC("VanishFruit", PhotonTargets.All, piPosition, piRotation);
	}

	[PunRPC]
	void VanishFruit(Vector3 piPosition, Quaternion piRotation)
	{
		// The template is copied and then activated, and its AutoDestroy is enabled so the copy
		// removes itself.
		GameObject go = (GameObject)GameObject.Instantiate(NetworkGameController.CurrentGameController.Specials["vanishfruit"].GObject, piPosition, piRotation);
		go.SetActive(true);
		AutoDestroy autodestroy = go.GetComponent<AutoDestroy>();
		autodestroy.enabled = true;

	}

	public void SendDestroyFruit(string piFruitId)
	{
		if (ph == null)
			ph = GetComponent<PhotonView>();
		ph.RPC("DestroyFruit", PhotonTargets.All, piFruitId);
	}

	[PunRPC]
	public void DestroyFruit(string piFruitId)
	{
		// An unknown id only logs an error; otherwise the object is destroyed immediately and its
		// entry removed, keeping the list in step with the scene.
		int findex = ActiveFruits.GetIndex(piFruitId);
		if (findex == -1)
			Debug.LogError("fruit not find: " + piFruitId.ToString());
		else
		{
			DestroyImmediate(ActiveFruits[findex].GObject);
			ActiveFruits.RemoveAt(findex);
		}
	}


	public void SendDropFruit(string piFruitName, Vector3 piPosition, Quaternion piRotation, long piPoints, int piSize, bool piPoisoned)
	{
		if (ph == null)
			ph = GetComponent<PhotonView>();
		// The id is generated on the sender and passed inside the RPC, so every client stores the
		// item under the same key.
		ph.RPC("DropFruit", PhotonTargets.All, BubbleUtility.GenerateRoomPassword(8), piFruitName, piPosition, piRotation, piPoints, piSize, piPoisoned);
	}

	[PunRPC]
	public void DropFruit(string piFruitId, string piFruitName, Vector3 piPosition, Quaternion piRotation, long piPoints, int piSize, bool piPoisoned)
	{
		// The name must exist in the store built by InitComponent; it comes from the FruitManager
		// catalog.
		GameObject go = (GameObject)GameObject.Instantiate(Fruits[piFruitName].GObject, piPosition, piRotation);
		// The copy starts at a tenth of normal scale, and the Animator receives the size value.
		go.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		go.SetActive(true);
		Animator goanimator = go.GetComponent<Animator>();
		goanimator.SetInteger("size", piSize);
		CollectFruit goscript = go.GetComponent<CollectFruit>();
		goscript.enabled = true;
		goscript.FruitId = piFruitId;
		goscript.Points = piPoints;
		// Any size other than 1 counts as big.
		if(piSize!=1)
		{
			goscript.BigSize = true;
		}else{
			goscript.BigSize = false;
		}
		goscript.Poisoned = piPoisoned;
		if (goscript.Poisoned)
		{
			// The poison routine is started only for poisoned drops.
			goscript.StartPoison();
		}
		AutoRotate rotationscript = go.GetComponent<AutoRotate>();
		rotationscript.enabled = true;

		string fxrotto = string.Empty;
		// The "marcia" variant depends on the receiving client's own player debuff, not the
		// sender's. With Random.Range(1,5) giving 1..4, a key looks like "fxfruit3marcia", and
		// each client rolls its own variant.
		if(NetworkGameController.CurrentGameController.CurrentPlayerController.CurrentDepotenziamento==NetworkGameController.DEPOTENZIAMENTO_SNOW)
		{
			fxrotto = "marcia";
		}
		GameObject gofx = (GameObject)GameObject.Instantiate(NetworkGameController.CurrentGameController.Specials["fxfruit" + Random.Range(1, 5).ToString() + fxrotto].GObject, piPosition, piRotation);
		gofx.SetActive(true);
		AutoDestroy gofxautodestroyscript = gofx.GetComponent<AutoDestroy>();
		gofxautodestroyscript.enabled = true;

		// Registered under the shared id so that DestroyFruit on any client can find it.
		ActiveFruits.Add(new SpecialObjectInfo(piFruitId, go));

	}

	public void SendSetLetter(int piScritta)
	{
		if (ph == null)
			ph = GetComponent<PhotonView>();
		ph.RPC("SetLetter", PhotonTargets.All, piScritta);
	}

	[PunRPC]
	public void SetLetter(int piScritta)
	{
		// Every client overwrites its letters value with the sent one.
		NetworkGameController.CurrentGameInfo.letters = piScritta;
	}

	public void SendDisplayHudText(string piText, float piDuration, float r, float g, float b, bool piBubbleComplete, Vector3 piPosition)
	{
		if (ph == null)
			ph = GetComponent<PhotonView>();
		ph.RPC("DisplayHudText", PhotonTargets.All, piText, piDuration, r, g, b, piBubbleComplete, piPosition);
	}

	[PunRPC]
	void DisplayHudText(string piText, float piDuration, float r, float g, float b, bool piBubbleComplete, Vector3 piPosition)
	{
		NetworkGameController.CurrentGameController.DisplayHUDInformation();

		// A temporary anchor two units above the point gives the popup a target; it gets a longer
		// DestroyTime than the popup that follows it.
		GameObject temphudtextpos = new GameObject();
		temphudtextpos.transform.position = piPosition + Vector3.up * 2;
		temphudtextpos.transform.rotation = Quaternion.identity;

		AutoDestroy destroytemphudtextpos = temphudtextpos.AddComponent<AutoDestroy>();
		destroytemphudtextpos.DestroyTime = 4.0f;
		destroytemphudtextpos.enabled = true;

		GameObject go = Instantiate(NetworkGameController.CurrentGameController.Specials["popupfruit"].GObject);
		go.name = go.name + "_tempclone";
		// The popup is parented under the object named "GUIGame", then reset to the origin with
		// unit scale.
		go.transform.parent = GameObject.Find("GUIGame").transform;
		go.transform.position = Vector3.zero;
		go.transform.rotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		AutoDestroy destroyscript = go.AddComponent<AutoDestroy>();
		destroyscript.DestroyTime = 3.0f;
		destroyscript.enabled = true;

		HUDText goscript = go.GetComponent<HUDText>();
		UIFollowTarget followtargetscript = go.GetComponent<UIFollowTarget>();

		// The follow script uses the main camera for the world position and the UI camera for the
		// screen placement.
		followtargetscript.gameCamera = NetworkGameController.CurrentGameController.Specials["MainCamera"].GObject.GetComponent<Camera>();
		followtargetscript.uiCamera = NetworkGameController.CurrentGameController.Specials["Camera"].GObject.GetComponent<Camera>();
		followtargetscript.target = temphudtextpos.transform;
		followtargetscript.enabled = true;
		goscript.enabled = true;

		goscript.Add(piText, new Color(r, g, b), piDuration);

		if (piBubbleComplete)
			NetworkGameController.CurrentGameController.DisplayFloatingMessage("Bubble Completed");
	}

	[PunRPC]
	public void PlayScrittaCompleta()
	{
		NetworkGameController.CurrentGameController.CurrentPlayerController.PlayScrittaCompleta();
	}

	public void SendBubbleComplete(Vector3 piPosition)
	{
		if (ph == null)
			ph = GetComponent<PhotonView>();

		// Both RPCs go from this one call: the completion sound on all clients, then the reward
		// drop only on the master.
		ph.RPC("PlayScrittaCompleta", PhotonTargets.All);
		ph.RPC("BubbleComplete", PhotonTargets.MasterClient, piPosition);
	}

	[PunRPC]
	public void BubbleComplete(Vector3 piPosition)
	{
		StartCoroutine(DropFruitsBubbleComplete(piPosition));
	}

	/// <summary>
	/// Uses the same ring layout as the explosion trigger but always makes six drops, so the
	/// "fruittarget" transform needs at least six children. The first pick is forced to "corona"
	/// and the rest to "diamante". Under snow their points are negated and they are poisoned. For
	/// example, a big corona normally sends 5000 * 10 = 50000 points.
	/// </summary>
	IEnumerator DropFruitsBubbleComplete(Vector3 piPosition)
	{
		Transform MyTransform = NetworkGameController.CurrentGameController.Specials["fruittarget"].TObject;
		MyTransform.transform.position = piPosition;
		MyTransform.transform.eulerAngles = new Vector3(0, Random.Range(0f, 360), 0);
		
		//calcolo posizioni
		List<Vector3> posizioni = new List<Vector3>();
		posizioni.Clear();
		int countchild = MyTransform.childCount;
		for (int contac = 0; contac < MyTransform.childCount; contac++)
		{
			posizioni.Add(MyTransform.GetChild(contac).position);
		}

		//inizializzo
		int piExtraDrops = 5;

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
		int indexdiamante = FruitManager.CurrentFruitManager.DropFruitByName("diamante");
		int indexcorona = FruitManager.CurrentFruitManager.DropFruitByName("corona");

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

			FruitRay.origin = posizioni[contafrutta] + Vector3.up * 10;
			result = Physics.Raycast(FruitRay, out Hit, 20);
			if (result)
			{
				int fruitindex = indexdiamante;
				if (contafrutta == 0) // primo drop forzatoin corona
				{
					fruitindex = indexcorona;
				}

				string fruttaname = FruitManager.CurrentFruitManager.Fruits[fruitindex].FruitName;
				long points = FruitManager.CurrentFruitManager.Fruits[fruitindex].Points;


				size = 1;
				multiply = 1;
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

				// Rotation is taken from this FruitStore's transform. Unlike the trigger, nothing
				// is destroyed after the loop.
				NetworkGameController.CurrentGameController.CurrentFruitStore.SendDropFruit(fruttaname, Hit.point, transform.rotation, points * multiply*extramultiply, size, poisoned);
				yield return new WaitForSeconds(.3f);
			}

			contafrutta++;
		}
	}
}
