/*
 * Emits particle bursts for the moving object: one when it lands on something not tagged
 * deadplane, enemy or enemyarea, and one when its yaw swings past 150 degrees between frames. Each
 * Update probes the ground with short downward raycasts, compares the result and the Y rotation
 * with last frame's values, then stores both for the next frame.
 */
using UnityEngine;

public class CamaleonteFXController : MonoBehaviour {
	
	private ParticleSystem groundemitter,sgommataemitter;
	private RaycastHit Hit;

	/// <summary>
	/// Every origin sits 0.6 above the object, so with RayGroundHeight the rays reach about 0.1
	/// below its position.
	/// </summary>
	private Vector3[] DeltaLandingRay={	new Vector3(0f,0.6f,0f),
										new Vector3(0f,0.6f,-0.6f),
										new Vector3(0f,0.6f,0.6f),
										new Vector3(0.6f,0.6f,0f),
										new Vector3(-0.6f,0.6f,0f),
										new Vector3(-0.6f,0.6f,-0.6f),
										new Vector3(-0.6f,0.6f,0.6f),
										new Vector3(0.6f,0.6f,-0.6f),
										new Vector3(0.6f,0.6f,0.6f)
											};

	private float RayGroundHeight=0.70000005f;
	private Ray LandingRay;
	private bool OldIsOnTheGround=true;
	private bool CurrentIsOnTheGround=true;

	private float CurrentRotation,OldRotation;

	private void ImpostaComponenti(){
		groundemitter=this.gameObject.transform.FindChild("sbuffocaduta").gameObject.GetComponent<ParticleSystem>();
		sgommataemitter=this.gameObject.transform.FindChild("sgommata").gameObject.GetComponent<ParticleSystem>();
		LandingRay = new Ray(this.transform.position,-Vector3.up);
	}

	private bool IsOnTheGround(){
		int k=0;
		bool ret=false;
		// Stops at the first ray that hits, leaving Hit describing that ray's collider.
		while(k<DeltaLandingRay.Length && !ret){
			
			LandingRay.origin = this.transform.position+DeltaLandingRay[k];
			
			Debug.DrawRay(LandingRay.origin,-Vector3.up*10f);
			
			ret = Physics.Raycast(LandingRay,out Hit,RayGroundHeight);
			
			k++;
			
			
		}
		
		return ret;
		
	}

	// Use this for initialization
	void Start () {
		ImpostaComponenti();
	}
	
	// Update is called once per frame
	void Update () {
		if(groundemitter==null || sgommataemitter == null){
			ImpostaComponenti();
		}
		
		
		CurrentIsOnTheGround=IsOnTheGround();
		
		// Fires only on the airborne-to-grounded transition, not on every grounded frame.
		if(CurrentIsOnTheGround && !OldIsOnTheGround){
			bool start=true;
			
			if(Hit.collider!=null){
				if(Hit.collider.CompareTag("deadplane") || Hit.collider.CompareTag("enemy") ||Hit.collider.CompareTag("enemyarea")){
					start=false;
				}
			}
			
			if(start){
				groundemitter.Emit(100);
			}
			
		}
		
		
		OldIsOnTheGround=CurrentIsOnTheGround;
		
		CurrentRotation=this.transform.rotation.eulerAngles.y;
		
		// DeltaAngle wraps across 360, e.g. old 10 and current 200 give -170, whose size 170
		// triggers the burst.
		if(Mathf.Abs(Mathf.DeltaAngle(OldRotation,CurrentRotation)) >150f){
			sgommataemitter.Emit(100);
		}
		
		OldRotation=CurrentRotation;
		
		
	}
}
