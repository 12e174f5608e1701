/*
 * Keeps the selected dress item for each of five zones as static state: DressIndexis holds one
 * index per zone, and each index points into that zone's list of model resource paths in
 * PathVestiti and of icon copies in TexVestiti. ResetDressIndex(true) allocates the indexes and
 * fills both lists, and CaricaDressIndex then reads the saved choices from the dress file under
 * persistentDataPath, rewriting that file when it is missing or malformed. Choices are saved as
 * five integers joined by dashes, and a separate dressdate file holds a dash-joined local
 * timestamp. GetPathZona maps each zone number to a slash-separated hierarchy path string.
 */
using UnityEngine;
using System.Collections.Generic;

public class DressManager : MonoBehaviour {
	
	/// <summary>
	/// Zone numbers 0 to 4 are used directly as indexes into DressIndexis, TexVestiti and
	/// PathVestiti, and they also set the order of the icons from CaricaTexZone, so they must stay
	/// contiguous and in this order.
	/// </summary>
	public const int K_ZONA_TESTA = 0;
	public const int K_ZONA_OCCHIALI = 1;
	public const int K_ZONA_BAFFI = 2;
	public const int K_ZONA_CODA = 3;
	public const int K_ZONA_POLSO = 4;
	
	/// <summary>
	/// These are the strings GetPathZona returns; the first three are identical, so those three
	/// zones resolve to the same node.
	/// </summary>
	public const string K_PATH_TESTA = "nulloanimabile/ossa_schiena/bacino/stomaco/torace/puntatorace/ossa_testa/controller_testa/testa/puntatesta";
	public const string K_PATH_OCCHIALI = "nulloanimabile/ossa_schiena/bacino/stomaco/torace/puntatorace/ossa_testa/controller_testa/testa/puntatesta";
	public const string K_PATH_BAFFI = "nulloanimabile/ossa_schiena/bacino/stomaco/torace/puntatorace/ossa_testa/controller_testa/testa/puntatesta";
	public const string K_PATH_CODA = "nulloanimabile/ossa_schiena/bacino/ossacoda/coda0/coda1/coda2/coda3/coda4/coda5/coda6/coda7";
	public const string K_PATH_POLSO = "nulloanimabile/ossa_schiena/bacino/stomaco/torace/puntatorace/ossa_bracciosx/bracciosx/gomitosx";
	
	public static int CurrentDressIndex = 0;
	/// <summary>
	/// Holds one selected item per zone, indexed by the K_ZONA constants; each value indexes
	/// PathVestiti[zone] and TexVestiti[zone], where 0 is the first entry every zone list has. It
	/// is null until ResetDressIndex(true) allocates five slots.
	/// </summary>
	public static int[] DressIndexis;
	
	public static Texture[] TexZone;
	/// <summary>
	/// Per-zone jagged arrays filled by ResetDressIndex(true), which does not allocate the outer
	/// arrays, so they must already have at least five slots; within a zone the icon at index i
	/// belongs to the model path at index i.
	/// </summary>
	public static Texture[][] TexVestiti;
	public static string[][] PathVestiti;
	
	/// <summary>
	/// Joins the indexes with dashes and leaves no trailing separator, so {3,0,12,0,1} gives
	/// "3-0-12-0-1" and an empty array gives an empty string. CaricaDressIndex parses exactly this
	/// format back.
	/// </summary>
	public static string DressIndexesToString()
	{
		string r = string.Empty;
		for(int x=0;x<DressIndexis.Length;x++)
		{
			if(x < DressIndexis.Length - 1)
			{
				r += DressIndexis[x].ToString() + "-";
			}
			else
			{
				r +=  DressIndexis[x].ToString();
			}
		}
		
		return r;
	}
	
	/// <summary>
	/// Sets every zone's choice back to 0. With piFirstTime true it first allocates a new five-slot
	/// array and then, zone by zone, loads the icon copies and model path lists; with false it only
	/// zeros the values, so DressIndexis must already exist.
	/// </summary>
	public static void ResetDressIndex(bool piFirstTime)
	{
		if(piFirstTime)
		{
			DressIndexis = new int[5];
		}
		
		for(int x=0;x< DressIndexis.Length;x++)
		{
			DressIndexis[x] = 0;
			if(piFirstTime)
			{
				// The loop counter x is passed as the zone number, which ties TexVestiti[x] and
				// PathVestiti[x] to the K_ZONA constant of the same value.
				TexVestiti[x] = CaricaTexVestiti(x);
				PathVestiti[x] = CaricaModelliVestiti(x);
			}
		}
	}
	
	/// <summary>
	/// Writes both strings verbatim without checking them. If pidress does not split into exactly
	/// five dash-separated parts, the next CaricaDressIndex replaces the file with the current
	/// in-memory indexes.
	/// </summary>
	public static void OverwriteDressIndex(string pidress,string pidressdate)
	{
		string fileName = Application.persistentDataPath + "/dress";
		System.IO.File.WriteAllText(fileName,pidress,System.Text.Encoding.UTF8);
		string fileNameDate = Application.persistentDataPath + "/dressdate";
		System.IO.File.WriteAllText(fileNameDate,pidressdate,System.Text.Encoding.UTF8);
	}
	
	/// <summary>
	/// Persists only the in-memory indexes; SaveDressIndexDate writes the timestamp file
	/// separately.
	/// </summary>
	public static void SaveDressIndex()
	{
		string fileName = Application.persistentDataPath + "/dress";
		System.IO.File.WriteAllText(fileName,DressIndexesToString(),System.Text.Encoding.UTF8);
	}
	
	/// <summary>
	/// Returns the stored timestamp text as written, or string.Empty when the dressdate file does
	/// not exist.
	/// </summary>
	public static string LoadDressDate()
	{
		string r = string.Empty;
		string fileNamedress = Application.persistentDataPath + "/dressdate";
		
		if(System.IO.File.Exists(fileNamedress))
		{
			r = System.IO.File.ReadAllText(fileNamedress,System.Text.Encoding.UTF8);
		}
		return r;
	}
	
	public static void SaveDressIndexDate()
	{
		string fileName = Application.persistentDataPath + "/dressdate";
		System.DateTime dt = System.DateTime.Now;
		// Uses local time from DateTime.Now and does not zero-pad the fields, so a month of 3 and
		// a minute of 5 are written as 3 and 5 and the length of the text varies.
		string tempDateString = dt.Year.ToString() + "-" + 
			dt.Month.ToString() + "-" + dt.Day.ToString() + "-" + 
			dt.Hour.ToString() + "-" + 
			dt.Minute.ToString() + "-" + dt.Second.ToString();
		
		System.IO.File.WriteAllText(fileName,tempDateString,System.Text.Encoding.UTF8);
	}
	
	/// <summary>
	/// Overwrites the given file with the current indexes; CaricaDressIndex uses it to create a
	/// missing dress file or replace a malformed one.
	/// </summary>
	private static void ResetFileDress(string piFile)
	{
		System.IO.File.WriteAllText(piFile,DressIndexesToString(),System.Text.Encoding.UTF8);
	}
	
	/// <summary>
	/// Fills DressIndexis from the dress file. With piReset true it first runs
	/// ResetDressIndex(true), so the indexes start at zero and the per-zone lists are loaded; with
	/// false, DressIndexis must already be allocated.
	/// </summary>
	public static void CaricaDressIndex(bool piReset)
	{
		if(piReset)
		{
			ResetDressIndex(true);
		}

		string fileName = Application.persistentDataPath + "/dress";
		
		// A missing file is created from the current indexes, for example "0-0-0-0-0" right after
		// a reset, and the method returns without reading anything.
		if(!System.IO.File.Exists(fileName))
		{
			ResetFileDress(fileName);
			return;
		}
		
		string fileContent = System.IO.File.ReadAllText(fileName,System.Text.Encoding.UTF8);
		// For "3-0-12-0-1" the split gives five parts, and they are parsed in zone order into
		// DressIndexis[0] to DressIndexis[4]; int.Parse throws on any part that is not an integer.
		string[] tempStringArray = fileContent.Split(new char[]{'-'});
		
		// Any other part count, such as four parts from "3-0-12-0", leaves the in-memory indexes
		// unchanged and overwrites the file with them.
		if(tempStringArray.Length == 5)
		{
			for(int x=0;x<tempStringArray.Length;x++)
			{
				DressIndexis[x] = int.Parse(tempStringArray[x]);
			}
		}
		else
		{
			ResetFileDress(fileName);
		}
	}
	
	/// <summary>
	/// Returns K_PATH_TESTA for any number outside 0 to 4, so an unknown zone still gets a non-null
	/// path.
	/// </summary>
	public static string GetPathZona(int piZona)
	{
		string r = K_PATH_TESTA;
		switch(piZona)
		{
		case K_ZONA_TESTA: r = K_PATH_TESTA; break;
		case K_ZONA_OCCHIALI: r = K_PATH_OCCHIALI; break;
		case K_ZONA_BAFFI: r = K_PATH_BAFFI; break;
		case K_ZONA_CODA: r = K_PATH_CODA; break;
		case K_ZONA_POLSO: r = K_PATH_POLSO; break;
		}
		return r;
	}
	
	/// <summary>
	/// Loads the five zone icons from Resources and returns Instantiate clones of them. They are
	/// added in K_ZONA order, so each array index equals its zone number.
	/// </summary>
	public static Texture[] CaricaTexZone()
	{
		List<Texture> tx = new List<Texture>();
		tx.Clear();
		tx.Add(Instantiate(Resources.Load("vestiti/iconezone/testa") as Texture) as Texture);
		tx.Add(Instantiate(Resources.Load("vestiti/iconezone/occhiali") as Texture) as Texture);
		tx.Add(Instantiate(Resources.Load("vestiti/iconezone/baffi") as Texture) as Texture);
		tx.Add(Instantiate(Resources.Load("vestiti/iconezone/coda") as Texture) as Texture);
		tx.Add(Instantiate(Resources.Load("vestiti/iconezone/polso") as Texture) as Texture);
		return tx.ToArray();
	}
	
	/// <summary>
	/// Returns the model resource paths that can be chosen for a zone. Entry 0 is always the
	/// nessuno path, which is what a zero in DressIndexis selects. Zones 0 to 4 yield 34, 13, 19,
	/// 11 and 10 entries; any other zone gets only entry 0.
	/// </summary>
	public static string[] CaricaModelliVestiti(int piZona)
	{
		List<string> tempStr = new List<string>();
		tempStr.Clear();
		// Every zone shares this first entry, and CaricaTexVestiti adds its icon first as well,
		// which keeps the two lists aligned.
		tempStr.Add("vestiti/modelli/nessuno");
		switch(piZona)
		{
		// The order of these adds is the order of the selectable indexes; any entry added, removed
		// or moved must be changed the same way in CaricaTexVestiti, or icons and models stop
		// matching.
		case K_ZONA_TESTA:
			tempStr.Add("vestiti/modelli/capelli_01");
			tempStr.Add("vestiti/modelli/capelli_02");
			tempStr.Add("vestiti/modelli/capelli_03");
			tempStr.Add("vestiti/modelli/capelli_04");
			tempStr.Add("vestiti/modelli/capelli_05");
			tempStr.Add("vestiti/modelli/capelli_06");
			tempStr.Add("vestiti/modelli/cappello_01");
			tempStr.Add("vestiti/modelli/cappello_02");
			tempStr.Add("vestiti/modelli/cappello_03");
			tempStr.Add("vestiti/modelli/cappello_04");
			tempStr.Add("vestiti/modelli/cappello_05");
			tempStr.Add("vestiti/modelli/cappello_06");
			tempStr.Add("vestiti/modelli/cappello_07");
			tempStr.Add("vestiti/modelli/cappello_08");
			tempStr.Add("vestiti/modelli/cappello_09");
			tempStr.Add("vestiti/modelli/cappello_10");
			tempStr.Add("vestiti/modelli/cappello_11");
			tempStr.Add("vestiti/modelli/cappello_12");
			tempStr.Add("vestiti/modelli/cappello_13");
			tempStr.Add("vestiti/modelli/cappello_14");
			tempStr.Add("vestiti/modelli/cappello_15");
			tempStr.Add("vestiti/modelli/cappello_16");
			tempStr.Add("vestiti/modelli/cappello_17");
			tempStr.Add("vestiti/modelli/cappello_18");
			tempStr.Add("vestiti/modelli/cappello_19");
			tempStr.Add("vestiti/modelli/cappello_20");
			tempStr.Add("vestiti/modelli/cappello_21");
			tempStr.Add("vestiti/modelli/cappello_22");
			tempStr.Add("vestiti/modelli/cappello_23");
			tempStr.Add("vestiti/modelli/cappello_24");
			tempStr.Add("vestiti/modelli/cappello_25");
			tempStr.Add("vestiti/modelli/cappello_26");
			tempStr.Add("vestiti/modelli/cappello_27");
				break;
		case K_ZONA_OCCHIALI:
			tempStr.Add("vestiti/modelli/occhiali_01");
			tempStr.Add("vestiti/modelli/occhiali_02");
			tempStr.Add("vestiti/modelli/occhiali_03");
			tempStr.Add("vestiti/modelli/occhiali_04");
			tempStr.Add("vestiti/modelli/occhiali_05");
			tempStr.Add("vestiti/modelli/occhiali_06");
			tempStr.Add("vestiti/modelli/occhiali_07");
			tempStr.Add("vestiti/modelli/occhiali_08");
			tempStr.Add("vestiti/modelli/occhiali_09");
			tempStr.Add("vestiti/modelli/occhiali_10");
			tempStr.Add("vestiti/modelli/occhiali_11");
			tempStr.Add("vestiti/modelli/occhiali_12");
			break;
		case K_ZONA_BAFFI:
			tempStr.Add("vestiti/modelli/baffo_01");
			tempStr.Add("vestiti/modelli/baffo_02");
			tempStr.Add("vestiti/modelli/baffo_03");
			tempStr.Add("vestiti/modelli/baffo_04");
			tempStr.Add("vestiti/modelli/baffo_05");
			tempStr.Add("vestiti/modelli/baffo_06");
			tempStr.Add("vestiti/modelli/baffo_07");
			tempStr.Add("vestiti/modelli/baffo_08");
			tempStr.Add("vestiti/modelli/baffo_09");
			tempStr.Add("vestiti/modelli/baffo_10");
			tempStr.Add("vestiti/modelli/baffo_11");
			tempStr.Add("vestiti/modelli/baffo_12");
			tempStr.Add("vestiti/modelli/baffo_13");
			tempStr.Add("vestiti/modelli/baffo_14");
			// In this zone the naso entries follow the fourteen baffo entries, so they take
			// indexes 15 to 18.
			tempStr.Add("vestiti/modelli/naso_01");
			tempStr.Add("vestiti/modelli/naso_02");
			tempStr.Add("vestiti/modelli/naso_03");
			tempStr.Add("vestiti/modelli/naso_04");
			break;
		case K_ZONA_CODA:
			tempStr.Add("vestiti/modelli/coda_01");
			tempStr.Add("vestiti/modelli/coda_02");
			tempStr.Add("vestiti/modelli/coda_03");
			tempStr.Add("vestiti/modelli/coda_04");
			tempStr.Add("vestiti/modelli/coda_05");
			tempStr.Add("vestiti/modelli/coda_06");
			tempStr.Add("vestiti/modelli/coda_07");
			tempStr.Add("vestiti/modelli/coda_08");
			tempStr.Add("vestiti/modelli/coda_09");
			tempStr.Add("vestiti/modelli/coda_10");
			break;
		case K_ZONA_POLSO:
			tempStr.Add("vestiti/modelli/polso_01");
			tempStr.Add("vestiti/modelli/polso_02");
			tempStr.Add("vestiti/modelli/polso_03");
			tempStr.Add("vestiti/modelli/polso_04");
			tempStr.Add("vestiti/modelli/polso_05");
			tempStr.Add("vestiti/modelli/polso_06");
			tempStr.Add("vestiti/modelli/polso_07");
			tempStr.Add("vestiti/modelli/polso_08");
			tempStr.Add("vestiti/modelli/polso_09");
				break;
		}
		return tempStr.ToArray();
	}
	
	/// <summary>
	/// Returns cloned icon textures for a zone, built entry for entry in the same order and count
	/// as CaricaModelliVestiti, so TexVestiti[z][i] is the icon for PathVestiti[z][i]. An unknown
	/// zone gets only the nessuno icon.
	/// </summary>
	public static Texture[] CaricaTexVestiti(int piZona)
	{
		List<Texture> tx = new List<Texture>();
		tx.Clear();
		// This icon sits at index 0 and matches the nessuno model path at index 0.
		tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/nessuno") as Texture) as Texture);
		
		switch(piZona)
		{
		// This zone gives 34 icons (nessuno, six capelli, 27 cappello), the same count as its
		// model list.
		case K_ZONA_TESTA:
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/capelli_01") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/capelli_02") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/capelli_03") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/capelli_04") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/capelli_05") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/capelli_06") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_01") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_02") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_03") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_04") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_05") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_06") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_07") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_08") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_09") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_10") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_11") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_12") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_13") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_14") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_15") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_16") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_17") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_18") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_19") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_20") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_21") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_22") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_23") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_24") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_25") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_26") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/cappello_27") as Texture) as Texture);
				break;
		case K_ZONA_OCCHIALI:
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/occhiali_01") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/occhiali_02") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/occhiali_03") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/occhiali_04") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/occhiali_05") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/occhiali_06") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/occhiali_07") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/occhiali_08") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/occhiali_09") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/occhiali_10") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/occhiali_11") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/occhiali_12") as Texture) as Texture);
				break;
		case K_ZONA_BAFFI:
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/baffo_01") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/baffo_02") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/baffo_03") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/baffo_04") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/baffo_05") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/baffo_06") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/baffo_07") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/baffo_08") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/baffo_09") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/baffo_10") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/baffo_11") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/baffo_12") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/baffo_13") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/baffo_14") as Texture) as Texture);
			// Keeps the same baffo-then-naso order as the model list, with the naso icons at
			// indexes 15 to 18.
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/naso_01") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/naso_02") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/naso_03") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/naso_04") as Texture) as Texture);
			break;
		case K_ZONA_CODA:
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/coda_01") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/coda_02") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/coda_03") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/coda_04") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/coda_05") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/coda_06") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/coda_07") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/coda_08") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/coda_09") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/coda_10") as Texture) as Texture);
			break;
		case K_ZONA_POLSO:
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/polso_01") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/polso_02") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/polso_03") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/polso_04") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/polso_05") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/polso_06") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/polso_07") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/polso_08") as Texture) as Texture);
			tx.Add(Instantiate(Resources.Load("vestiti/iconevestiti/polso_09") as Texture) as Texture);
				break;
		}
		
		return tx.ToArray();
	}
}
