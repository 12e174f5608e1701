using System.IO;
using UnityEngine;

// Sta sugli oggetti "tipzone": il player che li tocca vede il suggerimento TipToShow, una volta sola.
// Un suggerimento visto resta visto anche nelle partite seguenti: un file "tip_" + nome sotto Application.persistentDataPath.
public class TipperController : MonoBehaviour {
	public string TipToShow = string.Empty;

	public static void SetShowTip(string piTip) {
		File.WriteAllText(Application.persistentDataPath + "/tip_" + piTip, piTip);
	}

	public static bool AlreadyShowTip(string piTip) {
		return File.Exists(Application.persistentDataPath + "/tip_" + piTip);
	}

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player") && !AlreadyShowTip(TipToShow)) {
			GUIGameManager.CurrentGuiManager.GotoTip(TipToShow, false);
		}
	}
}
