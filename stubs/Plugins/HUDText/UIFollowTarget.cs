// Stand-in for HUD Text's UIFollowTarget: keeps a GUI object over a 3D target (here only the settings).
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Camera gameCamera;
	public Camera uiCamera;
	public Transform target;
}
