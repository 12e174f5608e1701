// Stand-in for NGUI's UIPanel: the container of a form's widgets (its rectangle is not kept: nothing is drawn).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public void SetRect(float x, float y, float width, float height) { }
}
