/*
 * Each public method either forwards to the assigned CurrentManager or plays one AudioSource.
 * Start and Update are empty, so the component does nothing until something calls these methods by
 * name.
 */
using UnityEngine;

public class BossAnimatorEventHandler : MonoBehaviour {

    public BossManager CurrentManager;

    public bool IsTesta;

    public AudioSource ScaricoLite;
    public AudioSource ScaricoUscita;

    public void ShowLifeBar() {
        this.CurrentManager.ShowLifeBar();
    }

    public void HideLifeBar() {
        this.CurrentManager.HideLifeBar();
    }

    public void PlayScaricoLite() {
        ScaricoLite.Play();
    }

    public void PlayScaricoUscita() {
        ScaricoUscita.Play();
    }

    /// <summary>
    /// FineUp and FineDown pass this instance's IsTesta value through unchanged.
    /// </summary>
    public void FineUp() {
        this.CurrentManager.FineUp(this.IsTesta);
    }

    public void FineDown() {
        this.CurrentManager.FineDown(this.IsTesta);
    }

    void Start() {
    }

    void Update() {
    }
}
