/*
 * Static helpers for a networked game: converting touch coordinates to a screen-centred frame,
 * making random numeric passwords and phonetic room names, deriving a short code from an MD5 hash,
 * and mapping indexes to enemy prefab names and player colours. No state is kept between calls.
 */
using System;
using System.Text;
using UnityEngine;

public class BubbleUtility : MonoBehaviour
{
	/// <summary>
	/// Moves the origin to the screen centre; with a 1920×1080 screen, touch (100, 50) becomes
	/// (-860, -490). Half sizes are truncated, so a 1081-pixel height subtracts 540.
	/// </summary>
	public static Vector2 TouchToNGUI( Vector2 piVector )
	{
		return new Vector2( piVector.x - (int)( Screen.width * 0.5f ), piVector.y - (int)( Screen.height * 0.5f ) );
	}
	
	
	public static string GenerateRoomPassword(int pilen)
	{
		string r = string.Empty;
		System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create();
		byte[] buf = new byte[1];
		for (int i=0; i < pilen;i++) {
			// Bytes 252 to 255 are rejected because 252 is 9 × 28, so the remaining values spread
			// evenly over nine digits.
			do { rng.GetBytes(buf); } while (buf[0] >= 252);
			// Digits run 1 to 9, so the password never contains 0; a length of 0 gives an empty
			// string.
			r+= (buf[0] % 9 + 1).ToString();
		}
		return r;
	}
	
	public static string GenerateRandomRoomName()
	{
		string r;
		// Int Range excludes 123, so the character is a lowercase letter 'a' to 'z'.
		char c = (char)UnityEngine.Random.Range(97,123);
		// Gives a word plus five digits, e.g. 'k' gives "kilo48213".
		r = CharToWord(c) + GenerateRoomPassword(5);;
		return r;
	}
	
	/// <summary>
	/// Returns the 32-character lowercase hex MD5 of the UTF-8 bytes.
	/// </summary>
	static public string GetMd5Hash(string input)
	{
	    using (System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create())
	    {
	        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

	        // Create a new Stringbuilder to collect the bytes
	        // and create a string.
	        System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();

	        // Loop through each byte of the hashed data 
	        // and format each one as a hexadecimal string.
	        for (int i = 0; i < data.Length; i++)
	        {
	            sBuilder.Append(data[i].ToString("x2"));
	        }

	        // Return the hexadecimal string.
	        return sBuilder.ToString();
	    }
	}
	
	static public string EncryptRoom(string input)
	{
		string s = GetMd5Hash(input);
		// Takes hex characters 3, 13, 15 and 9 in that order, so the same input always yields the
		// same four-character code.
		char[] c = {s[3],s[13],s[15],s[9]};
		return new string(c);
	}
	
	/// <summary>
	/// Indexes outside 0 to 28 return an empty string.
	/// </summary>
	static public string GetEnemyPrefabName(int piIndex)
	{
		string s = String.Empty;
		switch (piIndex) {
		case 0: s = "granchio";
			break;
		case 1: s = "tamburo";
			break;
		case 2: s = "carnivora";
			break;
		case 3: s = "cupcake";
			break;
		case 4: s = "forno";
			break;
		case 5: s = "fruste";
			break;
		case 6: s = "zucca";
			break;
		case 7: s = "fantasma";
			break;
		case 8: s = "cappello";
			break;
		case 9: s = "console";
			break;
		case 10: s = "discovolante";
			break;
		case 11: s = "joystick";
			break;
		case 12: s = "robottino";
			break;
		case 13: s = "telefono";
			break;
		case 14: s = "trottola";
			break;
		case 15: s = "missile";
			break;
		case 16: s = "robot";
			break;
		case 17: s = "ufo";
			break;
		case 18: s = "elmetto";
			break;
		case 19: s = "tnt";
			break;
		case 20: s = "vagone";
			break;
		case 21: s = "statuina";
			break;
		case 22: s = "teiera";
			break;
		case 23: s = "zoccoli";
			break;
		case 24: s = "barile";
			break;
		case 25: s = "cactus";
			break;
		case 26: s = "stivali";
			break;
		case 27: s = "nuvolabianca";
			break;
		case 28: s = "nuvolagrigia";
			break;
		}
		return s;
	}
	
	/// <summary>
	/// Ids other than 1, 2 and 3, including 0, get red.
	/// </summary>
	static public Color GetPlayerColor(int piPlayerId)
	{
		Color c = Color.red;
		switch (piPlayerId)  {
		case 1: c = Color.yellow;
				break;
		case 2: c = new Color(0,0.549f,0);
				break;
		case 3: c = Color.blue;
				break;
		}
		return c;
	}

	/// <summary>
	/// Maps a lowercase letter to its NATO phonetic word; any other character gives "alfa".
	/// </summary>
	public static string CharToWord(char piChar)
	{
		string r  = string.Empty;
		switch (piChar)
		{
			case 'a': r="alfa";
					break;
			case 'b': r="bravo";
					break;
			case 'c': r="charlie";
					break;
			case 'd': r="delta";
					break;
			case 'e': r="echo";
					break;
			case 'f': r="foxtrot";
					break;
			case 'g': r="golf";
					break;
			case 'h': r="hotel";
					break;
			case 'i': r="india";
					break;
			case 'j': r="juliet";
					break;
			case 'k': r="kilo";
					break;
			case 'l': r="lima";
					break;
			case 'm': r="mike";
					break;
			case 'n': r="november";
					break;
			case 'o': r="oscar";
					break;
			case 'p': r="papa";
					break;
			case 'q': r="quebec";
					break;
			case 'r': r="romeo";
					break;
			case 's': r="sierra";
					break;
			case 't': r="tango";
					break;
			case 'u': r="uniform";
					break;
			case 'v': r="victor";
					break;
			case 'w': r="whiskey";
					break;
			case 'x': r="xray";
					break;
			case 'y': r="yankee";
					break;
			case 'z': r="zulu";
					break;
			default: r="alfa";
					break;
		}
		return r;
	}
	
}
