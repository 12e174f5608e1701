/*
 * Lets a player ride this object: a Player-tagged collider with an enabled
 * CamaleontePlayerController is parented to it on trigger entry and detached to the scene root on
 * exit.
 */
using UnityEngine;

public class MobilePlatformController : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			CamaleontePlayerController player = other.GetComponent<CamaleontePlayerController>();
			if(player.enabled){
				// As a child, the player's transform follows this object's movement each frame.
				other.transform.parent = transform;
			}
			
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Player")){
			CamaleontePlayerController player = other.GetComponent<CamaleontePlayerController>();
			if(player.enabled){
				other.transform.parent = null;
			}
		
		}
	}

}
