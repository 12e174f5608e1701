/*
 * Keeps a networked chameleon's pose, animator state and mounted platform in step over Photon. The
 * owning client writes position, rotation, seven animator values and its platform id each
 * serialization tick. Remote copies read them in the same order, apply animator values at once and
 * store the pose as targets. Update then reparents the remote copy when the platform id changes
 * and eases it toward those targets.
 */
using UnityEngine;

public class CamaleonteNetworkController : Photon.MonoBehaviour {

	private Animator anim;
	private CamaleontePlayerController controller;
	private Vector3 RealPosition = Vector3.zero;
	private Quaternion RealRotation = Quaternion.identity;
	private float LastUpdateTime;
	private float RealSpeed;
	private string OldPlatformId=string.Empty;
	private string CurrentPlatformId=string.Empty;
	/// <summary>
	/// Stays false until the first incoming update, so remote copies don't drift toward the zero
	/// and identity defaults before data arrives.
	/// </summary>
	private bool Received=false;

	// Use this for initialization
	void Start () {
		anim=GetComponent<Animator>();
		controller=GetComponent<CamaleontePlayerController>();
	}

	// Update is called once per frame
	void Update () {
		
		if(!photonView.isMine && Received){
			
			if(OldPlatformId != CurrentPlatformId){
				if(CurrentPlatformId == string.Empty){
					this.transform.parent=null;
				}else{
					this.transform.parent=NetworkGameController.CurrentGameController.Platforms[CurrentPlatformId].TObject;
				}
			}
			
			// Local coordinates make the motion relative to the platform parent; at 60 fps the
			// factor is about 0.2, closing a fifth of the gap each frame.
			this.transform.localPosition = Vector3.Lerp(this.transform.localPosition,RealPosition,Time.deltaTime*12f);
			this.transform.localRotation = Quaternion.Lerp(this.transform.localRotation,RealRotation,Time.deltaTime*12f);
			

			OldPlatformId=CurrentPlatformId;
			
		}


	}



	void OnPhotonSerializeView(PhotonStream stream,PhotonMessageInfo info){
		if(stream.isWriting){

			
			// The stream is positional, so this write order must match the read order exactly.
			stream.SendNext(this.transform.localPosition);
			stream.SendNext(this.transform.localRotation);
			if(anim==null) anim = GetComponent<Animator>();
			if(controller==null) controller = GetComponent<CamaleontePlayerController>();
			stream.SendNext(anim.GetFloat("speed"));
			stream.SendNext(anim.GetBool("longidle"));
			stream.SendNext(anim.GetBool("jump"));
			stream.SendNext(anim.GetBool("flying"));
			stream.SendNext(anim.GetBool("damage"));
			stream.SendNext(anim.GetBool("death"));
			stream.SendNext(anim.GetBool("win"));
			stream.SendNext(controller.LastMountedPlatformId);




			
		}else{
			Received=true;
			RealPosition = (Vector3)stream.ReceiveNext();
			RealRotation = (Quaternion)stream.ReceiveNext();
			LastUpdateTime = Time.time;
			if(anim==null) anim = GetComponent<Animator>();
			if(controller==null) controller = GetComponent<CamaleontePlayerController>();
			anim.SetFloat("speed",(float)stream.ReceiveNext());
			anim.SetBool("longidle",(bool)stream.ReceiveNext());
			anim.SetBool("jump",(bool)stream.ReceiveNext());
			anim.SetBool("flying",(bool)stream.ReceiveNext());
			anim.SetBool("damage",(bool)stream.ReceiveNext());
			anim.SetBool("death",(bool)stream.ReceiveNext());
			anim.SetBool("win",(bool)stream.ReceiveNext());
			CurrentPlatformId=(string)stream.ReceiveNext();
		}
	}
}
