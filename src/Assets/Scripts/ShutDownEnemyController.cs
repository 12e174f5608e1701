/*
 * Pauses an enemy's particles, sound, animation and camera-facing while its renderer is off
 * screen, and resumes them when it is seen again. On the master client, sleep and wake requests
 * pass through a visibility counter, so the shared EnemyController wakes on the first viewer and
 * sleeps once the count falls back to zero. Other clients send the request with EnemyId through
 * the enemy store instead.
 */
using UnityEngine;

public class ShutDownEnemyController : MonoBehaviour {

	public string EnemyId;

	private EnemyController controller;
	private Animator anim;
	private SpriteLookAtCamera lookatcamera;
	private EnemySoundController soundcontroller;

	public ParticleSystem[] ShutDownObjects;

	/// <summary>
	/// Counts outstanding wake requests; for example, two WakeUp calls and then one Sleep leave 1,
	/// so the controller stays awake.
	/// </summary>
	int VisibleCounter;

	private void ImpostaComponenti()
	{
		controller = transform.GetComponentInParent<EnemyController>();
		soundcontroller = transform.GetComponentInParent<EnemySoundController>();
		anim = transform.GetComponentInParent<Animator>();
		// The search starts from the Animator's object, so the Animator must be found first.
		lookatcamera = anim.transform.GetComponentInChildren<SpriteLookAtCamera>();
	}

	// Use this for initialization
	void Start () {
		ImpostaComponenti ();
		if(soundcontroller!=null)
		{
			soundcontroller.SoundEnabled = false;
		}
		// Starting asleep with the counter at zero means the first WakeUp calls controller.WakeUp.
		controller.Sleep();
		VisibleCounter = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Sleep()
	{
		// The guard keeps the counter from going negative, and an extra Sleep at zero still calls
		// controller.Sleep.
		if(VisibleCounter>0)
		{
			VisibleCounter--;
		}
		if( VisibleCounter==0 ){
			controller.Sleep();
		}
	}

	public void WakeUp()
	{
		if(VisibleCounter==0)
		{
			controller.WakeUp();
		}
		VisibleCounter++;
	}

	void OnBecameInvisible() 
	{
		if(!NetworkGameController.CurrentGameController.IsQuitting)
		{
			for(int i=0; i<ShutDownObjects.Length; i++)
			{
				ShutDownObjects[i].Stop();
			}
			if(soundcontroller!=null)
			{
				soundcontroller.SoundEnabled = false;
			}
			anim.enabled = false;
			lookatcamera.enabled = false;
			if(PhotonNetwork.isMasterClient)
			{
				Sleep();
			}else
			{
				NetworkGameController.CurrentGameController.CurrentEnemyStore.SendSleep(EnemyId);
			}
		}
	}
	
	void OnBecameVisible() 
	{
		if(!NetworkGameController.CurrentGameController.IsQuitting)
		{
			for(int i=0; i<ShutDownObjects.Length; i++)
			{
				ShutDownObjects[i].Play();
			}
			if(soundcontroller!=null)
			{
				soundcontroller.SoundEnabled = true;
			}
			anim.enabled = true;
			lookatcamera.enabled = true;
			if(PhotonNetwork.isMasterClient)
			{
				WakeUp();
			}else
			{
				NetworkGameController.CurrentGameController.CurrentEnemyStore.SendWakeUp(EnemyId);
			}
		}
	}
}
