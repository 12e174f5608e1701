using UnityEngine;
using UnityEngine.UI;

public class EndTitleController : MonoBehaviour
{
	public Sprite[] Frames;
	public Image Title;
	public Button BtNext;
	public Button BtPrev;
	public AudioSource Click;
	
	/// <summary>
	/// Index into Frames of the sprite now shown; NextFrame and PrevFrame both move it and redraw
	/// Title from it.
	/// </summary>
	private int CurrentIndex;
	
	void Start ()
	{
		// Scales the title and both buttons by the ratio of screen height to
		// GUIResizer.DefaultHeight.
		float scalef = Screen.height / GUIResizer.DefaultHeight;
		Title.transform.localScale = new Vector3(scalef,scalef,scalef);
		Title.transform.localScale = new Vector3(scalef,scalef,scalef);
		BtNext.transform.localScale = new Vector3(scalef,scalef,scalef);
		BtNext.transform.localScale = new Vector3(scalef,scalef,scalef);
		BtPrev.transform.localScale = new Vector3(scalef,scalef,scalef);
		BtPrev.transform.localScale = new Vector3(scalef,scalef,scalef);
		CurrentIndex = 0;
		// Frames must hold at least one sprite, or this indexing throws.
		Title.sprite = Frames[CurrentIndex];
	}

	public void NextFrame()
	{
		CurrentIndex++;
		
		Click.Play();
		// Stepping past the last frame loads the "main" scene instead of indexing out of range.
		if (CurrentIndex == Frames.Length)
		{
			Application.LoadLevel("main");
		}
		else
		{
			Title.sprite = Frames[CurrentIndex];
			
			// Showing the seventh frame (index 6) triggers the ACH_END achievement.
			if (CurrentIndex == 6)
			{
				AchievementController.AchievementBool("ACH_END", ref AchievementController.STATUS_ACH_END);
			}
		}
	}
	
	public void PrevFrame()
	{
		CurrentIndex--;
		
		// Clamps at the first frame, so pressing back there redraws frame 0.
		if (CurrentIndex < 0) CurrentIndex = 0;
		Click.Play();
		if (CurrentIndex == Frames.Length)
		{
			Application.LoadLevel("main");
		}
		else
		{
			Title.sprite = Frames[CurrentIndex];
		}
	}

	void Update ()
	{
	}
}
