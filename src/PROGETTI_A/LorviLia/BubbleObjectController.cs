/*
 * Wraps an object in a bubble that players can pop to scatter fruit. Start caches components and
 * hides the bubble; HitByBubble shows it and starts a timer, and Update hides it again once
 * VanishTime passes unless it has already popped. When a player enters the trigger, the object's
 * meshes under the grandparent are hidden and an effect plays. The master client then drops fruit
 * through the shared fruit store and destroys the grandparent, while other clients only destroy it
 * after a delay. CanExplode and FlagBubble are shared between Update, OnTriggerEnter and
 * ShowBolla.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleObjectController : MonoBehaviour
{
    private MeshRenderer render;
    private SphereCollider scollider;
    private Animator anim;
    /// <summary>
    /// Box collider found on this object or a parent; ShowBolla keeps it in the opposite state to
    /// the bubble's sphere collider.
    /// </summary>
    private BoxCollider maincollider;
    private bool FlagBubble;
    private RaycastHit Hit;
    private Ray FruitRay;
    public string BubbleObjectId = string.Empty;
    public float VanishTime = 5f;
    /// <summary>
    /// Starts at -10 so the first elapsed-time check in Update already counts as expired.
    /// </summary>
    float LastBubbleTime = -10f;
    public int FruitDrops = 1;
    private ParticleSystem FX;
    public AudioSource[] SbubboSound;
    public AudioSource ImblubboSound;
    /// <summary>
    /// The particle effect is searched under the grandparent, so this object must sit two levels
    /// below the root it pops.
    /// </summary>
    private void ImpostaComponenti()
    {
        render = GetComponent<MeshRenderer>();
        scollider = GetComponent<SphereCollider>();
        anim = GetComponent<Animator>();
        maincollider = GetComponentInParent<BoxCollider>();
        FX = this.transform.parent.parent.GetComponentInChildren<ParticleSystem>();
    }

    // Use this for initialization
    private void Start()
    {
        this.ImpostaComponenti();
        // Only the downward direction is kept; DropFruits moves the origin for every drop.
        this.FruitRay = new Ray(base.transform.position, Vector3.down);
        ShowBolla(false);
    }

    // Update is called once per frame
    private void Update()
    {
        // CanExplode stops a bubble that was already popped from being hidden again and replaying
        // the sound.
        if (FlagBubble && CanExplode && (Time.time - LastBubbleTime) > VanishTime)
        {
            ShowBolla(false);
            ImblubboSound.Play();
        }
    }

    /// <summary>
    /// Each hit resets the timer, so repeated hits keep the bubble up for VanishTime after the last
    /// one.
    /// </summary>
    public void HitByBubble()
    {
        LastBubbleTime = Time.time;
        ImblubboSound.Play();
        ShowBolla(true);
    }

    public bool IsRegalo = false;

    private void ShowBolla(bool piValue)
    {
        // Re-fetches components if ShowBolla runs before Start has cached them.
        if (this.render == null || this.scollider == null)
        {
            this.ImpostaComponenti();
        }
        this.anim.enabled = piValue;
        this.render.enabled = piValue;
        this.scollider.enabled = piValue;
        this.FlagBubble = piValue;
        this.maincollider.enabled = !piValue;
    }


    bool CanExplode = true;
    /// <summary>
    /// Hides every mesh renderer under the grandparent, not just this bubble's own mesh.
    /// </summary>
    void HideBeforeExplodeObject()
    {
        Transform t = this.transform.parent.parent;
        MeshRenderer[] mrs = t.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < mrs.Length; i++)
        {
            mrs[i].enabled = false;
        }
        PlayFX();
    }
    
    private void OnTriggerEnter(Collider other)
    {
        
        if (other.CompareTag("Player") && CanExplode)
        {
            SbubboSound[UnityEngine.Random.Range(0,SbubboSound.Length)].Play();
            // Cleared before anything else, so a second player contact never pops the same bubble
            // twice.
            CanExplode = false;

            if (this.FX == null)
            {
                this.ImpostaComponenti();
            }
            HideBeforeExplodeObject();
            // Only the master client spawns fruit, so each drop is sent once for the room.
            if (PhotonNetwork.isMasterClient)
            {
                if (PhotonNetwork.offlineMode)
                {
                    NetworkGameController.CurrentGameInfo.oggettiesplosi.Add(this.BubbleObjectId);
                }
                StartCoroutine(DropFruits());
            }
            else
            {
                StartCoroutine(DestroyWithoutDropFruits());
            }
        }
    }

    IEnumerator DestroyWithoutDropFruits ()
    {
        yield return new WaitForSeconds(2.0f);
        GameObject go = this.transform.parent.parent.gameObject;
        Destroy(go);
    }

    IEnumerator DropFruits ()
    {
        Transform target = NetworkGameController.CurrentGameController.Specials["fruittarget"].TObject;
        // The shared fruit target is moved here and given a random yaw; its children's world
        // positions become the spots where fruit can land.
        target.transform.position = this.transform.position;
        target.transform.eulerAngles = new Vector3(0, UnityEngine.Random.Range(0f, 360f),0);
        List<Vector3> posizioni = new List<Vector3>();
        posizioni.Clear();

        for (int i = 0; i < (target.childCount); i++)
        {
            posizioni.Add(target.GetChild(i).position);
        }
        // The loop runs FruitDrops times in total, e.g. FruitDrops 3 gives passes 0, 1 and 2.
        int piExtraDrops = this.FruitDrops - 1;
        int contafrutta = 0;
        bool result = false;
        bool piSuperBubble = false;
        int size = 1;
        long multiply = 1;

        int filtrofrutta = FruitManager.FILTERFRUIT_NOFILTER;
        bool poisoned = false;
        long extramultiply = 1;
        // The weather modifier is checked before IsRegalo, so during rain or snow a gift bubble
        // uses the weather filter.
        if (NetworkGameController.CurrentGameInfo.currentdepotenziamento == NetworkGameController.DEPOTENZIAMENTO_RAIN)
        {
            filtrofrutta = FruitManager.FILTERFRUIT_ONLYDEPOTENZIAMENTO;
        }
        else if (NetworkGameController.CurrentGameInfo.currentdepotenziamento == NetworkGameController.DEPOTENZIAMENTO_SNOW)
        {
            filtrofrutta = FruitManager.FILTERFRUIT_ONLYFRUIT;
            extramultiply = -1;
            poisoned = true;
        }
        else if (this.IsRegalo)
        {
            filtrofrutta = FruitManager.FILTERFRUIT_FRUIT_AND_POTENZIAMENTO;
        }

        while (contafrutta < (piExtraDrops + 1))
        {
            // Only the first 12 target positions are used and then repeat: drop 12 lands at the
            // same spot as drop 0. The ray starts 10 units above that spot.
            FruitRay.origin = posizioni[contafrutta % 12] + Vector3.up * 10;
            result = Physics.Raycast(FruitRay, out Hit, 20f);
            // If the 20-unit ray hits nothing, no fruit drops for that pass, but the counter still
            // advances, so fewer than FruitDrops may land.
            if (result)
            {
                int fruitindex = FruitManager.CurrentFruitManager.DropFruit(filtrofrutta);
                string fruttaname = FruitManager.CurrentFruitManager.Fruits[fruitindex].FruitName;
                long points = FruitManager.CurrentFruitManager.Fruits[fruitindex].Points;
                size = 1;
                multiply = 1;

                if (contafrutta == 0 && piSuperBubble)
                {
                    size = 2;
                    multiply = 10;
                }
                else
                {
                    if (NetworkGameController.CurrentGameInfo.luckyferrodicavallo)
                    {
                        size = 2;
                        multiply = 10;
                    }
                    else if (UnityEngine.Random.Range(0, 60) == 59)
                    {
                        size = 2;
                        multiply = 10;
                    }
                }
                // Items that are not plain fruit always stay normal size and value.
                if (FruitManager.CurrentFruitManager.Fruits[fruitindex].FruitType != FruitManager.FRUITTYPE)
                {
                    size = 1;
                    multiply = 1;
                }
                yield return new WaitForSeconds(0.3f);
                // Example: points 5 with a big fruit in snow sends 5 × 10 × -1 = -50, marked
                // poisoned.
                NetworkGameController.CurrentGameController.CurrentFruitStore.SendDropFruit(fruttaname, Hit.point, base.transform.rotation, points*multiply*extramultiply, size, poisoned);
            }
            
            contafrutta++;
        }
        yield return new WaitForSeconds(2.0f);
        GameObject g = this.transform.parent.parent.gameObject;
        DestroyImmediate(g);
        
    }

    void PlayFX()
    {
        if (this.FX == null)
        {
            this.ImpostaComponenti();
        }
        this.FX.Play();
    }
}
