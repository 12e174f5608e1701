/*
 * Collects key/value pairs in a Boomlagoon JSON object and writes them as a single UTF-8 JSON text
 * file under Unity's persistent data path, or reads such a file back and answers typed lookups by
 * key. Calls follow a session order: BeginSave, then any Save calls, then EndSave; or BeginLoad,
 * then any Load calls, then EndLoad. Both Begin methods set FileName and replace the shared
 * buffer, and both End methods set it to null, so Save or Load calls outside a session would
 * throw. Lists are flattened into a count key plus one key per index.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Text;

public class SecureSaveFile : MonoBehaviour
{
    private JSONObject jsonbuffer;
    private string mFileName;
    public string FileName { get { return mFileName; } set { mFileName = value; } }

    public void BeginSave(string piFileName)
    {
        FileName = piFileName;
        jsonbuffer = new JSONObject();
    }
    public void SaveInt(string piKey, int piValue)
    {
        jsonbuffer.Add(piKey, piValue);
    }
    public void SaveFloat(string piKey, float piValue)
    {
        jsonbuffer.Add(piKey, piValue);
    }
    public void SaveLong(string piKey, long piValue)
    {
        jsonbuffer.Add(piKey, piValue);
    }
    public void SaveString(string piKey, string piValue)
    {
        jsonbuffer.Add(piKey, piValue);
    }
    public void SaveBoolean(string piKey, bool piValue)
    {
        jsonbuffer.Add(piKey, piValue);
    }
    public void SaveIntList(string piKey, List<int> piLista)
    {
        // A list is stored as a count entry plus one entry per index, so key "scores" with [5, 9]
        // becomes scores_count = 2, scores_0 = 5 and scores_1 = 9.
        jsonbuffer.Add(piKey + "_count", piLista.Count);
        for (int i = 0; i < piLista.Count; i++)
        {
            jsonbuffer.Add(piKey + "_" + i.ToString(), piLista[i]);
        }
    }
    public void SaveStringList(string piKey, List<string> piLista)
    {
        jsonbuffer.Add(piKey + "_count", piLista.Count);
        for (int i = 0; i < piLista.Count; i++)
        {
            jsonbuffer.Add(piKey + "_" + i.ToString(), piLista[i]);
        }
    }
    public void EndSave()
    {
        string filename = Application.persistentDataPath + "/" + FileName;
        // Removes any earlier file at this path before the new JSON text is written.
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }
        File.WriteAllText(Application.persistentDataPath + "/" + FileName, jsonbuffer.ToString(), Encoding.UTF8);
        // Drops the buffer, so another BeginSave is needed before more Save calls.
        jsonbuffer = null;
    }
    public void BeginLoad(string piFilename)
    {
        FileName = piFilename;
        // Reads the whole file at once, and ReadAllText throws if it does not exist, which is why
        // SoundInfo.checkfile creates it first.
        string jsonstring = File.ReadAllText(Application.persistentDataPath + "/" + FileName, Encoding.UTF8);
        jsonbuffer = JSONObject.Parse(jsonstring);
    }
    public int LoadInt(string piKey)
    {
        // JSON numbers come back as double and are cast here, so a stored 2.7 loads as 2.
        return (int)jsonbuffer.GetNumber(piKey);
    }
    public float LoadFloat(string piKey)
    {
        return (float)jsonbuffer.GetNumber(piKey);
    }
    public long LoadLong(string piKey)
    {
        return (long)jsonbuffer.GetNumber(piKey);
    }
    public string LoadString(string piKey)
    {
        return jsonbuffer.GetString(piKey);
    }
    public bool LoadBoolean(string piKey)
    {
        return jsonbuffer.GetBoolean(piKey);
    }
    public List<int> LoadIntList(string piKey)
    {
        List<int> pilist = new List<int>();
        // The count entry written by SaveIntList decides how many indexed keys are read,
        // rebuilding the list in index order.
        int count = (int)jsonbuffer.GetNumber(piKey + "_count");
        for (int i = 0; i < count; i++)
        {
            pilist.Add((int)jsonbuffer.GetNumber(piKey + "_" + i.ToString()));
        }
        return pilist;
    }
    public List<string> LoadStringList(string piKey)
    {
        List<string> pilist = new List<string>();
        int count = (int)jsonbuffer.GetNumber(piKey + "_count");
        for (int i = 0; i < count; i++)
        {
            pilist.Add(jsonbuffer.GetString(piKey + "_" + i.ToString()));
        }
        return pilist;
    }
    public void EndLoad()
    {
        jsonbuffer = null;
    }

}
