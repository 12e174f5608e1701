using UnityEngine;

// Gira il proprio transform attorno all'asse verticale, un poco a ogni frame, finche' e' abilitato.
public class AutoRotate : MonoBehaviour {
	// gradi al secondo
	public float Speed = 90f;

	// Update is called once per frame
	void Update () {
		transform.Rotate (new Vector3 (0f, Speed * Time.deltaTime, 0f), Space.World);
	}
}
