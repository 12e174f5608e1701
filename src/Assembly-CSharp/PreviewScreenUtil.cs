using UnityEngine;

public class PreviewScreenUtil {
	// Il rettangolo, in pixel dello schermo, che occupano i renderer dell'oggetto (e dei figli) visti da Camera.main
	public static Rect getObjectBounds (GameObject piObject)
	{
		Renderer[] renderers = piObject.GetComponentsInChildren<Renderer> ();
		Bounds bounds = renderers [0].bounds;
		for (int i = 1; i < renderers.Length; i++) {
			bounds.Encapsulate (renderers [i].bounds);
		}
		Camera cam = Camera.main;
		Vector3 min = bounds.min;
		Vector3 max = bounds.max;
		float xmin = float.MaxValue;
		float ymin = float.MaxValue;
		float xmax = float.MinValue;
		float ymax = float.MinValue;
		// gli otto vertici del box
		for (int i = 0; i < 8; i++) {
			Vector3 corner = new Vector3 ((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
			Vector3 p = cam.WorldToScreenPoint (corner);
			xmin = Mathf.Min (xmin, p.x);
			ymin = Mathf.Min (ymin, p.y);
			xmax = Mathf.Max (xmax, p.x);
			ymax = Mathf.Max (ymax, p.y);
		}
		return new Rect (xmin, ymin, xmax - xmin, ymax - ymin);
	}
}
