using UnityEngine;

public class GUICameraController : MonoBehaviour {
	public int Mode = 0 ;
	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void HideFinished(){
		if (Mode == 0) {
		}
	}
}
