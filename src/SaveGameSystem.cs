using System.IO;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Keeps the save as JSON (Newtonsoft, so dictionaries, the gift queue and the JsonProperty
/// names are kept) in a file under Application.persistentDataPath.
/// </summary>
public static class SaveGameSystem
{
    public static bool DoesSaveGameExist(string name)
    {
        return File.Exists(GetSavePath(name));
    }

    /// <summary>
    /// Reads the save, or null when it does not exist. No backup is kept, so fromBackup reads the
    /// save as well.
    /// </summary>
    public static SaveGame LoadGame(string name, bool fromBackup)
    {
        string path = GetSavePath(name);
        if (!File.Exists(path))
        {
            return null;
        }
        // Filled in without SaveGame's constructor, so a key that an older save lacks stays null
        // and Bootstrap fills it in or migrates it.
        SaveGame saveGame = (SaveGame)RuntimeHelpers.GetUninitializedObject(typeof(SaveGame));
        JsonConvert.PopulateObject(File.ReadAllText(path), saveGame);
        return saveGame;
    }

    /// <summary>
    /// Writes the save. No backup is kept, whatever doBackup says.
    /// </summary>
    public static void SaveGame(SaveGame saveGame, string name, bool doBackup)
    {
        File.WriteAllText(GetSavePath(name), JsonConvert.SerializeObject(saveGame));
    }

    private static string GetSavePath(string name)
    {
        return Path.Combine(Application.persistentDataPath, name + ".sav");
    }
}
