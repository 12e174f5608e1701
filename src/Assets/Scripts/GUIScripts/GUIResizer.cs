/*
 * Positions and sizes UI panels and widgets from JSON layout blueprints authored for a 1920x1080
 * design screen, and separately stores one integer setting in the app's persistent data folder.
 * GetBlueprint loads a blueprint array from Resources. Each Resize variant then searches that
 * array for the entry whose Name equals the target GameObject's name, and converts that entry's
 * top-left Top/Left coordinates into a centre-origin local position. Every variant scales
 * uniformly by Screen.height / 1080, so the layout follows screen height, while horizontal
 * placement depends on which anchoring variant is used.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.IO;

public class GUIResizer : MonoBehaviour 
{
    //piccolo taste per resizing di pulsante Jump e Sparo
    static public int ScreenSizeAndroid=52;
    /// <summary>
    /// Treats the setting as never saved when the file is absent; the file's contents are not
    /// checked here.
    /// </summary>
    static public bool FirstTimeScreenSizeAndroid()
    {
        return !File.Exists(Application.persistentDataPath + "/screensizeandroid");
    }
    
    /// <summary>
    /// Restores the default when no file exists, otherwise parses the whole file as an int; text
    /// that is not a plain integer makes int.Parse throw and leaves the field unchanged.
    /// </summary>
    static public void CaricaScreenSizeAndroid()
    {
        if (FirstTimeScreenSizeAndroid())
        {
        	ScreenSizeAndroid = 52;
        }
        else
        {
        	string filedata = File.ReadAllText(Application.persistentDataPath + "/screensizeandroid");
        	ScreenSizeAndroid = int.Parse(filedata);
        }
    }
    
    static public void SalvaScreenSizeAndroid()
    {
        // Stores the value as decimal text, the form CaricaScreenSizeAndroid parses back,
        // overwriting any earlier file.
        File.WriteAllText(Application.persistentDataPath + "/screensizeandroid", ScreenSizeAndroid.ToString());
    }
    
    /// <summary>
    /// Design resolution the blueprint coordinates are written in; only the height drives scaling,
    /// while the width is used to centre coordinates horizontally.
    /// </summary>
    public const float DefaultWidth = 1920;
    public const float DefaultHeight = 1080;

	void Start () 
    {
	}
	
	void Update () 
    {
	}

    /// <summary>
    /// Reads the TextAsset at Resources/GUIBlueprints/&lt;name&gt; and parses it as a JSON array of
    /// layout entries; if no TextAsset exists there, the cast yields null and reading its text
    /// throws.
    /// </summary>
    public JSONArray GetBlueprint(string piBlueprint)
    {
        TextAsset blueprintTextAsset = Resources.Load("GUIBlueprints/" + piBlueprint) as TextAsset;
        JSONArray blueprint = JSONArray.Parse(blueprintTextAsset.text);

        return blueprint;
    }

    /// <summary>
    /// Lays out a panel from the first blueprint entry with a matching Name; later entries with the
    /// same name are never read, and with no match the panel is left as it was and an error is
    /// logged.
    /// </summary>
    public void Resize(UIPanel piPanel, JSONArray piBlueprint)
    {
        // Screen.height is an int but DefaultHeight is a float, so this is a float ratio, e.g. 720
        // / 1080 = 0.667.
        float scale = Screen.height / DefaultHeight;
        
        int i = 0;
        int index = -1;
        while (i < piBlueprint.Length && index == -1)
        {
            // Each array element is turned back into text and reparsed so its fields can be read
            // by key.
            JSONObject bp = JSONObject.Parse(piBlueprint[i].ToString());
            if (bp.GetString("Name") == piPanel.gameObject.name)
            {
                float width = (float)bp.GetNumber("Width");
                float height = (float)bp.GetNumber("Height");

                // Converts top-left design coordinates to the centre of a centre-origin space.
                // Example: Left 0, Top 0, Width 200, Height 100 gives top = 540 - 0 - 50 = 490 and
                // left = 0 - 960 + 100 = -860, so the panel's top-left corner sits at (-960, 540).
                float top = 540 - (float)bp.GetNumber("Top") - height * 0.5f;
                float left = (float)bp.GetNumber("Left") - DefaultWidth * 0.5f + width * 0.5f;

                // Position is scaled into screen units here, while size stays in design units and
                // is scaled by localScale below; at scale 0.667 the example centre becomes
                // (-573.3, 326.7).
                piPanel.transform.localPosition = new Vector3(left * scale, top * scale);
                piPanel.SetRect(0, 0, width, height);

                BoxCollider collider = piPanel.gameObject.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    // The collider gets the unscaled design size because the localScale applied
                    // afterwards scales it together with the panel.
                    collider.size = new Vector3(width, height, 0);
                }

                piPanel.transform.localScale = new Vector3(scale, scale, scale);

                // Recording the match ends the while loop after this entry.
                index = i;
            }
            
            ++i;
        }

        if (index == -1)
            Debug.LogError("Panel " + piPanel.gameObject.name + " non trovato nel blueprint");
    }
   
    
    /// <summary>
    /// Stretches a background widget to the full screen in pixels with unit scale, without reading
    /// any blueprint.
    /// </summary>
    public void ResizeSfondo(UIWidget piWidget)
    {
        piWidget.transform.localPosition = new Vector3( 0, 0);
        piWidget.width  = Screen.width;
        piWidget.height = Screen.height;
        piWidget.transform.localScale = new Vector3(1, 1, 1);
    }
    
    /// <summary>
    /// Same lookup and centre-origin conversion as the panel overload, but sets the widget's width
    /// and height, truncating fractional blueprint sizes to int.
    /// </summary>
    public void Resize(UIWidget piWidget, JSONArray piBlueprint)
    {
        float scale = Screen.height / DefaultHeight;
        
        int i = 0;
        int index = -1;
        while (i < piBlueprint.Length && index == -1)
        {
            JSONObject bp = JSONObject.Parse(piBlueprint[i].ToString());
            if (bp.GetString("Name") == piWidget.gameObject.name)
            {
                float width  = (float)bp.GetNumber("Width");
                float height = (float)bp.GetNumber("Height");

                float top  = 540 - (float)bp.GetNumber("Top") - height * 0.5f;
                float left = (float)bp.GetNumber("Left") - DefaultWidth * 0.5f + width * 0.5f;

                piWidget.transform.localPosition = new Vector3( left * scale, top * scale);
                piWidget.width  = (int)width;
                piWidget.height = (int)height;

                BoxCollider collider = piWidget.gameObject.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    collider.size = new Vector3(width, height, 0);
                }

                // Only a widget with exactly one child gets that child centred and sized to match;
                // with zero or several children, the children are left untouched.
                if (piWidget.transform.childCount == 1)
                {
                    piWidget.transform.GetChild(0).localPosition = Vector3.zero;
                    UIWidget itemWidget = piWidget.transform.GetChild(0).GetComponent<UIWidget>();
                    if (itemWidget != null)
                    {
                        itemWidget.width = (int)width;
                        itemWidget.height = (int)height;
                    }
                }

                piWidget.transform.localScale = new Vector3(scale, scale, scale);

                index = i;
            }

            ++i;
        }

        if (index == -1)
            Debug.LogError("Widget " + piWidget.gameObject.name + " non trovato nel blueprint");
    }


    /// <summary>
    /// Like Resize, but Left is measured from the actual screen's left edge instead of from the
    /// 1920-wide design area.
    /// </summary>
    public void ResizeWithAnchorLeft(UIWidget piWidget, JSONArray piBlueprint)
    {
        float scale = Screen.height / DefaultHeight;

        int i = 0;
        int index = -1;
        while (i < piBlueprint.Length && index == -1)
        {
            JSONObject bp = JSONObject.Parse(piBlueprint[i].ToString());
            if (bp.GetString("Name") == piWidget.gameObject.name)
            {
                float width = (float)bp.GetNumber("Width");
                float height = (float)bp.GetNumber("Height");

                float top = 540 - (float)bp.GetNumber("Top") - height * 0.5f;
                // Screen.width / scale is the screen width in design units. Example: a 2560x1080
                // screen has scale 1, so left = Left - 1280 + Width / 2, which puts Left 0 at the
                // real left edge rather than 320 units inside it.
                float left = (float)bp.GetNumber("Left") - (Screen.width / scale) * 0.5f + width * 0.5f;

                piWidget.transform.localPosition = new Vector3(left * scale, top * scale);
                piWidget.width = (int)width;
                piWidget.height = (int)height;

                BoxCollider collider = piWidget.gameObject.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    collider.size = new Vector3(width, height, 0);
                }

                if (piWidget.transform.childCount == 1)
                {
                    piWidget.transform.GetChild(0).localPosition = Vector3.zero;
                    UIWidget itemWidget = piWidget.transform.GetChild(0).GetComponent<UIWidget>();
                    if (itemWidget != null)
                    {
                        itemWidget.width = (int)width;
                        itemWidget.height = (int)height;
                    }
                }

                piWidget.transform.localScale = new Vector3(scale, scale, scale);

                index = i;
            }

            ++i;
        }

        if (index == -1)
            Debug.LogError("Widget " + piWidget.gameObject.name + " non trovato nel blueprint");
    }
    
    /// <summary>
    /// Places the widget flush against the actual right edge; the entry's Left value is not read,
    /// only Top, Width and Height.
    /// </summary>
    public void ResizeWithAnchorRight(UIWidget piWidget, JSONArray piBlueprint)
    {
        float scale = Screen.height / DefaultHeight;
        float screenWidth = Screen.width / scale;
        
        int i = 0;
        int index = -1;
        while (i < piBlueprint.Length && index == -1)
        {
            JSONObject bp = JSONObject.Parse(piBlueprint[i].ToString());
            if (bp.GetString("Name") == piWidget.gameObject.name)
            {
                float width = (float)bp.GetNumber("Width");
                float height = (float)bp.GetNumber("Height");

                float top = 540 - (float)bp.GetNumber("Top") - height * 0.5f;
                // Example: on 1920x1080, Width 200 gives left = 960 - 100 = 860, so the widget's
                // right side lands at 960, the screen edge.
                float left = screenWidth * 0.5f - width * 0.5f;

                piWidget.transform.localPosition = new Vector3(left * scale, top * scale);
                piWidget.width = (int)width;
                piWidget.height = (int)height;

                BoxCollider collider = piWidget.gameObject.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    collider.size = new Vector3(width, height, 0);
                }

                if (piWidget.transform.childCount == 1)
                {
                    piWidget.transform.GetChild(0).localPosition = Vector3.zero;
                    UIWidget itemWidget = piWidget.transform.GetChild(0).GetComponent<UIWidget>();
                    if (itemWidget != null)
                    {
                        itemWidget.width = (int)width;
                        itemWidget.height = (int)height;
                    }
                }

                piWidget.transform.localScale = new Vector3(scale, scale, scale);

                index = i;
            }
            
            ++i;
        }

        if (index == -1)
            Debug.LogError("Widget " + piWidget.gameObject.name + " non trovato nel blueprint");
    }

    /// <summary>
    /// Same as Resize for widgets, except every child, not just a sole child, is centred and given
    /// the widget's size.
    /// </summary>
    public void ResizeRoom(UIWidget piWidget, JSONArray piBlueprint)
    {
        float scale = Screen.height / DefaultHeight;

        int i = 0;
        int index = -1;
        while (i < piBlueprint.Length && index == -1)
        {
            JSONObject bp = JSONObject.Parse(piBlueprint[i].ToString());
            if (bp.GetString("Name") == piWidget.gameObject.name)
            {
                float width = (float)bp.GetNumber("Width");
                float height = (float)bp.GetNumber("Height");

                float top = 540 - (float)bp.GetNumber("Top") - height * 0.5f;
                float left = (float)bp.GetNumber("Left") - DefaultWidth * 0.5f + width * 0.5f;

                piWidget.transform.localPosition = new Vector3(left * scale, top * scale);
                piWidget.width = (int)width;
                piWidget.height = (int)height;

                BoxCollider collider = piWidget.gameObject.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    collider.size = new Vector3(width, height, 0);
                }

                for (int childIndex = 0; childIndex < piWidget.transform.childCount; ++childIndex)
                {
                    piWidget.transform.GetChild(childIndex).localPosition = Vector3.zero;
                    UIWidget itemWidget = piWidget.transform.GetChild(childIndex).GetComponent<UIWidget>();
                    if (itemWidget != null)
                    {
                        itemWidget.width = (int)width;
                        itemWidget.height = (int)height;
                    }
                }
                
                piWidget.transform.localScale = new Vector3(scale, scale, scale);

                index = i;
            }
            
            ++i;
        }

        if (index == -1)
            Debug.LogError("Widget " + piWidget.gameObject.name + " non trovato nel blueprint");
    }
}
