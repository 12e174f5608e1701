/*
 * Appends semicolon-separated statistics lines to testing.log in Application.persistentDataPath.
 * Every WriteLog overload opens the file for appending, writes its fields, a local timestamp and
 * CRLF as UTF-8, then closes it. The K_ constants supply the header field. StatOff creates a
 * separate testing.exclude marker and StatOn removes it. ResetTestingFile, GetStatLog and the
 * Exist methods delete, read or test these two files.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class LorviLiaStatisticsController
{
    private static string tfilename = "testing.log";
    public static bool StatEnabled;
    private static string excludefilename = "testing.exclude";
    public static void ResetTestingFile()
    {
        if (File.Exists(Application.persistentDataPath + "/" + tfilename))
        {
            File.Delete(Application.persistentDataPath + "/" + tfilename);
        }
    }

    public static void WriteLog(string piHead, int piNumPlayer)
    {
        // FileMode.Append creates the file when it is missing and writes at its end, so each call
        // adds exactly one line.
        FileStream f = new FileStream(Application.persistentDataPath + "/" + tfilename, FileMode.Append);
        string s;
        // For example WriteLog(K_START_GAME, 2) writes "SG;2;" and then the timestamp; in this
        // custom format "/" becomes the current culture's date separator.
        s = string.Format("{0};{1};{2:dd/MM/yyyy HH:mm:ss}\r\n", piHead, piNumPlayer, System.DateTime.Now); ;
        byte[] b = UTF8Encoding.UTF8.GetBytes(s);
        f.Write(b, 0, b.Length);
        f.Close();
    }

    public static void WriteLog(string piHead, int piLevel, int piLife, int piCoin, long piScore)
    {
        FileStream f = new FileStream(Application.persistentDataPath + "/" + tfilename, FileMode.Append);
        string s;
        // WriteLog(K_COIN, 3, 2, 15, 1200L) yields "COIN;3;2;15;1200;" followed by the timestamp.
        s = string.Format("{0};{1};{2};{3};{4};{5:dd/MM/yyyy HH:mm:ss}\r\n", piHead, piLevel, piLife, piCoin, piScore, System.DateTime.Now);
        byte[] b = UTF8Encoding.UTF8.GetBytes(s);
        f.Write(b, 0, b.Length);
        f.Close();
    }

    public static void WriteLog(string piHead, int piLevel, int piLife, int piCoin, long piScore, int piEnemyCount)
    {
        FileStream f = new FileStream(Application.persistentDataPath + "/" + tfilename, FileMode.Append);
        string s;
        // The seven values are passed as an explicit object array to the params overload of
        // string.Format.
        s = string.Format("{0};{1};{2};{3};{4};{5};{6:dd/MM/yyyy HH:mm:ss}\r\n", new object[]{ piHead, piLevel, piLife, piCoin, piScore, piEnemyCount, System.DateTime.Now});
        byte[] b = UTF8Encoding.UTF8.GetBytes(s);
        f.Write(b, 0, b.Length);
        f.Close();
    }

    public static void WriteLog(string piHead)
    {
        FileStream f = new FileStream(Application.persistentDataPath + "/" + tfilename, FileMode.Append);
        string s;
        s = string.Format("{0};{1:dd/MM/yyyy HH:mm:ss}\r\n", piHead, System.DateTime.Now);
        byte[] b = UTF8Encoding.UTF8.GetBytes(s);
        f.Write(b, 0, b.Length);
        f.Close();
    }

    public const string K_START_GAME 	= "SG";
    public const string K_END_GAME 		= "EG";
    public const string K_START_LEVEL 	= "SL";
    public const string K_END_LEVEL 	= "EL";
    public const string K_COIN 			= "COIN";
    public const string K_LIFEUP 		= "LIFE+";
    public const string K_DAMAGE 		= "DAMAGE";
    public const string K_FALL 			= "FALL";
    public const string K_SURPRISE 		= "SURPRISE";
    public const string K_SCRITTA 		= "SCRITTA";
    public const string K_DIE 			= "DIE";

    public static void StatOff()
    {
        // An existing marker is left untouched; only the file's presence matters to
        // ExistExcludeFile, not its text.
        if (!File.Exists(Application.persistentDataPath + "/" + excludefilename))
        {
            File.WriteAllText(Application.persistentDataPath + "/" + excludefilename, "exclude", UTF8Encoding.UTF8);
        }
    }

    public static void StatOn()
    {
        // Calling StatOn when no marker exists does nothing.
        if (File.Exists(Application.persistentDataPath + "/" + excludefilename))
        {
            File.Delete(Application.persistentDataPath + "/" + excludefilename);
        }
    }

    public static byte[] GetStatLog()
    {
        if (File.Exists(Application.persistentDataPath + "/" + tfilename))
        {
            return File.ReadAllBytes(Application.persistentDataPath + "/" + tfilename);
        }
        // Callers get null, not an empty array, when no log file exists.
        return null;
    }

    public static bool ExistTestingFile()
    {
        if (File.Exists(Application.persistentDataPath + "/" + tfilename))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool ExistExcludeFile()
    {
        if (File.Exists(Application.persistentDataPath + "/" + excludefilename))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
