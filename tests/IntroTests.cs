/*
 * Starts at scene index 0; one click on the intro background loads the scene named main, index 1.
 */
using Xunit;

public class IntroTests
{
	[Fact]
	public void ClickOnTheIntroLoadsTheMainMenu()
	{
		using Game g = new Game();
		Assert.Equal(0, g.Eval("Application.loadedLevel"));
		g.Run("frames 1\nclick GUIIntro/sfondo\nframes 1");
		Assert.Equal("main", g.Eval("Application.loadedLevelName"));
		Assert.Equal(1, g.Eval("Application.loadedLevel"));
	}
}
