// Stand-in for HUD Text's HUDText: floating texts added for a time; kept in a list for reading back.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public object text;
		public Color color;
		public float stayDuration;
		public float time;   // Time.time when added
	}

	public readonly List<Entry> entries = new List<Entry>();

	// The text of the last entry added, or null.
	public string lastText { get { return entries.Count == 0 ? null : entries[entries.Count - 1].text?.ToString(); } }

	public void Add(object text, Color c, float stayDuration)
	{
		entries.Add(new Entry { text = text, color = c, stayDuration = stayDuration, time = Time.time });
	}
}
