/*
 * Turns a level index into a scene name and loads that scene after showing the loading screen of
 * whichever GUI manager is present, and relays level changes over the network.
 * SendSalvaCaricaLivello asks the other clients to run SalvaLivello. With no current game info,
 * SalvaLivello loads the level directly; otherwise it frees memory and posts the score, and only a
 * server result of 0 advances the account's level and loads the next scene. Start must have run
 * before sending, since it fetches the PhotonView and publishes this instance as CurrentManager.
 */
using UnityEngine;
using System.Collections;
using System;


public class LevelManager : MonoBehaviour
{
	private PhotonView ph;
	/// <summary>
	/// Set in Start, so it refers to the most recently started instance.
	/// </summary>
	public static LevelManager CurrentManager;
	private int LevelToLoad;
	
	void Start()
	{
		ph=GetComponent<PhotonView>();
		CurrentManager=this;
	}

	//converte il nome sul post to "world"+valore
	public static string LevelToString(int pilevel)
	{
		// Indices 0 to 58 map to world-stage labels, e.g. 11 gives "2-3"; any other value keeps
		// "xxxx".
		String toReturn = String.Empty;
		toReturn = "xxxx";
		switch (pilevel)
		{
		case 0:
			toReturn = "1-1"; //0
			break;
		case 1:
			toReturn = "1-2";
			break;
		case 2:
			toReturn = "1-3";
			break;
		case 3:
			toReturn = "1-4";
			break;
		case 4:
			toReturn = "1-5";
			break;
		case 5:
			toReturn = "1-6";
			break;
		case 6:
			toReturn = "1-7";
			break;
		case 7:
			toReturn = "1-8";
			break;
		case 8:
			toReturn = "1-9";
			break;
		case 9:
			toReturn = "2-1";
			break;
		case 10:
			toReturn = "2-2";
			break;
		case 11:
			toReturn = "2-3"; //11
			break;
		case 12:
			toReturn = "2-4";
			break;
		case 13:
			toReturn = "2-5";
			break;
		case 14:
			toReturn = "2-6"; //14
			break;
		case 15:
			toReturn = "3-1";
			break;
		case 16:
			toReturn = "3-2";
			break;
		case 17:
			toReturn = "3-3";
			break;
		case 18:
			toReturn = "3-4";
			break;
		case 19:
			toReturn = "3-5"; //19
			break;
		case 20:
			toReturn = "3-6";
			break;
		case 21:
			toReturn = "3-7"; //21
			break;
		case 22:
			toReturn = "4-1";
			break;
		case 23:
			toReturn = "4-2";
			break;
		case 24:
			toReturn = "4-3";
			break;
		case 25:
			toReturn = "4-4";
			break;
		case 26:
			toReturn = "4-5";
			break;
		case 27:
			toReturn = "4-6";
			break;
		case 28:
			toReturn = "4-7"; //28
			break;
		case 29:
			toReturn = "4-8";
			break;
		case 30:
			toReturn = "5-1";
			break;
		case 31:
			toReturn = "5-2"; //31
			break;
		case 32:
			toReturn = "5-3";
			break;
		case 33:
			toReturn = "5-4";
			break;
		case 34:
			toReturn = "5-5";
			break;
		case 35:
			toReturn = "5-6";
			break;
		case 36:
			toReturn = "5-7";
			break;
		case 37:
			toReturn = "5-8"; //37
			break;
		case 38:
			toReturn = "6-1";
			break;
		case 39:
			toReturn = "6-2";
			break;
		case 40:
			toReturn = "6-3";
			break;
		case 41:
			toReturn = "6-4";
			break;
		case 42:
			toReturn = "6-5";
			break;
		case 43:
			toReturn = "6-6"; //43
			break;
		case 44:
			toReturn = "7-1";
			break;
		case 45:
			toReturn = "7-2";
			break;
		case 46:
			toReturn = "7-3";
			break;
		case 47:
			toReturn = "7-4";
			break;
		case 48:
			toReturn = "7-5";
			break;
		case 49:
			toReturn = "7-6"; //49
			break;
		case 50:
			toReturn = "8-1"; //50
			break;
		case 51:
			toReturn = "8-2";
			break;
		case 52:
			toReturn = "8-3";
			break;
		case 53:
			toReturn = "8-4";
			break;
		case 54:
			toReturn = "9-1"; //54
				break;
		case 55:
			toReturn = "9-2";
			break;
		case 56:
			toReturn = "9-3";
			break;
		case 57:
			toReturn = "9-4";
			break;
		case 58:
			toReturn = "10-1";
			break;
		}
		return toReturn;
	}

	public void CaricaLivello(int piLevel)
	{
		LevelToLoad=piLevel;
		// The loading screen comes from the in-game GUI manager when an object named GUIGame
		// exists, otherwise from the menu manager.
		if (GameObject.Find("GUIGame")!=null)
			GUIGameManager.CurrentGuiManager.GotoLoading(piLevel);
		else
			GUIManagerMenu.CurrentGuiManager.GotoLoading(piLevel);
		// Example: level 11 loads scene "world2-3"; an index outside 0 to 58 requests "worldxxxx".
		Application.LoadLevel("world"+ LevelToString(piLevel));
	}

	[PunRPC]
	public void SalvaLivello(int pilevel)
	{
		if (NetworkGameController.CurrentGameInfo==null) //multiplayer gamecontroler solo
			CaricaLivello(pilevel);
		else
		{
			// Releases cached objects and unused assets and forces a garbage collection before the
			// score upload and the next scene load.
			NetworkGameController.CurrentGameController.CleanMemory ("bubbleobject");
			NetworkGameController.CurrentGameController.CleanMemory ("freememory");
			Resources.UnloadUnusedAssets();
			GC.Collect();
			// pilevel is only sent as form data; on success, the scene loaded comes from the
			// current game info's level plus one.
			StartCoroutine(postsavescore(OnlineAccountController.currentid_session,NetworkGameController.CurrentGameInfo.score,pilevel));
		}
	}

	public void SendSalvaCaricaLivello(int piLevel)
	{
		// PhotonTargets.Others means the calling client itself does not run SalvaLivello.
		ph.RPC("SalvaLivello",PhotonTargets.Others,piLevel);
	}

	IEnumerator postsavescore(string piid_session, long pipoints, int pilevel)
	{
		string url=OnlineAccountController.getbaseaddress("savescore.php");
		WWWForm form = new WWWForm();
		form.AddField ("id_session",piid_session);
		// The long score is cast to int for the form, so values above int.MaxValue wrap.
		form.AddField ("points",(int)pipoints);
		form.AddField ("level",pilevel);
		WWW result = new WWW(url, form);
		// Suspends the coroutine until the request finishes.
		yield return result;
		if (!string.IsNullOrEmpty(result.error))
		{
			GUIGameManager.CurrentGuiManager.showmessage("Error during connection to server", null);
		}
		else
		{
			var jsonObject = Boomlagoon.JSON.JSONObject.Parse (result.text);
			// A result of 0 means success; any other number is shown together with the server's
			// error text.
			if (jsonObject.GetNumber("result")==0)
			{
				OnlineAccountController.currentpoints=NetworkGameController.CurrentGameInfo.score;
				// The account's level is only ever raised, never lowered.
				if (NetworkGameController.CurrentGameInfo.level+1>OnlineAccountController.currentlevel)
					OnlineAccountController.currentlevel=NetworkGameController.CurrentGameInfo.level+1;
				CaricaLivello(NetworkGameController.CurrentGameInfo.level+1);
			}
			else
			{			
				GUIGameManager.CurrentGuiManager.showmessage("Error Id: "+jsonObject.GetNumber("result")+"\r\n"+jsonObject.GetString("error"), null);
			}
		}
	}
}
