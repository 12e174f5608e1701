/*
 * Plays enemy sound effects on request. Each method plays either a random clip from its array or a
 * single source, and only while SoundEnabled is true and Sleep is false. EnemyController.StopSound
 * sets Sleep to silence the enemy.
 */
using UnityEngine;

public class EnemySoundController : MonoBehaviour 
{
	public bool SoundEnabled = true;

	public AudioSource[] CheleGranchio;
	public AudioSource[] BongoSound;
	public AudioSource[] CarnivoraSound;
	public AudioSource FrustaHi;
	public AudioSource FornoSound;
	public AudioSource[] JumpSound;
	public AudioSource[] SoftStepSound;
	public AudioSource[] HardStepSound;
	public AudioSource[] CowboyStepSound;
	
	/// <summary>
	/// FrustaCaptured checks only this flag, not SoundEnabled, so a playing whip sound still stops
	/// when sound is disabled.
	/// </summary>
	public bool Sleep = false;
	
	// Use this for initialization
	void Start () 
	{
		
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void ClapGranchio()
	{
		if (SoundEnabled && !Sleep) CheleGranchio[Random.Range(0,CheleGranchio.Length)].Play();
	}
	
	public void BongoTap()
	{
		if (SoundEnabled && !Sleep) BongoSound[Random.Range(0,BongoSound.Length)].Play();
	}
	
	public void JumpCarnivora()
	{
		if (SoundEnabled && !Sleep) CarnivoraSound[Random.Range(0,CarnivoraSound.Length)].Play();
	}
	
	public void FrustaRun()
	{
		// Starts the whip sound only if it is not already playing, so repeated calls don't restart
		// it.
		if (SoundEnabled && !FrustaHi.isPlaying && !Sleep) FrustaHi.Play();
	}
	
	public void FrustaCaptured()
	{
		if (FrustaHi.isPlaying && !Sleep) FrustaHi.Stop();
	}
	
	public void FornoDoor()
	{
		if (SoundEnabled && !Sleep) FornoSound.Play();
	}
	
	public void Jump()
	{
		if (SoundEnabled && !Sleep) JumpSound[Random.Range(0,JumpSound.Length)].Play();	
	}
	
	public void SoftStep()
	{
		if (SoundEnabled && !Sleep) SoftStepSound[Random.Range(0,SoftStepSound.Length)].Play();
	}
	
	public void HardStep()
	{
		if (SoundEnabled && !Sleep) HardStepSound[Random.Range(0,HardStepSound.Length)].Play();
	}
	
	public void CowboyStep()
	{
		if (SoundEnabled && !Sleep) CowboyStepSound[Random.Range(0,CowboyStepSound.Length)].Play();
	}
	
}
