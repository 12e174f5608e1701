// Stand-in for NGUI's AnimatedAlpha: the alpha an animation gives to its object's widgets.
using UnityEngine;

public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;
}
