/*
 * Colour pickup: when a player whose CamaleontePlayerController is enabled touches it, the
 * player's bubble colour is switched, the shared game info gets the new colour, a refill of
 * BubbleRecharge bubbles and a points multiplier of 2, and an RPC plays a colour-change effect on
 * all clients. Update stops that effect EmitTime seconds after it last started.
 */
using UnityEngine;

public class CollectBubbleColor : MonoBehaviour
{
    public const int DEFAULT_BUBBLE_CHARGE = 50;
    private ParticleSystem fxchangecolor;
    public int BubbleColor = 1;
    public float EmitTime = 2.5f;
    private float LastEmitTime = -10f;
    public int BubbleRecharge = DEFAULT_BUBBLE_CHARGE;
    private PhotonView ph;
    public AudioSource[] CollectSound;
    private void ImpostaComponenti()
    {
        // Needs a child named "fxcambiobolle" holding the particle system.
        fxchangecolor = base.gameObject.transform.FindChild("fxcambiobolle").gameObject.GetComponent<ParticleSystem>();
        ph = base.GetComponent<PhotonView>();
    }

    // Use this for initialization
    private void Start()
    {
        ImpostaComponenti();
    }

    // Update is called once per frame
    private void Update()
    {
        if (fxchangecolor == null)
        {
            ImpostaComponenti();
        }

        // Stops the effect once EmitTime has passed since the last FXCambioBolle call.
        if (fxchangecolor.isPlaying && (Time.time - this.LastEmitTime) > EmitTime)
        {
            fxchangecolor.Stop();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            CollectSound[Random.Range(0,CollectSound.Length)].Play();
            CamaleontePlayerController c = other.GetComponent<CamaleontePlayerController>();
            // The sound plays on every contact, but colour and counters change only when the
            // touching controller is enabled.
            if (c.enabled)
            {
                c.SendChangeBubbleColor(this.BubbleColor);
                NetworkGameController.CurrentGameInfo.bubblecolor = this.BubbleColor;
                NetworkGameController.CurrentGameInfo.bubblecounter = this.BubbleRecharge;
                NetworkGameController.CurrentGameInfo.bubblepointmultiplier = 2;

                // PhotonTargets.All includes the sender, so the picking client also plays the
                // effect through FXCambioBolle.
                PhotonNetwork.RPC(ph, "FXCambioBolle", PhotonTargets.All, false);
            }
        }
    }

    [PunRPC]
    public void FXCambioBolle()
    {
        if (ph == null || fxchangecolor == null)
        {
            ImpostaComponenti();
        }
        LastEmitTime = Time.time;
        fxchangecolor.Play();
    }

}
