/*
 * Makes an object and its children blink by switching every MeshRenderer and SkinnedMeshRenderer
 * on or off once every BlinkCycle physics steps. Enabling or disabling the component leaves them
 * all visible. The renderer arrays are gathered once, on first use.
 */
using UnityEngine;

public class BlinkController : MonoBehaviour
{
    private int Cycle;
    private SkinnedMeshRenderer[] skinnedrender;
    private MeshRenderer[] render;
    private bool Initialized;
    private bool CurrentCycle;
    public int BlinkCycle = 10;

    // Use this for initialization
    public void InitComponent()
    {
        render = base.gameObject.GetComponentsInChildren<MeshRenderer>();
        skinnedrender = base.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        Initialized = true;
    }

    public void SetRender(bool piValue)
    {
        // Stored before rendering so FixedUpdate's next flip starts from this state.
        CurrentCycle = piValue;
        if (!this.Initialized)
        {
            this.InitComponent();
        }
        for (int i = 0; i < skinnedrender.Length; i++)
        {
            this.skinnedrender[i].enabled = piValue;
        }
        for (int j = 0; j < render.Length; j++)
        {
            this.render[j].enabled = piValue;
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
        this.SetRender(true);
    }

    private void FixedUpdate()
    {
        Cycle++;
        // With BlinkCycle 10 the renderers flip on every 10th step, so one full on-off period
        // lasts 20 steps.
        if (Cycle >= BlinkCycle)
        {
            CurrentCycle = !CurrentCycle;
            SetRender(CurrentCycle);
            Cycle = 0;
        }
    }
}
