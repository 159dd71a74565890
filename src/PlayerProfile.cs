/*
 * Saves and loads the player's profile and config as XML files, keeping the current copies in
 * static fields. On the Windows editor the files sit under Application.dataPath; on every other
 * platform, the macOS editor included, they sit under Application.persistentDataPath. A load
 * replaces the static object with the file's contents, or with fresh defaults when the file does
 * not exist. A save writes the current static object over the file.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;

public static class SaveManager {
    /// <summary>
    /// This initializer runs the PlayerProfile constructor, which reads GameManager.instance, so
    /// GameManager must be set up before SaveManager is first used.
    /// </summary>
    public static PlayerProfile MyProfile = new PlayerProfile();
    public static PlayerConfig MyConfig = new PlayerConfig();

    public static void LoadProfile() {
        if(Application.platform == RuntimePlatform.WindowsEditor) {
            if (File.Exists(Application.dataPath + "/PlayerProfile.dat")) {
                // XmlSerializer writes XML despite the .dat extension; it needs the public
                // parameterless constructor and the public read/write properties of the class.
                XmlSerializer bf = new XmlSerializer(typeof(PlayerProfile));
                FileStream file = File.Open(Application.dataPath + "/PlayerProfile.dat", FileMode.Open);
                // The finally closes the stream even when the XML is invalid; the exception still
                // propagates and MyProfile keeps its previous value.
                try { MyProfile = (PlayerProfile) bf.Deserialize(file); } finally { file.Close(); }
            } else {
                MyProfile = new PlayerProfile();
            }
        } else {
            if (File.Exists(Application.persistentDataPath + "/PlayerProfile.dat")) {
                XmlSerializer bf = new XmlSerializer(typeof(PlayerProfile));
                FileStream file = File.Open(Application.persistentDataPath + "/PlayerProfile.dat", FileMode.Open);
                try { MyProfile = (PlayerProfile) bf.Deserialize(file); } finally { file.Close(); }
            } else {
                MyProfile = new PlayerProfile();
            }
        }
    }
    public static void SaveProfile() {
        if(Application.platform == RuntimePlatform.WindowsEditor) {
            XmlSerializer bf = new XmlSerializer(typeof(PlayerProfile));
            // File.Create truncates an existing file, so the previous save is replaced completely.
            FileStream file = File.Create(Application.dataPath + "/PlayerProfile.dat");
            bf.Serialize(file, MyProfile);
            file.Close();
        } else {
            XmlSerializer bf = new XmlSerializer(typeof(PlayerProfile));
            FileStream file = File.Create(Application.persistentDataPath + "/PlayerProfile.dat");
            bf.Serialize(file, MyProfile);
            file.Close();
        }
    }

    /// <summary>
    /// Same path choice and fallback as LoadProfile, applied to PlayerConfig.
    /// </summary>
    public static void LoadConfig() {
        if (Application.platform == RuntimePlatform.WindowsEditor) {
            if (File.Exists(Application.dataPath + "/PlayerConfig.dat")) {
                XmlSerializer bf = new XmlSerializer(typeof(PlayerConfig));
                FileStream file = File.Open(Application.dataPath + "/PlayerConfig.dat", FileMode.Open);
                try { MyConfig = (PlayerConfig) bf.Deserialize(file); } finally { file.Close(); }
            } else {
                MyConfig = new PlayerConfig();
            }
        } else {
            if (File.Exists(Application.persistentDataPath + "/PlayerConfig.dat")) {
                XmlSerializer bf = new XmlSerializer(typeof(PlayerConfig));
                FileStream file = File.Open(Application.persistentDataPath + "/PlayerConfig.dat", FileMode.Open);
                try { MyConfig = (PlayerConfig) bf.Deserialize(file); } finally { file.Close(); }
            } else {
                MyConfig = new PlayerConfig();
            }
        }
    }

    public static void SaveConfig() {
        if(Application.platform == RuntimePlatform.WindowsEditor) {
            XmlSerializer bf = new XmlSerializer(typeof(PlayerConfig));
            FileStream file = File.Create(Application.dataPath + "/PlayerConfig.dat");
            bf.Serialize(file, MyConfig);
            file.Close();
        } else {
            XmlSerializer bf = new XmlSerializer(typeof(PlayerConfig));
            FileStream file = File.Create(Application.persistentDataPath + "/PlayerConfig.dat");
            bf.Serialize(file, MyConfig);
            file.Close();
        }
    }
}

/// <summary>
/// XmlSerializer builds this with the constructor below, so any element missing from an older file
/// keeps these defaults.
/// </summary>
[Serializable]
public class PlayerProfile {
    public PlayerProfile() {
        BestScore = 0;
        Exp = 0;
        MaxExp = 1000;
        Level = 1;
        Coin = 0;
        // The array length comes from GameManager, and writing Items[0] needs NUMBER_OF_ITEMS to
        // be at least 1.
        Items = new int[GameManager.instance.NUMBER_OF_ITEMS];
        Items[0] = 1;
    }
    public int BestScore { get; set; }
    public int Exp { get; set; }
    public int MaxExp { get; set; }
    public int Level { get; set; }
    public int Coin { get; set; }
    public int[] Items { get; set; }
}
[Serializable]
public class PlayerConfig {
    public PlayerConfig() {
        // Used both for a first run and for any volume element missing from a saved config.
        VolumeBGM = 0.5f;
        VolumeSFX = 0.5f;
    }

    public float VolumeBGM { get; set; }
    public float VolumeSFX { get; set; }
}
