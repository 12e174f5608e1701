using UnityEngine;

public class AutoDestroy : MonoBehaviour {
	float LifeTime;
	public float DestroyTime = 2f;
	// Use this for initialization
	void Start () {
		LifeTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if ((Time.time - LifeTime) > DestroyTime) {
		DestroyImmediate (this.gameObject);
		}
	}
}
