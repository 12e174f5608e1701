// Stand-in for NGUI's UIButton: a clickable control with its colours, sprite and onClick delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// The button whose onClick is running.
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.white;

	private string mNormalSprite = "";
	public string normalSprite { get { return mNormalSprite; } set { mNormalSprite = value; } }

	// Whether the button reacts to clicks: its enabled state.
	public bool isEnabled { get { return enabled; } set { enabled = value; } }

	// A click (the host's `click PATH`): runs onClick, then the object's OnClick messages (a UIToggle's), if the button is enabled and its object
	// active, as NGUI does; a disabled or hidden button does nothing. True if onClick ran.
	// An exception in a callback is logged, as Unity logs it, and does not escape.
	public bool Click()
	{
		if (!isEnabled || !enabled || !gameObject.activeInHierarchy) return false;
		current = this;
		try { EventDelegate.Execute(onClick); Engine.Send(gameObject, "OnClick"); }
		catch (Exception e) { Debug.LogError("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
		finally { current = null; }
		return true;
	}
}
