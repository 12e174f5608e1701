using UnityEngine;

// Sta sui collider delle piattaforme mobili (tag "platform"): PlatformId e' la loro chiave in
// NetworkGameController.Platforms, che il player sale e manda agli altri giocatori.
public class PlatformInfo : MonoBehaviour
{
	public string PlatformId = string.Empty;
}
