/*
 * Plays StompSound when a raycast down from the rock's position hits a collider within RayLength,
 * at most once per RockTime seconds; visibility callbacks toggle SoundEnabled, which Start clears
 * so nothing plays before the renderer becomes visible.
 */
using UnityEngine;

public class FallingRockSoundController : MonoBehaviour 
{
	public bool SoundEnabled = true;
	public AudioSource StompSound;
	
	public Vector3 RayOrigin = Vector3.zero;
	public Vector3 RayDirection = Vector3.down;
	
	private Ray StompRay;
	private RaycastHit StompHit;
	
	public float RayLength = 5.0f;
	
	/// <summary>
	/// With the default RockTime, a first hit at time 0 passes the throttle check: 0 - (-10) = 10
	/// &gt; 0.5.
	/// </summary>
	private float lasttimerock = -10.0f;
	public float RockTime = 0.5f;
	
	// Use this for initialization
	void Start () 
	{
		SoundEnabled = false;
		StompRay = new Ray(RayOrigin,RayDirection);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (SoundEnabled)
		{
			if (IsStomp())
			{
				if (Time.time - lasttimerock > RockTime)
				{
					lasttimerock = Time.time;
					StompSound.Play();
				}
			}
		}
	}
	
	private bool IsStomp()
	{
		StompRay.origin = transform.position;
		StompRay.direction = RayDirection * RayLength;
		bool result = Physics.Raycast(StompRay,out StompHit,RayLength);
		return result;
	}
	
	void OnBecameInvisible()
	{
		SoundEnabled = false;
	}
	
	void OnBecameVisible()
	{
		SoundEnabled = true;
	}
	
}
