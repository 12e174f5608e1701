// Stand-in for NGUI's UIInput: a text field with the text typed into it.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	private string mValue = "";

	// The typed text (the host's `type PATH TEXT` sets it).
	public string value { get { return mValue; } set { mValue = value ?? ""; } }
}
