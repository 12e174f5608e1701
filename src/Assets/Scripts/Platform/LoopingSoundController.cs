using UnityEngine;

public class LoopingSoundController : MonoBehaviour 
{
	public AudioSource LoopSound;
	public bool SoundEnabled = true;

	// Use this for initialization
	void Start () 
	{
		SoundEnabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (SoundEnabled)
		{
			if (!LoopSound.isPlaying) LoopSound.Play();
		}
		else
		{
			if (LoopSound.isPlaying) LoopSound.Stop();
		}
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
