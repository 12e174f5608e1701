// Stand-in for NGUI's UIPanel: the container of a form's widgets, with its rectangle.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	private Rect mRect = new Rect(0f, 0f, 100f, 100f);

	// What the last SetRect set: offset and size in pixels.
	public Rect rect { get { return mRect; } }

	public void SetRect(float x, float y, float width, float height)
	{
		mRect = new Rect(x, y, width, height);
	}
}
