/*
 * Holds the catalog of droppable items and picks one by a weighted random roll. Start runs on the
 * first instance only. It fills the table, sorts it by Probability ascending, and gives each entry
 * a contiguous integer range about 1000/Probability wide, so a smaller Probability value means a
 * more common item. The private DropFruit rolls a value up to MaxRandom and maps it to the entry
 * whose range holds it. The public DropFruit(filter) repeats that roll until an entry passes the
 * filter. Other scripts reach the catalog through the static CurrentFruitManager, so Start must
 * have run before any drop is requested.
 */
using UnityEngine;

/// <summary>
/// One catalog entry; Probability acts as a divisor of the pick weight, and from/to are filled in
/// by FruitManager.Start.
/// </summary>
public class FruitInfo
{
	public string FruitName;

	public long Points;

	public int Probability;

	/// <summary>
	/// Inclusive bounds of this entry's slice of the roll range, set only after sorting.
	/// </summary>
	public int from;

	public int to;

	public int FruitType;

	public bool Imported;

	public FruitInfo(string piFruitName, long piPoints, int piProbability, int piFruitType, bool piImported)
	{
		FruitName = piFruitName;
		Points = piPoints;
		Probability = piProbability;
		FruitType = piFruitType;
		Imported = piImported;
	}

}

public class FruitManager : MonoBehaviour
{
	/// <summary>
	/// Filter codes accepted by DropFruit(int); any other value matches no case, so the method
	/// returns -1.
	/// </summary>
	public const int FILTERFRUIT_NOFILTER = 0;
	public const int FILTERFRUIT_ONLYFRUIT = 1;
	public const int FILTERFRUIT_ONLYDEPOTENZIAMENTO = 2;
	public const int FILTERFRUIT_FRUIT_AND_POTENZIAMENTO = 3;


	/// <summary>
	/// Values of FruitInfo.FruitType: plain fruit, power-up, debuff.
	/// </summary>
	public const int FRUITTYPE = 0;
	public const int POTENZIAMENTOTYPE = 1;
	public const int DEPOTENZIAMENTOTYPE = 2;

	/// <summary>
	/// Set by the first instance whose Start runs; later instances leave it and their own Fruits
	/// untouched.
	/// </summary>
	public static FruitManager CurrentFruitManager;

	public FruitInfo[] Fruits;

	//inizializzo
	private long MaxRandom;


	/// <summary>
	/// Despite the name this does not roll; it scans the whole array and returns the index of the
	/// last entry with that name, or -1. The index refers to the sorted order, so it is only
	/// meaningful after Start.
	/// </summary>
	public int DropFruitByName(string piName)
	{
		int indexfrutta = -1;
		for (int contafrutta = 0; contafrutta < CurrentFruitManager.Fruits.Length; contafrutta++)
		{
			if (CurrentFruitManager.Fruits[contafrutta].FruitName == piName)
			{
				indexfrutta = contafrutta;
			}
		}
		return indexfrutta;
	}

	/// <summary>
	/// Every case rolls up to 50 times and stops at the first pick that passes. If none passes it
	/// logs an error and still returns the last rolled index.
	/// </summary>
	public int DropFruit(int piFilter)
	{
		int countresult = 0;

		int indicefilterok = -1;
		int indiceppp = -1;
		int fruitindex = -1;

		switch (piFilter)
		{
			// No filter still requires Imported and excludes "arcobaleno" unless the game
			// controller's ColoredMonster flag is set.
			case FruitManager.FILTERFRUIT_NOFILTER:
				while (countresult < 50 && indicefilterok == -1)
				{
					fruitindex = DropFruit();

					if (CurrentFruitManager.Fruits[fruitindex].Imported)
					{
						if(!NetworkGameController.CurrentGameController.ColoredMonster)
						{
							if(CurrentFruitManager.Fruits[fruitindex].FruitName!= "arcobaleno")
								indicefilterok = countresult;
						}else{
							indicefilterok = countresult;
						}
					}
					countresult++;

				}
				if (indicefilterok == -1)
					Debug.LogError("lancio frutta no filtro non valido");

				indiceppp = fruitindex;

				break;

			// Only imported entries of plain fruit type pass.
			case FruitManager.FILTERFRUIT_ONLYFRUIT:
				while (countresult < 50 && indicefilterok == -1)
				{
					fruitindex = DropFruit();

					if (CurrentFruitManager.Fruits[fruitindex].FruitType == FRUITTYPE)
						if (CurrentFruitManager.Fruits[fruitindex].Imported)
							indicefilterok = countresult;
					countresult++;

				}
				if (indicefilterok == -1)
					Debug.LogError("lancio frutta filtro solo frutta non valido");

				indiceppp = fruitindex;
				break;

			// Only imported debuff entries pass; the log reports how many tries were spent.
			case FruitManager.FILTERFRUIT_ONLYDEPOTENZIAMENTO:
				while (countresult < 50 && indicefilterok == -1)

				{
					fruitindex = DropFruit();

					if (CurrentFruitManager.Fruits[fruitindex].FruitType == DEPOTENZIAMENTOTYPE)
						if (CurrentFruitManager.Fruits[fruitindex].Imported)
							indicefilterok = countresult;

					countresult++;
				}
				if (indicefilterok == -1)
					Debug.LogError("lancio frutta filtro solo depotenziamento non valido skip:" + countresult.ToString());

				indiceppp = fruitindex;
				break;

			// Accepts imported fruit and power-ups but not debuffs, and never "arcobaleno".
			case FruitManager.FILTERFRUIT_FRUIT_AND_POTENZIAMENTO:
				while (countresult < 50 && indicefilterok == -1)

				{
					fruitindex = DropFruit();
					if (CurrentFruitManager.Fruits[fruitindex].FruitType != FruitManager.DEPOTENZIAMENTOTYPE)
						if (CurrentFruitManager.Fruits[fruitindex].Imported)
							if (CurrentFruitManager.Fruits[fruitindex].FruitName != "arcobaleno")
								indicefilterok = countresult;

					countresult++;

				}
				if (indicefilterok == -1)
					Debug.LogError("lancio frutta filtro solo frutta non valido skip:" + countresult.ToString());

				indiceppp = fruitindex;
				break;
		}
		return indiceppp;
	}

	/// <summary>
	/// Under the four-leaf luck flag the roll starts at half of MaxRandom, so only entries in the
	/// upper half of the ranges can come out. Those are the later, higher-Probability and therefore
	/// rarer entries.
	/// </summary>
	private int DropFruit()
	{
		int fruitdropindex = -1;
		//inizializzo
		int nonstartfrom = 0;


		if (NetworkGameController.CurrentGameInfo.luckyquadrifoglio)
		{
			nonstartfrom = (int)(MaxRandom * 0.5f);
		}
		// With an int and a long argument the float overload of Random.Range is used; it includes
		// both ends, and the cast truncates, so every result lies within 0..MaxRandom.
		int randomvalue = (int)Random.Range(nonstartfrom, MaxRandom);

		// The ranges are contiguous and disjoint, so at most one entry matches and the loop stops
		// at it.
		for (int contafrutta = 0; contafrutta < Fruits.Length && fruitdropindex == -1; contafrutta++)
		{
			if (randomvalue >= Fruits[contafrutta].from && randomvalue <= Fruits[contafrutta].to)
			{
				fruitdropindex = contafrutta;
			}
		}
		if (fruitdropindex == -1)
		{
			Debug.LogError("Lancio non valido" + randomvalue.ToString());
		}

		return fruitdropindex;
	}

	void Start()
	{
		// Only the first instance builds the table; a second FruitManager keeps its Fruits unset.
		if (CurrentFruitManager == null)
		{
			CurrentFruitManager = this;

			//Inizializzo le probabilità 1/X
			Fruits = new FruitInfo[] {
					new FruitInfo("albicocca",5,3,FruitManager.FRUITTYPE,true),
					new FruitInfo("pera",5,3,FruitManager.FRUITTYPE,true),
					new FruitInfo("banana",5,3,FruitManager.FRUITTYPE,true),
					new FruitInfo("arancia",10,5,FruitManager.FRUITTYPE,true),
					new FruitInfo("pesca",10,5,FruitManager.FRUITTYPE,true),
					new FruitInfo("avocado",20,7,FruitManager.FRUITTYPE,true),

					new FruitInfo("anguria",20,7,FruitManager.FRUITTYPE,true),
					new FruitInfo("coppagelato",30,9,FruitManager.FRUITTYPE,true),

					new FruitInfo("caramella",15,20,FruitManager.POTENZIAMENTOTYPE,true),
					new FruitInfo("castagne",40,10,FruitManager.FRUITTYPE,true),
					new FruitInfo("cocco",50,12,FruitManager.FRUITTYPE,true),
					new FruitInfo("hamburger",50,12,FruitManager.FRUITTYPE,true),

					new FruitInfo("patatine",50,12,FruitManager.FRUITTYPE,true),
					new FruitInfo("popcorn",50,12,FruitManager.FRUITTYPE,true),
					new FruitInfo("ananas",50,12,FruitManager.FRUITTYPE,true),
					new FruitInfo("ficodindia",200,16,FruitManager.FRUITTYPE,true),
					new FruitInfo("formaggio",200,16,FruitManager.FRUITTYPE,true),
					new FruitInfo("fragola",25,8,FruitManager.FRUITTYPE,true),

					new FruitInfo("fruttidibosco",25,8,FruitManager.FRUITTYPE,true),
					new FruitInfo("kiwi",35,10,FruitManager.FRUITTYPE,true),
					new FruitInfo("limone",15,6,FruitManager.FRUITTYPE,true),
					new FruitInfo("mango",50,12,FruitManager.FRUITTYPE,true),

					new FruitInfo("mela",5,3,FruitManager.FRUITTYPE,true),
					new FruitInfo("melograno",70,13,FruitManager.FRUITTYPE,true),
					new FruitInfo("arachide",70,13,FruitManager.FRUITTYPE,true),
					new FruitInfo("melone",30,9,FruitManager.FRUITTYPE,true),
					new FruitInfo("miele",100,14,FruitManager.FRUITTYPE,true),
					new FruitInfo("noce",100,14,FruitManager.FRUITTYPE,true),

					new FruitInfo("papaya",200,18,FruitManager.FRUITTYPE,true),
					new FruitInfo("cappuccino",15,6,FruitManager.FRUITTYPE,true),


					new FruitInfo("uva",50,10,FruitManager.FRUITTYPE,true),
					new FruitInfo("pannocchia",150,15,FruitManager.FRUITTYPE,true),
					new FruitInfo("caffe",50,12,FruitManager.FRUITTYPE,true),
					new FruitInfo("ciliegia",20,6,FruitManager.FRUITTYPE,true),

					new FruitInfo("cioccolato",40,10,FruitManager.FRUITTYPE,true),
					new FruitInfo("conogelato",80,13,FruitManager.FRUITTYPE,true),
					new FruitInfo("corona",5000,30,FruitManager.FRUITTYPE,true),
					new FruitInfo("diamante",1000,25,FruitManager.FRUITTYPE,true),
					new FruitInfo("leccalecca",200,20,FruitManager.POTENZIAMENTOTYPE,true),

					new FruitInfo("arcobaleno",200,20,FruitManager.POTENZIAMENTOTYPE,true),
					new FruitInfo("sveglia",70,20,FruitManager.DEPOTENZIAMENTOTYPE,true),

					new FruitInfo("ombrello",70,20,FruitManager.DEPOTENZIAMENTOTYPE,true),
					new FruitInfo("pupazzodineve",70,20,FruitManager.DEPOTENZIAMENTOTYPE,true),
					new FruitInfo("donut",70,20,FruitManager.DEPOTENZIAMENTOTYPE,true),
					new FruitInfo("ciuccio",70,20,FruitManager.DEPOTENZIAMENTOTYPE,true),
					new FruitInfo("fungo",70,13,FruitManager.DEPOTENZIAMENTOTYPE,true),
					new FruitInfo("quadrifoglio",200,90,FruitManager.POTENZIAMENTOTYPE,true),
                    new FruitInfo("ferrodicavallo",200,90,FruitManager.POTENZIAMENTOTYPE,true),
					new FruitInfo("lettera0",50,20,FruitManager.POTENZIAMENTOTYPE,true),
					new FruitInfo("lettera1",50,20,FruitManager.POTENZIAMENTOTYPE,true),
					new FruitInfo("lettera2",50,20,FruitManager.POTENZIAMENTOTYPE,true),

					new FruitInfo("lettera3",50,20,FruitManager.POTENZIAMENTOTYPE,true),
					new FruitInfo("lettera4",50,20,FruitManager.POTENZIAMENTOTYPE,true),
					new FruitInfo("lettera5",50,20,FruitManager.POTENZIAMENTOTYPE,true),
					new FruitInfo("ghiacciolo",50,12,FruitManager.FRUITTYPE,true),
					new FruitInfo("peperoncino",70,20,FruitManager.DEPOTENZIAMENTOTYPE,true),
					new FruitInfo("colla",70,20,FruitManager.DEPOTENZIAMENTOTYPE,true),
					new FruitInfo("luna",70,20,FruitManager.DEPOTENZIAMENTOTYPE,true),
                    new FruitInfo("polipo",70,20,FruitManager.DEPOTENZIAMENTOTYPE,true),
                    new FruitInfo("imbuto",70,20,FruitManager.DEPOTENZIAMENTOTYPE,true),
				};

			//order by porbability
			System.Array.Sort(Fruits, (FruitInfo a, FruitInfo b) =>
				{
					// Ascending Probability puts the common items first; Array.Sort is not stable,
					// so entries with equal Probability keep no fixed order.
					return a.Probability.CompareTo(b.Probability);
				});

			//calculate porbability
			int countfrom = -1;
			// The walk starts at -1 so that the first entry's from is 0.
			int contafrutta = 0;

			foreach (FruitInfo element in Fruits)
			{
				// Worked example: Probability 3 gives (int)(1/3*1000) = 333, so the first entry
				// covers 0..333, i.e. 334 values. Probability 90 gives 11, i.e. 12 values, which
				// makes it about 28 times rarer.
				int inccrease = (int)(1.0f / element.Probability * 1000);
				element.from = countfrom + 1;
				element.to = element.from + inccrease;
				countfrom = element.to;
				contafrutta++;
			}
			// The last assigned to becomes the top of the roll range.
			MaxRandom = countfrom;


		}
	}

	// Update is called once per frame
	void Update()
	{
	}


}
