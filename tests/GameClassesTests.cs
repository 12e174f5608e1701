using UnityEngine;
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

	[Fact]
	public void CollectionsFindTheirObjectsByName()
	{
		using Game g = new Game();
		GameObject a = new GameObject("giocatore1"), b = new GameObject("giocatore2");
		a.tag = b.tag = "Player";
		TrackingPlayerInfoColl players = new TrackingPlayerInfoColl();
		players.CollectPlayer();
		Assert.Equal(2, players.Count);
		Assert.Same(b.transform, players["giocatore2"].TPlayer);
		Assert.Null(players["nessuno"]);
		SpecialObjectInfoColl specials = new SpecialObjectInfoColl();
		specials.Add(new SpecialObjectInfo("fruittarget", a));
		specials.Add(new SpecialObjectInfo("vanishfruit", b));
		Assert.Equal(1, specials.GetIndex("vanishfruit"));
		Assert.Equal(-1, specials.GetIndex("nessuno"));
		Assert.Same(b, specials["vanishfruit"].GObject);
	}
}
