/*
 * Plays one of its audio sources on request, choosing at random when there are several, and stays
 * silent while its renderer is off screen.
 */
using UnityEngine;

public class SoundStationController : MonoBehaviour {
	
	public AudioSource[] StationSound;
	
	public bool SoundEnabled = true;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void PlayAudioSource()
	{
		if(SoundEnabled)
		{
			if(StationSound.Length==1)
			{
				StationSound[0].Play();
			}else{
				// Random.Range with int arguments excludes the maximum, so the index stays inside
				// the array.
				StationSound[Random.Range(0,StationSound.Length)].Play();
			}
		}
	}
	
	void OnBecameInvisible() {
		SoundEnabled = false;
	}
	
	void OnBecameVisible() {
		SoundEnabled = true;
	}
}
