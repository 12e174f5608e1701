/*
 * Runs a timed collectible pickup. On the master client it counts from Start: past
 * DESTROYTIME-VANISHTIME seconds it sends a vanish effect once, unless already collected, and past
 * DESTROYTIME it asks the fruit store to destroy it by FruitId. A Player-tagged trigger collects
 * it once: meshes hide, a random sound plays and the deadline moves back. If the player's
 * CamaleontePlayerController is enabled, score, letter, power-up and debuff effects go into shared
 * game info, followed by a coloured HUD text.
 */
using UnityEngine;

public class CollectFruit : MonoBehaviour
{
    public const float DESTROYTIME = 5.0f;
    public const float VANISHTIME = 0.5f;
    /// <summary>
    /// Makes the vanish branch run only once; after it is set, Update falls through to the destroy
    /// check.
    /// </summary>
    private bool flagvanish;
    /// <summary>
    /// Holds the time of Start rather than a duration, so elapsed time is Time.time minus it;
    /// collection adds 3 seconds to it.
    /// </summary>
    private float LifeTime;
    public string FruitId = string.Empty;
    private bool CanCollect = true;
    
    public long Points;
    public bool BigSize;
    public bool Poisoned;
    public Color NormalColor = new Color(0.8f, 0.8f, 0.8f);
    public Color MarcioColor = new Color(0.2235f, 0.3372f, 0.0f);
    
    public int Depotenziamento = NetworkGameController.DEPOTENZIAMENTO_DISABLE;
    public float DepotenziamentoTimeLenght = 10.0f;
    
    //Power Up
    public bool PowerUpFireCoolDown;
    public bool PowerUpFireBubble;
    public bool PowerUpFireRainbow;
    public bool PowerUpLuckyQuadrifoglio;
    public bool PowerUpLuckyFerrodicavallo;
    
    public int Lettera;
    
    public string Achievement_ID = string.Empty;

    public AudioSource[] CollectSound;

    /// <summary>
    /// Filled lazily because StartPoison or a trigger may arrive before Start has run.
    /// </summary>
    private MeshRenderer[] renders;
    
    void ImpostaComponenti()
    {
        renders = GetComponentsInChildren<MeshRenderer>();
    }

    // Use this for initialization
    void Start()
    {
        LifeTime=Time.time;
        flagvanish=false;
        ImpostaComponenti();
    }

    public void StartPoison()
    {
        if(renders==null)
            ImpostaComponenti();

        for(int i=0;i<renders.Length;i++)
            renders[i].material.color=MarcioColor;
    }

    // Update is called once per frame
    void Update()
    {
        if(PhotonNetwork.isMasterClient)
        {
            // With LifeTime 0, the vanish effect fires once elapsed time passes 4.5 s and destroy
            // is requested past 5 s; after a collection the deadlines become 7.5 s and 8 s.
            if((Time.time-LifeTime)>(DESTROYTIME-VANISHTIME) && !flagvanish)
            {
                // A collected fruit is already hidden, so only the flag is set and no vanish
                // effect is sent.
                if(CanCollect)
                {
                    NetworkGameController.CurrentGameController.CurrentFruitStore.SendVanishFruit(transform.position + Vector3.up,transform.rotation);
                }
                flagvanish=true;
            }
            else if((Time.time-LifeTime)>DESTROYTIME)
            {
                NetworkGameController.CurrentGameController.CurrentFruitStore.SendDestroyFruit(FruitId);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        
        if(CanCollect && other.tag.Equals("Player"))
        {
            LifeTime = LifeTime + 3.0f;
            // Cleared before the effects run so a second trigger contact cannot collect the same
            // fruit again.
            CanCollect = false;
            
            // The integer Random.Range excludes its upper bound, so the index is always between 0
            // and Length-1.
            CollectSound[Random.Range(0, CollectSound.Length)].Play();
            
            if(renders==null)
                ImpostaComponenti();
            
            // Only the meshes are hidden; the object stays alive so its sound can finish and the
            // master can destroy it later.
            for(int i=0;i<renders.Length;i++)
                renders[i].enabled=false;
            
            CamaleontePlayerController cm=other.GetComponent<CamaleontePlayerController>();
            bool Completed=false;

            // Effects, score and HUD text apply only when the touching player's controller is
            // enabled; otherwise collecting just hides the fruit.
            if(cm.enabled)
            {
                // Achievement counters advance only while the multiplier equals 1.
                if(AchievementController.FinalBossFlagMultiplier==1)
                {
                    if(Achievement_ID=="ACH_EAT")
                    {
                       AchievementController.AchievementCounter("ACH_EAT",ref AchievementController.COUNTER_GOAL_EAT,50,ref AchievementController.STATUS_ACH_EAT);
                    }
                    else if(Achievement_ID=="ACH_DIAMONDS")
                    {
                        AchievementController.AchievementCounter("ACH_DIAMONDS",ref AchievementController.COUNTER_GOAL_DIAMONDS,200,ref AchievementController.STATUS_ACH_DIAMONDS);
                    }
                }

                NetworkGameController.CurrentGameInfo.FruitCollected++;
                // The HUD colour starts white, and each later matching block overwrites it, so
                // BigSize yellow beats negative-points red, which beats every power-up colour.
                float r=1;
                float g=1;
                float b=1;
                NetworkGameController.CurrentGameController.SetNewScore(Points);
                
                
                if(Lettera!=0)
                {
                    // Letters are bit flags, so collecting one already held changes nothing; for
                    // example, letters 3 with Lettera 4 gives 7.
                    NetworkGameController.CurrentGameInfo.letters|=Lettera;
                    
                    if(CollectLettera.IsCompleted(NetworkGameController.CurrentGameInfo.letters))
                    {
                        // Cleared once the set is complete so the next round of letters starts
                        // empty, and the cleared value is what gets sent.
                        NetworkGameController.CurrentGameInfo.letters=0;
                        Completed=true;
                        NetworkGameController.CurrentGameController.CurrentFruitStore.SendBubbleComplete(transform.position);
                    }
                    
                    NetworkGameController.CurrentGameController.CurrentFruitStore.SendSetLetter(NetworkGameController.CurrentGameInfo.letters);
                    
                    r=0;
                    g=1;
                    b=0;
                }
                
                //Power UP -------------------------------------------------------
                
                if(PowerUpLuckyQuadrifoglio)
                {
                    NetworkGameController.CurrentGameInfo.luckyquadrifoglio=true;
                    if(!PhotonNetwork.offlineMode)
                        NetworkGameController.CurrentGameController.SendSetOtherQuadrifoglio(true);
                    r=0;
                    g=1;
                    b=0;
                }
                
                if(PowerUpLuckyFerrodicavallo)
                {
                    NetworkGameController.CurrentGameInfo.luckyferrodicavallo=true;
                    if(!PhotonNetwork.offlineMode)
                        NetworkGameController.CurrentGameController.SendSetOtherFerrodicavallo(true);
                    r=0;
                    g=1;
                    b=0;
                }
                
                if(PowerUpFireCoolDown)
                {
                    NetworkGameController.CurrentGameInfo.fastcooldown++;
                    
                    // Stacks at most to 2: the first pickup gives 1 and a normal fire range, the
                    // second and later pickups give 2 and the extended range.
                    if(NetworkGameController.CurrentGameInfo.fastcooldown>2)
                        NetworkGameController.CurrentGameInfo.fastcooldown=2;
                    
                    cm.CoolDown=CamaleontePlayerController.FAST_COOLDOWN;
                    
                    if(NetworkGameController.CurrentGameInfo.fastcooldown==2)
                        cm.SendSetFireRange(true);
                    else
                        cm.SendSetFireRange(false);
                    
                    r=0;
                    g=1;
                    b=0;
                }
                
                
                
                if(PowerUpFireBubble)
                {
                    
                    r=0;
                    g=1;
                    b=0;
                    
                    // Power-up level stops at 3; further bubble pickups only change the colour.
                    if(NetworkGameController.CurrentGameInfo.powerup<3)
                    {
                        NetworkGameController.CurrentGameInfo.powerup+=1;
                    }
                }
                
                if(Depotenziamento!=NetworkGameController.DEPOTENZIAMENTO_DISABLE)
                {
                    // Offline there are no other clients, so only the local controller gets the
                    // debuff.
                    if(!PhotonNetwork.offlineMode)
                        cm.SendSetOtherDepotenziamento(Depotenziamento,DepotenziamentoTimeLenght);
                    
                    cm.SetDepotenziamento(Depotenziamento,DepotenziamentoTimeLenght);
                    
                    r=1;
                    g=0;
                    b=1;
                }
                
                if(PowerUpFireRainbow)
                {
                    cm.SendChangeBubbleColor(NetworkGameController.COLOR_RAINBOW);
                    NetworkGameController.CurrentGameInfo.bubblecolor=NetworkGameController.COLOR_RAINBOW;
                    NetworkGameController.CurrentGameInfo.bubblecounter=CollectBubbleColor.DEFAULT_BUBBLE_CHARGE;
                    // Rainbow resets the bubble charge and doubles bubble points along with the
                    // colour change.
                    NetworkGameController.CurrentGameInfo.bubblepointmultiplier=2;
                    r=0;
                    g=1;
                    b=0;
                }
                
                // ---------------------------------------------------------------
                
                string bonus="+"+Points.ToString();
                
                if(Points<0)
                {
                    // A negative value already has its minus sign, so -50 shows as "-50" instead
                    // of "+-50".
                    bonus=Points.ToString();
                    r=1;
                    g=0;
                    b=0;
                }
                
                if(BigSize)
                {
                    r=1;
                    g=1;
                    b=0;
                }
                // Completed is true only when this pickup finished the letter set.
                NetworkGameController.CurrentGameController.CurrentFruitStore.SendDisplayHudText(bonus,0.3f,r,g,b,Completed,this.gameObject.transform.position);
            }
        }
    }

}
