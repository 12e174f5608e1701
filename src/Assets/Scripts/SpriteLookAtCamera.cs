using UnityEngine;

public class SpriteLookAtCamera : MonoBehaviour {
	private Transform target;
	
	private Vector3 dir;
	private Quaternion lookRot;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(target==null)
		{
			target = GameObject.FindGameObjectWithTag("MainCamera").transform;
		}
		dir = target.position - transform.position;
		
		if (dir != Vector3.zero) {
			lookRot = Quaternion.LookRotation(dir);
			transform.rotation = lookRot;
		}
	}
}
