/*
 * Calls Damage(true) on a Player-tagged collider that enters this trigger, but only when its
 * player controller is enabled.
 */
using UnityEngine;

public class FallingController : MonoBehaviour
{

	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			CamaleontePlayerController script = other.GetComponent<CamaleontePlayerController>();
			
			if (script.enabled)
			{
				script.Damage(true);
			}
		}
	}
}
