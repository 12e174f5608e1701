/*
 * Acts as a timed trap. An enabled player entering it sets off sound and particles and has its
 * walk stopped. After TimeLag1 the buzzer's colliders and renderers vanish and the player is told
 * there is no floor. After TimeLag2 more, the effects stop, a living player regains control and
 * the buzzer reappears.
 */
using UnityEngine;
using System.Collections;

public class BuzzerController : MonoBehaviour {

	public MeshRenderer[] MRenders;
	public MeshCollider MCollider;
	public BoxCollider BCollider;
	AudioSource SoundFX;
	public ParticleSystem[] Emitters;
	float TimeLag1 = 1f;
	float TimeLag2 = 1.5f;
	// Use this for initialization
	void Start () {
		SoundFX = this.GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag("Player"))
		{
			CamaleontePlayerController c = other.GetComponent<CamaleontePlayerController>();
			if (c.enabled)
				{
					if (SoundFX != null)
						SoundFX.Play ();
					int i = 0;
					for (i=0;i<Emitters.Length;i++)
						Emitters[i].Play();
					c.StopWalk();
					StartCoroutine(LockPlayer(c));
				}
		}
	}

	IEnumerator LockPlayer (CamaleontePlayerController piController)
	{
		yield return new WaitForSeconds(TimeLag1);
		// Either collider may be unassigned, hence the null checks here and on restore.
		if (MCollider != null)
			MCollider.enabled = false;
		if (BCollider != null)
			BCollider.enabled = false;
		int i=0;
		for (i=0;i<MRenders.Length;i++)
			MRenders[i].enabled = false;
		piController.NoFloorUnderCiap ();
		yield return new WaitForSeconds(TimeLag2);
		for (i=0;i<Emitters.Length;i++)
			Emitters[i].Stop();
		// With the default lags control returns 2.5 s after entry, but never to a dead player.
		if (!piController.IsDead) piController.ControlEnable = true;
		if (MCollider != null)
			MCollider.enabled = true;
		if (BCollider != null)
			BCollider.enabled = true;
		for (i=0;i<MRenders.Length;i++)
			MRenders[i].enabled = true;
	}
}
