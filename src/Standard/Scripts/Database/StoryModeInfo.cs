/*
 * Holds one story-mode save slot's progress as public fields and moves them to and from disk
 * through the SecureSaveFile base. Save writes each field under its own key between BeginSave and
 * EndSave, and Load reads the same keys back between BeginLoad and EndLoad. Both work on the file
 * named ProfileName + currentslot, so currentslot must be set before either is called. checkfile
 * switches currentslot for a while to create default files for missing slots, then puts it back.
 * LoadBuffer and SaveBuffer move the raw bytes of that same file, and SaveBuffer reloads the
 * fields afterwards.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

// A story mode save slot ("a", "b" or "c"): the GameInfo of a game with the date it was saved.
// Each slot is its own file, ProfileName + currentslot, under Application.persistentDataPath.
public class StoryModeInfo : SecureSaveFile
{
    public int life;
    public long score;
    public int letters;
    public int level;
    public int powerup;
    public int coin;
    public int fastcooldown;
    /// <summary>
    /// Starts at -1 here and in SetDefaultValue, so a new instance and a reset slot agree; keep the
    /// two in step when changing it.
    /// </summary>
    public int bubblecounter = -1;
    public int bubblecolor;
    public long bubblepointmultiplier = 1;
    public bool luckyquadrifoglio;
    public bool luckyferrodicavallo;
    public int currentarealoader;
    public List<string> moneteraccolte;
    public List<string> nemiciuccisi;
    public List<string> zonefruttaesplose;
    public List<string> oggettiesplosi;
    public int FruitCollected;
    public int CoinCollected;
    public int EnemyKilled;

    public string currentslot = "a";

    //data di salvataggio, yyyy -1 se lo slot non e' mai stato salvato
    public int yyyy = -1;
    public int mm;
    public int dd;
    public int hh;
    public int mi;
    public int ss;

    public string ProfileName = "storymode";

    private static readonly string[] Slots = new string[] { "a", "b", "c" };

    /// <summary>
    /// Resets every field except currentslot and ProfileName, including the date, so the slot reads
    /// as never saved (yyyy -1) until SetDate is called and the slot is saved again.
    /// </summary>
    public void SetDefaultValue()
    {
        life = GameInfo.TOTAL_LIFE_LOCAL;
        score = 0;
        letters = 0;
        level = 0;
        powerup = 0;
        coin = 0;
        fastcooldown = 0;
        bubblecounter = -1;
        bubblecolor = NetworkGameController.COLOR_WHITE;
        bubblepointmultiplier = 1;
        luckyquadrifoglio = false;
        luckyferrodicavallo = false;
        currentarealoader = 0;
        // New lists rather than Clear, so a list read from these fields before the reset keeps its
        // contents.
        moneteraccolte = new List<string>();
        nemiciuccisi = new List<string>();
        zonefruttaesplose = new List<string>();
        oggettiesplosi = new List<string>();
        FruitCollected = 0;
        CoinCollected = 0;
        EnemyKilled = 0;
        yyyy = -1;
        mm = 0;
        dd = 0;
        hh = 0;
        mi = 0;
        ss = 0;
    }

    // Ogni slot senza file ne riceve uno nuovo (SlotController controlla prima di scegliere lo slot)
    public void checkfile()
    {
        string slotcorrente = currentslot;
        foreach (string slot in Slots)
        {
            if (!File.Exists(Application.persistentDataPath + "/" + ProfileName + slot))
            {
                currentslot = slot;
                SetDefaultValue();
                Save();
            }
        }
        currentslot = slotcorrente;
    }

    /// <summary>
    /// Only copies the parts of the date into the fields; Save does not call it, so the date has to
    /// be set before Save for the file to carry it.
    /// </summary>
    public void SetDate(DateTime pidate)
    {
        yyyy = pidate.Year;
        mm = pidate.Month;
        dd = pidate.Day;
        hh = pidate.Hour;
        mi = pidate.Minute;
        ss = pidate.Second;
    }

    public void Save()
    {
        // Each key here has a matching Load call with the same name and kind (SaveLong with
        // LoadLong, and so on); a new field needs both, or it is lost or read wrongly.
        BeginSave(ProfileName + currentslot);
        SaveInt("life", life);
        SaveLong("score", score);
        SaveInt("letters", letters);
        SaveInt("level", level);
        SaveInt("powerup", powerup);
        SaveInt("coin", coin);
        SaveInt("fastcooldown", fastcooldown);
        SaveInt("bubblecounter", bubblecounter);
        SaveInt("bubblecolor", bubblecolor);
        SaveLong("bubblepointmultiplier", bubblepointmultiplier);
        SaveBoolean("luckyquadrifoglio", luckyquadrifoglio);
        SaveBoolean("luckyferrodicavallo", luckyferrodicavallo);
        SaveInt("currentarealoader", currentarealoader);
        SaveStringList("moneteraccolte", moneteraccolte);
        SaveStringList("nemiciuccisi", nemiciuccisi);
        SaveStringList("zonefruttaesplose", zonefruttaesplose);
        SaveStringList("oggettiesplosi", oggettiesplosi);
        SaveInt("FruitCollected", FruitCollected);
        SaveInt("CoinCollected", CoinCollected);
        SaveInt("EnemyKilled", EnemyKilled);
        SaveInt("yyyy", yyyy);
        SaveInt("mm", mm);
        SaveInt("dd", dd);
        SaveInt("hh", hh);
        SaveInt("mi", mi);
        SaveInt("ss", ss);
        EndSave();
    }

    public void Load()
    {
        BeginLoad(ProfileName + currentslot);
        life = LoadInt("life");
        score = LoadLong("score");
        letters = LoadInt("letters");
        level = LoadInt("level");
        powerup = LoadInt("powerup");
        coin = LoadInt("coin");
        fastcooldown = LoadInt("fastcooldown");
        bubblecounter = LoadInt("bubblecounter");
        bubblecolor = LoadInt("bubblecolor");
        bubblepointmultiplier = LoadLong("bubblepointmultiplier");
        luckyquadrifoglio = LoadBoolean("luckyquadrifoglio");
        luckyferrodicavallo = LoadBoolean("luckyferrodicavallo");
        currentarealoader = LoadInt("currentarealoader");
        moneteraccolte = LoadStringList("moneteraccolte");
        nemiciuccisi = LoadStringList("nemiciuccisi");
        zonefruttaesplose = LoadStringList("zonefruttaesplose");
        oggettiesplosi = LoadStringList("oggettiesplosi");
        FruitCollected = LoadInt("FruitCollected");
        CoinCollected = LoadInt("CoinCollected");
        EnemyKilled = LoadInt("EnemyKilled");
        yyyy = LoadInt("yyyy");
        mm = LoadInt("mm");
        dd = LoadInt("dd");
        hh = LoadInt("hh");
        mi = LoadInt("mi");
        ss = LoadInt("ss");
        EndLoad();
    }

    // I byte del file dello slot corrente, come li invia la sincronizzazione cloud
    public byte[] LoadBuffer()
    {
        // Uses the same path that checkfile tests; File.ReadAllBytes throws if the current slot
        // has no file yet.
        return File.ReadAllBytes(Application.persistentDataPath + "/" + ProfileName + currentslot);
    }

    // Scrive il file dello slot corrente con i byte ricevuti dal cloud e lo ricarica
    public void SaveBuffer(byte[] pibuffer)
    {
        // Load runs right after the write so the fields hold what the received bytes contain, not
        // the values from before.
        File.WriteAllBytes(Application.persistentDataPath + "/" + ProfileName + currentslot, pibuffer);
        Load();
    }
}
