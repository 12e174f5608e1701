using UnityEngine;
using System.Collections.Generic;

// Un oggetto del livello con il suo nome.
public class SpecialObjectInfo
{
	public string ObjectId;
	public GameObject GObject = null;
	public Transform TObject = null;

	public SpecialObjectInfo(){}
	public SpecialObjectInfo(string piObjectId, GameObject piObject)
	{
		ObjectId = piObjectId;
		GObject = piObject;
		TObject = piObject.transform;
	}
}

// Oggetti del livello per indice o per nome. Come si raccolgono:
// - CollectObject (NetworkGameController.Specials): "MainCamera" (l'oggetto radice "MainCamera"), "Camera"
//   (la camera della GUI, "GUIGame/Camera") e ogni figlio dell'oggetto radice "specials" con il suo nome:
//   modelli ed indicatori come "fruittarget", "vanishfruit", "fxfruit1".."fxfruit4" (e "fxfruit1marcia"..),
//   "popupfruit", "macchia1a".."macchia4b" e le esplosioni dei nemici (BollaController.ExplosionType).
// - CollectPlatform (NetworkGameController.Platforms): gli oggetti con tag "platform", per PlatformInfo.PlatformId.
// - CollectFruitStore (i frutti di FruitStore): ogni figlio dell'oggetto "fruitstore", un modello per frutto,
//   chiamato come il frutto in FruitManager.
public class SpecialObjectInfoColl : List<SpecialObjectInfo>
{
	public SpecialObjectInfoColl() : base(){}

	public void CollectObject()
	{
		Clear();
		Add(new SpecialObjectInfo("MainCamera", GameObject.Find("MainCamera")));
		Add(new SpecialObjectInfo("Camera", GameObject.Find("GUIGame/Camera")));
		foreach (Transform t in GameObject.Find("specials").transform)
		{
			Add(new SpecialObjectInfo(t.name, t.gameObject));
		}
	}

	public void CollectPlatform()
	{
		Clear();
		GameObject[] tplatforms = GameObject.FindGameObjectsWithTag("platform");
		foreach (GameObject tplatform in tplatforms)
		{
			Add(new SpecialObjectInfo(tplatform.GetComponent<PlatformInfo>().PlatformId, tplatform));
		}
	}

	public void CollectFruitStore()
	{
		Clear();
		foreach (Transform t in GameObject.Find("fruitstore").transform)
		{
			Add(new SpecialObjectInfo(t.name, t.gameObject));
		}
	}

	public int GetIndex(string piId)
	{
		int tindex = -1;
		int i = 0;
		while (i < Count && tindex == -1)
		{
			if (this[i].ObjectId == piId) tindex = i;
			else i++;
		}
		return tindex;
	}

	public SpecialObjectInfo this [string piName]
	{
		get
		{
			int tindex = GetIndex(piName);
			if (tindex == -1) return null;
			return this[tindex];
		}
	}
}
