/*
 * Drives the offline story level through Game and checks what collecting does to the shared
 * NetworkGameController.CurrentGameInfo: coin and life counts, fruit scores, letter bits,
 * power-ups and their timers, bubbled objects and pots, and the fruit draw table. Each test gets a
 * fresh Game from Game.InLevel, so the statics it reads start from the level's own values. Dropped
 * and Eat read and feed the live fruit store through the host's eval and commands, so each read
 * reflects the current frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CollectTests
{
	// Story mode, slot a, level 1-1 (offline), through the menu.
	private static GameInfo Info { get { return NetworkGameController.CurrentGameInfo; } }
	/// <summary>
	/// Evaluated anew on each call, so a Count or Last() taken after more frames sees drops added
	/// or removed since.
	/// </summary>
	private static SpecialObjectInfoColl Dropped(Game g) { return (SpecialObjectInfoColl)g.Eval("NetworkGameController.CurrentGameController.CurrentFruitStore.ActiveFruits"); }

	// A fruit dropped by name, as the drops do, then touched; returns its object.
	private static GameObject Eat(Game g, string fruit)
	{
		// Drops the named fruit at (2,0,2), the same point on every call; the store's list then
		// ends with it, which is why the next line takes Last().
		NetworkGameController.CurrentGameController.CurrentFruitStore.SendDropFruit(fruit, new Vector3(2f, 0f, 2f), Quaternion.identity, 10, 1, false);
		GameObject go = Dropped(g).Last().GObject;
		go.name = Dropped(g).Last().ObjectId; // a name of its own, for the touch
		// One frame lets the drop settle before the touch, and one after lets the collect take
		// effect before the caller reads GameInfo.
		g.Run("frames 1\ntouch " + go.name + " player1\nframes 1");
		return go;
	}

	[Fact]
	public void CoinsCountAndTheSixthGivesALife()
	{
		using Game g = Game.InLevel();
		// With five coins already, the touched one is the sixth: the count wraps to 0 and life
		// rises by one, checked in the order coin, life, CoinCollected.
		Info.coin = 5;
		int life = Info.life;
		GameObject coin = GameObject.Find("moneta(Clone)");
		g.Run("touch moneta(Clone) player1\nframes 1");
		Assert.Equal(new[] { 0, life + 1, 1 }, new[] { Info.coin, Info.life, Info.CoinCollected });
		Assert.Equal("0", Info.moneteraccolte.Single());
		Assert.Equal("Life Up", GameObject.Find("GUIGame/floatingmessage").GetComponent<UILabel>().text);
		Assert.Equal((life + 1).ToString(), GameObject.Find("GUIGame/frmGame/llife").GetComponent<UILabel>().text);
		// Right after the touch the coin object is still in the scene; only after 100 more frames
		// must the held reference compare equal to null.
		Assert.NotNull(GameObject.Find("moneta(Clone)"));
		g.Run("frames 100");
		Assert.True(coin == null);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void AFruitZoneDropsFruitThatScoresOrVanishes()
	{
		using Game g = Game.InLevel();
		g.Run("touch fruitzone(Clone) player1\nframes 130");
		Assert.Equal("zona1", Info.zonefruttaesplose.Single());
		// The zone's burst gives between 5 and 8 drops, all resting at height 0 after the 130
		// frames.
		Assert.InRange(Dropped(g).Count, 5, 8);
		Assert.All(Dropped(g), f => Assert.Equal(0f, f.TObject.position.y));
		CollectFruit fruit = Dropped(g)[0].GObject.GetComponent<CollectFruit>();
		long score = Info.score;
		g.Run("touch " + fruit.name + " player1\nframes 1");
		// Score rises by exactly that fruit's Points and FruitCollected counts it once.
		Assert.Equal(score + fruit.Points, Info.score);
		Assert.Equal(1, Info.FruitCollected);
		// its points pop up over it
		Assert.Equal(fruit.transform.position + Vector3.up * 2, GameObject.Find("GUIGame/popupfruit(Clone)_tempclone").GetComponent<UIFollowTarget>().target.position);
		g.Run("frames 240");
		// 240 frames later the zone object is gone and, of the dropped fruit, only the touched one
		// remains.
		Assert.Null(GameObject.Find("fruitzone(Clone)"));
		Assert.Equal(fruit.gameObject, Dropped(g).Single().GObject); // touched ones stay three more seconds
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void LettersPowerUpsAndMalusesTakeEffect()
	{
		using Game g = Game.InLevel();
		int eaten = AchievementController.COUNTER_GOAL_EAT;
		Eat(g, "mela");
		Assert.Equal(eaten + 1, AchievementController.COUNTER_GOAL_EAT);
		for (int i = 0; i < 5; i++) Eat(g, "lettera" + i);
		// Letters 0 to 4 set bits 1+2+4+8+16 = 31; the sixth letter completes the set, which
		// clears the mask to 0 and shows the message.
		Assert.Equal(31, Info.letters);
		Eat(g, "lettera5");
		Assert.Equal(0, Info.letters);
		Assert.Equal("Bubble Completed", GameObject.Find("GUIGame/floatingmessage").GetComponent<UILabel>().text);
		g.Run("frames 100");
		// Completing the letters drops one corona and five diamante, in this order among the
		// dropped fruit.
		Assert.Equal(new[] { "corona", "diamante", "diamante", "diamante", "diamante", "diamante" },
			Dropped(g).Select(f => f.GObject.name.Replace("(Clone)", "")).Where(n => n == "corona" || n == "diamante"));
		foreach (string p in new[] { "quadrifoglio", "ferrodicavallo", "arcobaleno" }) Eat(g, p);
		for (int i = 0; i < 4; i++) { Eat(g, "caramella"); Eat(g, "leccalecca"); }
		Assert.True(Info.luckyquadrifoglio && Info.luckyferrodicavallo);
		Assert.Equal(new long[] { 2, 3, 4, 50, 2 }, new long[] { Info.fastcooldown, Info.powerup, Info.bubblecolor, Info.bubblecounter, Info.bubblepointmultiplier });
		Eat(g, "ombrello");
		Assert.Equal(1, Info.currentdepotenziamento);
		// Eval returns an object; the is true pattern holds only for a boxed true.
		Assert.True(g.Eval("NetworkGameController.CurrentGameController.CurrentPlayerController.pioggiaemitter.isPlaying") is true);
		g.Run("frames 501");
		// 501 frames later the malus has ended and currentdepotenziamento is back at -1.
		Assert.Equal(-1, Info.currentdepotenziamento);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void ABubbledObjectBurstsIntoFruitAndThePotsColourTheBubbles()
	{
		using Game g = Game.InLevel();
		BubbleObjectController b = GameObject.Find("bubbleobject/oggetto/bolla").GetComponent<BubbleObjectController>();
		// GetComponentInChildren(true) also searches inactive children, so the gift's controller
		// is found before the gift is shown.
		Assert.Equal(25, GameObject.Find("vespasiano").GetComponent<AreaWin>().Regalo.GetComponentInChildren<BubbleObjectController>(true).FruitDrops);
		g.Run("send player1/sparo OnParticleCollision bubbleobject\nframes 1");
		// One shot makes the bubble's collider and renderer active; left alone for 251 frames, the
		// collider is disabled again.
		Assert.True(b.GetComponent<SphereCollider>().enabled && b.GetComponent<MeshRenderer>().enabled);
		g.Run("frames 251");
		Assert.False(b.GetComponent<SphereCollider>().enabled);
		// A second shot and then a touch burst it: it is recorded once in oggettiesplosi and drops
		// FruitDrops fruit.
		g.Run("send player1/sparo OnParticleCollision bubbleobject\ntouch bubbleobject/oggetto/bolla player1\nframes 160");
		Assert.Equal("bubbleobject", Info.oggettiesplosi.Single());
		Assert.Equal(b.FruitDrops, Dropped(g).Count);
		g.Run("frames 100");
		Assert.Null(GameObject.Find("bubbleobject"));

		g.Run("touch barattolorosso(Clone) player1\nframes 1");
		Assert.Equal(new long[] { 1, 50, 2 }, new long[] { Info.bubblecolor, Info.bubblecounter, Info.bubblepointmultiplier });
		Assert.Equal(1, g.Eval("NetworkGameController.CurrentGameController.CurrentPlayerController.firecontroller.LastBubbleColor"));
		ParticleSystem fx = GameObject.Find("barattolorosso(Clone)/fxcambiobolle").GetComponent<ParticleSystem>();
		Assert.True(fx.isPlaying);
		g.Run("frames 130");
		Assert.False(fx.isPlaying);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void FruitDrawsFollowProbabilitiesAndFilters()
	{
		using Game g = Game.InLevel();
		FruitManager m = FruitManager.CurrentFruitManager;
		for (int i = 1; i < m.Fruits.Length; i++)
		{
			// The draw ranges must tile without gaps: each starts one past the previous end and
			// spans 1000 / Probability in integer division, so Probability 20 gives a span of 50.
			Assert.Equal(m.Fruits[i - 1].to + 1, m.Fruits[i].from);
			Assert.Equal(1000 / m.Fruits[i].Probability, m.Fruits[i].to - m.Fruits[i].from);
		}
		Assert.Equal(0, m.Fruits[0].from);
		// With ColoredMonster off, 300 rounds check that no unfiltered draw gives arcobaleno,
		// ONLYFRUIT gives only FRUITTYPE, and FRUIT_AND_POTENZIAMENTO gives neither a malus nor
		// arcobaleno.
		NetworkGameController.CurrentGameController.ColoredMonster = false;
		for (int i = 0; i < 300; i++)
		{
			Assert.NotEqual("arcobaleno", m.Fruits[m.DropFruit(FruitManager.FILTERFRUIT_NOFILTER)].FruitName);
			Assert.Equal(FruitManager.FRUITTYPE, m.Fruits[m.DropFruit(FruitManager.FILTERFRUIT_ONLYFRUIT)].FruitType);
			FruitInfo f = m.Fruits[m.DropFruit(FruitManager.FILTERFRUIT_FRUIT_AND_POTENZIAMENTO)];
			Assert.True(f.FruitType != FruitManager.DEPOTENZIAMENTOTYPE && f.FruitName != "arcobaleno");
		}
		// maluses are rare: after 50 draws without one, the filter gives up (and logs it)
		Assert.InRange(Enumerable.Range(0, 100).Count(i => m.Fruits[m.DropFruit(FruitManager.FILTERFRUIT_ONLYDEPOTENZIAMENTO)].FruitType == FruitManager.DEPOTENZIAMENTOTYPE), 90, 100);
		Info.luckyquadrifoglio = true; // the lucky draws skip the commonest half
		// For example, if the last range ends at 1200, every drawn fruit's range must end at 600
		// or later.
		for (int i = 0; i < 300; i++) Assert.True(m.Fruits[m.DropFruit(FruitManager.FILTERFRUIT_NOFILTER)].to >= m.Fruits.Last().to / 2);
		// Static checks on a mask: with 5 one bubble flag reads collected and the other not, and
		// 31, the first five letters, is not yet complete.
		Assert.True(CollectLettera.IsCollected(5, CollectLettera.BUBBLE_2) && !CollectLettera.IsCollected(5, CollectLettera.BUBBLE_1));
		Assert.False(CollectLettera.IsCompleted(31));
	}
}
