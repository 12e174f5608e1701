// Stand-in for NGUI's UIToggle: a checkbox with its checked value.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	private bool mValue;

	public bool value { get { return mValue; } set { mValue = value; } }

	// A click on the checkbox checks or unchecks it.
	void OnClick() { mValue = !mValue; }
}
