// Stand-in for NGUI's UIWidget: a GUI element with a size in pixels (GUIResizer lays it out).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	private int mWidth = 100;
	private int mHeight = 100;

	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
}
