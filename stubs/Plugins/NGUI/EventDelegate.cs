// Stand-in for NGUI's EventDelegate: a void() callback that a UIButton's onClick list runs.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute()
	{
		if (mCallback != null) mCallback();
	}

	// Runs every delegate of the list, in order (a copy: a callback may add to the list).
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in new List<EventDelegate>(list))
			if (d != null) d.Execute();
	}
}
