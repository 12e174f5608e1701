/*
 * Handles pickup of a networked coin. A Player-tagged collider entering the trigger hides the
 * coin's meshes and plays a sound, and an enabled controller on that player also sends HideCoin
 * and CoinUp by RPC to all clients. CoinUp updates the shared game info and refreshes the HUD, and
 * the master client destroys the coin after a delay. CanCollect blocks repeat pickups.
 */
using UnityEngine;
using System.Collections;

public class CollectCoin : MonoBehaviour
{
    /// <summary>
    /// Coins needed for one extra life, e.g. coin goes 5 to 6, matches, life rises and coin resets
    /// to 0.
    /// </summary>
    public const int MAXCOIN = 6;
    private PhotonView ph;
    private bool CanCollect = true;
    private MeshRenderer[] renders;
    public AudioSource MonetaSound;
    public AudioSource LifeUpSound;
    
    void ImpostaComponenti()
    {
        ph=GetComponent<PhotonView>();
        renders = GetComponentsInChildren<MeshRenderer>();
    }
    
    void Start()
    {
        ImpostaComponenti();
        CanCollect = true;
    }
    
    // Update is called once per frame
    void Update()
    {
    }
    
    [PunRPC]
    public void HideCoin()
    {
        
        // Components are fetched here if Start has not yet run.
        if(renders==null)
            ImpostaComponenti();
        
        for(int i=0;i<renders.Length;i++)
            renders[i].enabled = false;
    }
    
    void OnTriggerEnter(Collider other)
    {
        if(CanCollect && other.tag.Equals("Player"))
        {

            HideCoin();
            MonetaSound.Play();
            CamaleontePlayerController cm=other.GetComponent<CamaleontePlayerController>();
            
            // Only with an enabled controller are RPCs sent and the count raised; otherwise the
            // hiding stays local.
            if(cm.enabled)
            {
                ph.RPC("HideCoin",PhotonTargets.All);
                NetworkGameController.CurrentGameInfo.CoinCollected++;
                ph.RPC("CoinUp", PhotonTargets.All);
            } 
            // Cleared after any player contact, so later triggers are ignored.
            CanCollect = false;
        }
    }
    
    [PunRPC]
    public void CoinUp()
    {
        CanCollect = false;
        if(PhotonNetwork.offlineMode)
        {

            if(ph==null)
                ImpostaComponenti();

            // The first instantiation-data element is taken as the coin's string id.
            object[] oj= ph.instantiationData;
            string id=(string)oj[0];
            NetworkGameController.CurrentGameInfo.moneteraccolte.Add(id);
        }
        MonetaSound.Play();
        NetworkGameController.CurrentGameInfo.coin++;
        if(NetworkGameController.CurrentGameInfo.coin==MAXCOIN)
        {
            LifeUpSound.Play();
            NetworkGameController.CurrentGameInfo.life++;
            NetworkGameController.CurrentGameInfo.coin=0;
            NetworkGameController.CurrentGameController.DisplayFloatingMessage("Life Up");
        }
        
        NetworkGameController.CurrentGameController.DisplayHUDInformation();
        
        // Only the master client destroys the coin, after two seconds.
        if(PhotonNetwork.isMasterClient)
        {
            StartCoroutine(DelayDestroy(2.0f));
        }
    }

    IEnumerator DelayDestroy(float t)
    {
        yield return new WaitForSeconds(t);
        PhotonNetwork.Destroy(this.gameObject);
    }
}
