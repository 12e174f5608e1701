/*
 * Checks that GUIResizer.Resize applies the blueprint entry named like the widget at half scale
 * when Screen.height is 540, and that a widget with no entry logs one error.
 */
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

public class LayoutTests
{
	[Fact]
	public void ResizerPlacesAWidgetFromItsBlueprintAtTheScreensScale()
	{
		using Game g = new Game();
		GUIResizer resizer = GameObject.Find("GUIIntro").GetComponent<GUIResizer>();
		UIWidget w = GameObject.Find("GUIIntro/pulsante").GetComponent<UIWidget>();
		JSONArray bp = JSONArray.Parse("[{\"Name\":\"altro\",\"Left\":0,\"Top\":0,\"Width\":1,\"Height\":1},"
			+ "{\"Name\":\"pulsante\",\"Left\":100,\"Top\":50,\"Width\":200,\"Height\":100}]");
		Screen.height = 540;
		// The finally puts the height back to 1080 for the tests that follow.
		try { resizer.Resize(w, bp); }
		finally { Screen.height = 1080; }
		Assert.Equal(new Vector3(-380, 220, 0), w.transform.localPosition);
		Assert.Equal(new[] { 200, 100 }, new[] { w.width, w.height });
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), w.transform.localScale);
		Assert.Equal(new Vector3(200, 100, 0), w.GetComponent<BoxCollider>().size);
		Assert.Equal(0, Engine.Errors);
		resizer.Resize(GameObject.Find("GUIIntro/assente").GetComponent<UIWidget>(), bp);
		Assert.Equal(1, Engine.Errors);
	}
}
