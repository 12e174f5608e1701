/*
 * Plays enemy, goal, boss and end-title scenarios of the story mode through Game and checks their
 * effects on CurrentGameInfo, the game controller and achievement statics. The level passed to
 * Game.InLevel is saved in slot A first, so 1 starts in world1-2 and 58 in a level with a boss
 * manager. Parts and the counting helpers feed animation events and read the scene's objects
 * between host commands.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	// story mode from the menu into world1-2: one blue enemy that fires, "granchio1", patrolling (20,0,-15)-(30,0,-15)-(30,0,-25),
	// and a blue pot
	[Fact]
	public void EnemyWakesHurtsDodgesIsCapturedEscapesAndPopsToUnlockTheGift()
	{
		using Game g = Game.InLevel(1);
		EnemyController enemy = GameObject.Find("granchio(Clone)").GetComponent<EnemyController>();
		Assert.Equal("granchio1", enemy.EnemyId);
		// After 50 frames in view the enemy has left x 20, moving along its patrol toward
		// (30,0,-15).
		g.Run("send granchio(Clone)/nulloanimabile OnBecameVisible\nframes 50");
		Assert.True(enemy.transform.position.x > 20.5f);
		g.Run("touch granchio(Clone)/areadanno player1");
		// Touching its damage area takes one life, from 10 to 9.
		Assert.Equal(9, g.Eval("NetworkGameController.CurrentGameInfo.life"));
		g.Run("send player1/sparo OnParticleCollision granchio(Clone)/nulloanimabile/corpo");	// a white bubble
		// A white bubble does not capture it; it dodges and plays its dodge sound.
		Assert.False(enemy.IsImblubbato);
		Assert.True(enemy.SchivataSound.isPlaying);
		// After the blue pot a hit captures it, but 205 frames later it has escaped again.
		g.Run("touch barattoloblu(Clone) player1\nsend player1/sparo OnParticleCollision granchio(Clone)/nulloanimabile/corpo\nframes 205");
		Assert.False(enemy.IsImblubbato);
		// Another hit and a touch on its bubble pop it: EnemyAlive 0, EnemyKilled 1, the HUD shows
		// 0 and the gift becomes active.
		g.Run("send player1/sparo OnParticleCollision granchio(Clone)/nulloanimabile/corpo\ntouch granchio(Clone)/bolla player1\nframes 200");
		Assert.Equal(0, g.Eval("NetworkGameController.CurrentGameController.EnemyAlive"));
		Assert.Equal(1, g.Eval("NetworkGameController.CurrentGameInfo.EnemyKilled"));
		Assert.Equal("0", GameObject.Find("GUIGame/frmGame/lenemy").GetComponent<UILabel>().text);
		Assert.True(enemy == null);
		Assert.True(GameObject.Find("vespasiano").GetComponent<AreaWin>().Regalo.activeSelf);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void EnemySpotsThePlayerInRangeChasesAndFires()
	{
		using Game g = Game.InLevel(1);
		EnemyController enemy = GameObject.Find("granchio(Clone)").GetComponent<EnemyController>();
		GameObject.Find("player1").transform.position = new Vector3(20f, 0f, -5f);
		// With the player at (20,0,-5), 260 frames let it spot, chase past z -7 and fire one shot.
		g.Run("send granchio(Clone)/nulloanimabile OnBecameVisible\nframes 260");
		Assert.Equal("player1", enemy.TrackingPlayer.name);
		Assert.True(enemy.transform.position.z > -7f);
		Assert.Equal(1, GameObject.Find("granchio(Clone)/sparonemico").GetComponent<ParticleSystem>().emitted);
		g.Run("send granchio(Clone)/sparonemico OnParticleCollision player1");
		Assert.Equal(9, g.Eval("NetworkGameController.CurrentGameInfo.life"));
		// Moved away to z 30, the player is dropped as target within one frame.
		GameObject.Find("player1").transform.position = new Vector3(20f, 0f, 30f);
		g.Run("frames 1");
		Assert.Null(enemy.TrackingPlayer);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void GoalShowsTheBonusAndNextLevelStartsWithListsCleared()
	{
		using Game g = Game.InLevel();
		// An entry is put in nemiciuccisi first so that its being emptied on the next level is
		// observable.
		NetworkGameController.CurrentGameInfo.nemiciuccisi.Add("x");
		// 600 frames after the goal the player controller is off and the bonus of 500 is both
		// shown and added to score.
		g.Run("touch vespasiano player1\nframes 600");
		Assert.False(NetworkGameController.CurrentGameController.CurrentPlayerController.enabled);
		Assert.Contains("GOAL BONUS:   500", GameObject.Find("GUIGame/frmNextLevel/lpunteggiofinale").GetComponent<UILabel>().text);
		Assert.Equal(500L, g.Eval("NetworkGameController.CurrentGameInfo.score"));
		g.Run("click GUIGame/frmNextLevel/btnextlevel\nframes 5");
		Assert.Equal("world1-2", g.Eval("Application.loadedLevelName"));
		Assert.Empty(NetworkGameController.CurrentGameInfo.nemiciuccisi);
		Assert.Equal(0, Engine.Errors);
	}

	private static int Dropped(string fruit) { return Engine.SceneObjects().Count(o => o.name == fruit + "(Clone)"); }
	/// <summary>
	/// Counts only enabled CollectFruit components across every scene object.
	/// </summary>
	private static int Fruits() { return Engine.SceneObjects().SelectMany(Engine.ComponentsOf).OfType<CollectFruit>().Count(f => f.enabled); }

	// the five parts' animation events: "FineDown" ends the rise (all up: hits count), "FineUp" the sinking (a new cycle)
	private static void Parts(Game g, string evento)
	{
		foreach (string p in new[] { "polipo", "tentacolo1", "tentacolo2", "tentacolo3", "tentacolo4" }) g.Run("send " + p + " " + evento);
	}

	[Fact]
	public void BossRisesAndSinksTakesHitsOfItsColourDropsFruitDiesAndTheGameEnds()
	{
		using Game g = Game.InLevel(58);
		BossManager boss = NetworkGameController.CurrentGameController.CurrentBossManager;
		SparoController sparo = GameObject.Find("player1/sparo").GetComponent<SparoController>();
		const string hit = "send player1/sparo OnParticleCollision boss/cesso0/capsula";
		// Hits count only while all five parts have sent FineDown: 70 drops to 69 and the fill bar
		// scales to 69/70.
		Assert.Equal(70, boss.Life);
		Parts(g, "FineDown");
		g.Run(hit);
		Assert.Equal(69, boss.Life);
		Assert.Equal(69f / 70f, boss.TRiempimento.localScale.x);
		// One part sinking blocks hits again, so life stays 69.
		g.Run("send tentacolo1 FineUp\n" + hit);
		Assert.Equal(69, boss.Life);
		g.Run("send tentacolo1 FineDown");
		// A full sink ends the cycle: CanReceiveBubble is false and the new colour is read.
		Parts(g, "FineUp");
		Assert.False(boss.CanReceiveBubble);
		int colour = boss.CurrentPolipoColor;
		Parts(g, "FineDown");
		// A bubble of another colour: 2 if the boss is 1, else 1.
		sparo.LastBubbleColor = colour == 1 ? 2 : 1;
		g.Run(hit);
		Assert.True(colour == 0 || boss.SchivatoSound[boss.IndexPosizioni[0]].isPlaying);
		sparo.LastBubbleColor = colour;
		for (int i = 0; i < 6; i++) g.Run(hit);
		// Worked: with colour 0 the off-colour bubble counts too, 69 - 1 - 6 = 62; otherwise it is
		// dodged, 69 - 6 = 63.
		Assert.Equal(colour == 0 ? 62 : 63, boss.Life);
		Assert.Equal(BossManager.K_TESTA_DOWN_FAST, boss.Anims[0].GetInteger("status_testa"));
		int fruits = Fruits();
		g.Run("frames 400");
		// 400 frames must add at least K_FRUTTA_MIN enabled fruit.
		Assert.True(Fruits() >= fruits + BossManager.K_FRUTTA_MIN);
		while (boss.Life > 0) g.Run(hit);
		Assert.True(boss.IsDead);
		Assert.Equal(1, AchievementController.STATUS_ACH_BOSS);
		// the first spout's ten diamonds and crowns down (the second's still to come)
		g.Run("frames 710");
		// 710 frames after death ten diamante and corona are down; the door animator starts within
		// 300 more frames, with PioggiaStelle shown.
		Assert.Equal(10, Dropped("diamante") + Dropped("corona"));
		Assert.False(boss.PortaAnimator.enabled);
		g.Run("frames 300");
		Assert.True(boss.PortaAnimator.enabled);
		Assert.True(boss.PioggiaStelle.activeSelf);
		g.Run("touch endgame player1\nframes 1");
		Assert.Equal("endtitle", g.Eval("Application.loadedLevelName"));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void EndTitlesStepWithTheClickAndGoBackToMainAfterTheLast()
	{
		using Game g = new Game();
		g.Run("load endtitle");
		EndTitleController titles = GameObject.Find("EndTitle").GetComponent<EndTitleController>();
		// BtPrev on the first frame stays at Frames[0] and plays the click sound.
		g.Run("click EndTitle/BtPrev");
		Assert.Same(titles.Frames[0], titles.Title.sprite);
		Assert.True(titles.Click.isPlaying);
		for (int i = 1; i < 6; i++) g.Run("click EndTitle/BtNext");
		// Five steps pass without the achievement; the sixth shows Frames[6] and sets it to 1, and
		// one more click returns to main.
		Assert.Equal(0, g.Eval("AchievementController.STATUS_ACH_END"));
		g.Run("click EndTitle/BtNext");
		Assert.Same(titles.Frames[6], titles.Title.sprite);
		Assert.Equal(1, g.Eval("AchievementController.STATUS_ACH_END"));
		g.Run("click EndTitle/BtNext\nframes 1");
		Assert.Equal("main", g.Eval("Application.loadedLevelName"));
		g.Start();	// the next run reads the achievements back from their file
		Assert.Equal(1, g.Eval("AchievementController.STATUS_ACH_END"));
		File.WriteAllText(Path.Combine(g.Data, "achievements"), "{\"STATUS_ACH_END\": 1, \"Coll");	// cut short by a crash while saving
		// Start clears the statics before reading the file again, so the truncated save must yield
		// 0 and no logged error.
		g.Start();
		Assert.Equal(0, g.Eval("AchievementController.STATUS_ACH_END"));
		Assert.Equal(0, Engine.Errors);
	}
}
