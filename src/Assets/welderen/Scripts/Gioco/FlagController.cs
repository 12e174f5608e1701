/*
 * Marks a level point with two symbol textures: an enemy and bubble colour for enemy flags, or an
 * object icon otherwise. It turns its second material green and becomes FlagController.CurrentFlag
 * while a Player is inside its trigger, and red again when the Player leaves.
 */
using UnityEngine;

public class FlagController : MonoBehaviour {

    public static FlagController CurrentFlag;

    public int FlagType;
    public int EnemyType;
    public int BubbleColor;
    public string EnemyId = string.Empty;
    public string AreaId = string.Empty;

    private MeshRenderer Simbolo1;
    private MeshRenderer Simbolo2;

    public int Area;
    public int MultiPlayer;

    private Vector3 posgui;

    // Debugging
    public void OnGUI() {
        GUI.color = Color.black;
        // Screen y counts from the bottom while GUI y counts from the top, so the label uses
        // Screen.height - y.
        posgui = Camera.main.WorldToScreenPoint(transform.position);
        GUI.Label(new Rect(posgui.x, Screen.height - posgui.y, 200, 30), "Area: " + Area.ToString() + ((MultiPlayer == 0) ? string.Empty : " multi"));
        GUI.Label(new Rect(posgui.x, Screen.height - posgui.y + 20, 200, 30), this.AreaId);
    }

    public void Remove() {
        DestroyImmediate(gameObject);
    }

    public void SetSymbol() {
        // SetSymbol can run before Start, so the child renderers are looked up on demand.
        if (Simbolo1 == null || Simbolo2 == null) {
            ImpostaComponenti();
        }

        // Enemy flags show the enemy and its bubble colour; any other type indexes the object
        // textures by FlagType, with a blank second symbol.
        if (this.FlagType == GUIGameManager.ENEMY_TYPE) {
            // Nemico
            Simbolo1.material.mainTexture = GUIGameManager.CurrentGuiManager.TexNemici[this.EnemyType];
            Simbolo2.material.mainTexture = GUIGameManager.CurrentGuiManager.TexBolle[this.BubbleColor];
        }
        else {
            Simbolo1.material.mainTexture = GUIGameManager.CurrentGuiManager.TexOggetti[this.FlagType];
            Simbolo2.material.mainTexture = GUIGameManager.CurrentGuiManager.TexBlank;
        }
    }

    private void ImpostaComponenti() {
        Simbolo1 = transform.FindChild("simbolo1").GetComponent<MeshRenderer>();
        Simbolo2 = transform.FindChild("simbolo2").GetComponent<MeshRenderer>();
    }

    void Start() {
        ImpostaComponenti();

        GetComponent<Renderer>().materials[1].color = Color.red;
    }

    void Update() {
    }

    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            GetComponent<Renderer>().materials[1].color = Color.green;
            FlagController.CurrentFlag = this;
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.CompareTag("Player")) {
            GetComponent<Renderer>().materials[1].color = Color.red;
            // Clears the shared flag on exit, even if another flag has become current.
            FlagController.CurrentFlag = null;
        }
    }
}
