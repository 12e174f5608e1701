/*
 * Checks that AchievementCounter sets status to 1 when the counter reaches the goal 2, and a third
 * call leaves the counter at 2.
 */
using Xunit;

public class GameClassesTests
{
	[Fact]
	public void CounterAchievementUnlocksAtItsGoalOnlyOnce()
	{
		using Game g = new Game();
		int counter = 0, status = 0;
		AchievementController.AchievementCounter("ACH_TEST", ref counter, 2, ref status);
		Assert.Equal(0, status);
		AchievementController.AchievementCounter("ACH_TEST", ref counter, 2, ref status);
		Assert.Equal(1, status);
		AchievementController.AchievementCounter("ACH_TEST", ref counter, 2, ref status);
		Assert.Equal(2, counter);
	}
}
