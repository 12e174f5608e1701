// Stand-in for HUD Text's HUDText: floating texts added for a time (nothing is drawn).
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public void Add(object text, Color c, float stayDuration) { }
}
