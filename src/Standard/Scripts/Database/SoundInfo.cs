/*
 * Holds the music and effects volume settings and persists them as float keys "music" and "fx"
 * through the inherited save and load sessions, in the file named by ProfileName. checkfile writes
 * the defaults when no file exists yet, so a later Load has a file to read.
 */
using UnityEngine;
using System.IO;


public class SoundInfo : SecureSaveFile
{
    public float music;
    public float fx;

    public const float DEFAULT_MUSIC = -4.0f;
    public const float DEFAULT_FX = 0.0f;

    public const float DEFAULT_MUTEMUSIC = -70.0f;
    public const float DEFAULT_MUTEFX = -70.0f;


    public string ProfileName = "soundsetting";



    public void SetDefaultValue()
    {
        music = DEFAULT_MUSIC;
        fx = DEFAULT_FX;
    }
    public void checkfile()
    {
        // The path is built the same way as in EndSave, so this checks the exact file that Save
        // writes.
        if (!File.Exists(Application.persistentDataPath + "/" + ProfileName))
        {
            SetDefaultValue();
            Save();
        }
    }

    public void Save()
    {

        BeginSave(ProfileName);
        SaveFloat("music", music);
        SaveFloat("fx", fx);

        EndSave();
    }

    public void Load()
    {
        BeginLoad(ProfileName);
        music = LoadFloat("music");
        fx = LoadFloat("fx");
        EndLoad();
    }
}
