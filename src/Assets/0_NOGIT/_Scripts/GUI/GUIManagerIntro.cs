/*
 * Turns the intro screen's background into a button that loads the "main" scene, after sizing it
 * from the "frmIntro" blueprint of the GUIIntro resizer.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class GUIManagerIntro : MonoBehaviour {
	private UIWidget wsfondo;
	private UIButton btsfondo;

	private GUIResizer CurrentResizer;

	public GUIManagerIntro()
	{
	}

	// Use this for initialization
	void Start () {
		CurrentResizer=GameObject.Find("GUIIntro").GetComponent<GUIResizer>();
		
		wsfondo = GameObject.Find("GUIIntro/sfondo").GetComponent<UIWidget>();
		btsfondo = GameObject.Find("GUIIntro/sfondo").GetComponent<UIButton>();
		btsfondo.defaultColor=Color.white;
		// Hover matches the default colour, so only a press tints the background.
		btsfondo.hover=Color.white;
		btsfondo.pressed=Color.yellow;
		btsfondo.onClick.Add(new EventDelegate(BTSfondoOnClick));

		JSONArray t_guielem=CurrentResizer.GetBlueprint("frmIntro");
		
		CurrentResizer.Resize(wsfondo, t_guielem);
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void BTSfondoOnClick()
	{
		// Loads by scene name, so "main" must be in the build settings.
		Application.LoadLevel("main");		
	}

	
}
