/*
 * While the object is visible, plays the stomp sound if a ray from the local RayOrigin along
 * RayDirection hits a collider within RayLength and the sound isn't already playing.
 */
using UnityEngine;

public class StompSoundController : MonoBehaviour {

	public Vector3 RayOrigin = Vector3.zero;
	public Vector3 RayDirection = Vector3.back;
	public float RayLength = 2;
	
	public AudioSource StompSound;

	public bool SoundEnabled = true;
	
	Ray StompRay;
	RaycastHit StompHit;
	
	// Use this for initialization
	void Start () {
		// Sound starts off, and OnBecameVisible turns it on.
		SoundEnabled = false;
		StompRay = new Ray(RayOrigin, RayDirection);
	}
	
	// Update is called once per frame
	void Update () {
		if(SoundEnabled && IsStomp() && !StompSound.isPlaying)
		{
			StompSound.Play();
		}
	}

	bool IsStomp()
	{
		Vector3 p1 = transform.TransformPoint(transform.localPosition);
		Vector3 p2 = transform.TransformPoint(transform.localPosition+ (RayDirection*RayLength) );

		StompRay.origin = transform.TransformPoint(RayOrigin);
		// The local RayDirection step is mapped into world space, so the ray follows the object's
		// rotation.
		StompRay.direction = p2-p1;
		bool ris =  Physics.Raycast(StompRay,out StompHit, RayLength );
		return ris;
	}

	void OnBecameInvisible() {
		SoundEnabled = false;
	}
	
	void OnBecameVisible() {
		SoundEnabled = true;
	}
}
