using UnityEngine;
using Xunit;

public class TouchTests
{
	// Story mode on Android, slot A's level: the on-screen joypad, where the joypad file puts it, by touches.
	[Fact]
	public void OnAndroidTheKnobWalksAndTheButtonsFireAndJump()
	{
		using Game g = new Game();
		// The 200 frames give the level time to load before the tip is closed.
		g.Run("click GUIIntro/sfondo\nframes 2\nplatform Android\nclick GUIMenu/frmMain/btstorymode\nclick GUIMenu/frmSlotSelection/btstartgame\nframes 200\nclick GUIGame/frmTip/btclosetip\nframes 1");
		JoypadInfo pad = NetworkGameController.CurrentGameController.CurrentJoypad;
		Transform p = GameObject.Find("player1").transform;
		float x = p.position.x;
		// The joypad's offsets are measured from the screen centre, so half the screen size is
		// added to get screen coordinates.
		string fire = (pad.xfire + Screen.width / 2) + " " + (pad.yfire + Screen.height / 2);
		// Dragging finger 2 100 px to the right walks the player. When the finger is lifted, the
		// knob is hidden again.
		g.Run("finger 2 Began 300 300\nframes 1\nfinger 2 Moved 400 300\nframes 20\nfinger 2 Ended 400 300\nframes 1");
		Assert.True(p.position.x > x + 3f);
		Assert.False(GameObject.Find("GUIGame/frmGame/jknob").GetComponent<UITexture>().enabled);
		g.Run("finger 0 Began " + fire + "\nframes 1");
		Assert.Equal(1, NetworkGameController.CurrentGameInfo.score);
		Assert.True(GameObject.Find("GUIGame/frmGame/jfiredown").GetComponent<UITexture>().enabled);
		g.Run("finger 1 Began " + (pad.xjump + Screen.width / 2) + " " + (pad.yjump + Screen.height / 2) + "\nframes 5");
		Assert.True(p.position.y > 1f);
		Assert.Equal(1, NetworkGameController.CurrentGameInfo.score);	// held, the fire button shoots once
		// The 60 frames pass before a new finger touches the fire button.
		g.Run("finger 0 Canceled 0 0\nfinger 1 Canceled 0 0\nframes 60\nfinger 3 Began " + fire + "\nframes 1");
		Assert.Equal(2, NetworkGameController.CurrentGameInfo.score);	// a touch the system cancels frees its button
		Assert.Equal(0, Engine.Errors);
	}
}
