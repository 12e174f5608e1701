/*
 * Scales the object so its measured bounds width equals XMaxSize percent of the screen width, on
 * Awake and every physics step unless calulateStartOnly is set.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour {
	public bool scaleDownOnly = false;
	public bool calulateStartOnly = false;
	public float XMaxSize = 10;
	// Use this for initialization
	void Awake () {
		Calculate ();
	}
	
	void FixedUpdate () {
		if (!calulateStartOnly) {
			Calculate ();
		}
	}
	
	public void Calculate()
	{
		Rect bounds = PreviewScreenUtil.getObjectBounds (this.gameObject);
		// For example, a 1920-pixel-wide screen with XMaxSize 10 gives a target width of 192.
		float targetW = Screen.width/100f*XMaxSize;
		if (bounds.width < targetW && scaleDownOnly) {
			return;
		}
		float scale = targetW / bounds.width;
		transform.localScale= transform.localScale * scale;
	}
}
