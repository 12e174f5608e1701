/*
 * Blinks a single renderer, found at SearchPath below this transform, by flipping its enabled flag
 * every BlinkCycle physics steps. Skinned selects whether a SkinnedMeshRenderer or a MeshRenderer
 * is looked up. Each entry point fetches the renderer lazily through a null check. Enabling or
 * disabling the component makes the renderer visible again.
 */
using UnityEngine;

public class BlinkObject : MonoBehaviour
{
    public string SearchPath = string.Empty;
    public bool Skinned;
    public int BlinkCycle = 2;
    private SkinnedMeshRenderer skinnedrender;
    private MeshRenderer render;
    private int Cycle;

    // Use this for initialization
    private void InitComponent()
    {
        // Only the field matching Skinned is filled; if Skinned changes later, the null checks
        // fetch the other kind on its first use.
        if (this.Skinned)
        {
            this.skinnedrender = base.transform.Find(this.SearchPath).GetComponent<SkinnedMeshRenderer>();
        }
        else
        {
            this.render = base.transform.Find(this.SearchPath).GetComponent<MeshRenderer>();
        }
    }

    public void SetRender(bool piValue)
    {
        if (this.Skinned)
        {
            if (this.skinnedrender == null)
            {
                this.InitComponent();
            }
            this.skinnedrender.enabled = piValue;
        }
        else
        {
            if (this.render == null)
            {
                this.InitComponent();
            }
            this.render.enabled = piValue;
        }
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        Reset();
    }

    private void OnDisable()
    {
        Reset();
    }

    private void Reset()
    {
        if (this.Skinned)
        {
            if (this.skinnedrender == null)
            {
                this.InitComponent();
            }
            this.skinnedrender.enabled = true;
        }
        else
        {
            if (this.render == null)
            {
                this.InitComponent();
            }
            this.render.enabled = true;
        }
    }

    private void FixedUpdate()
    {
        Cycle++;
        // With the default BlinkCycle of 2 the renderer flips every second step, giving a
        // four-step on-off period.
        if (Cycle >= BlinkCycle)
        {
            if (this.Skinned)
            {
                if (this.skinnedrender == null)
                {
                    this.InitComponent();
                }
                // The flip reads the renderer's current state, so a SetRender call between flips
                // shifts the blink phase.
                this.skinnedrender.enabled = !this.skinnedrender.enabled;
            }
            else
            {
                if (this.render == null)
                {
                    this.InitComponent();
                }
                this.render.enabled = !this.render.enabled;
            }
            Cycle = 0;
        }
    }
}
