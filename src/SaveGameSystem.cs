using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Keeps the save as JSON (Newtonsoft, so dictionaries, the gift queue and the JsonProperty
/// names are kept) in a file under Application.persistentDataPath, with an optional backup copy.
/// </summary>
public static class SaveGameSystem
{
    public static bool DoesSaveGameExist(string name)
    {
        return File.Exists(GetSavePath(name));
    }

    /// <summary>
    /// Reads the save, or with fromBackup the copy that the last SaveGame with doBackup kept.
    /// Null when that file does not exist.
    /// </summary>
    public static SaveGame LoadGame(string name, bool fromBackup)
    {
        string path = fromBackup ? GetBackupPath(name) : GetSavePath(name);
        if (!File.Exists(path))
        {
            return null;
        }
        return JsonConvert.DeserializeObject<SaveGame>(File.ReadAllText(path));
    }

    /// <summary>
    /// Writes the save; with doBackup the previous file is first kept as the backup copy.
    /// </summary>
    public static void SaveGame(SaveGame saveGame, string name, bool doBackup)
    {
        string path = GetSavePath(name);
        Directory.CreateDirectory(Application.persistentDataPath);
        if (doBackup && File.Exists(path))
        {
            File.Copy(path, GetBackupPath(name), true);
        }
        // Written beside the save and then moved over it, so a failed write leaves the old save.
        string temporaryPath = path + ".tmp";
        File.WriteAllText(temporaryPath, JsonConvert.SerializeObject(saveGame));
        File.Move(temporaryPath, path, true);
    }

    private static string GetSavePath(string name)
    {
        return Path.Combine(Application.persistentDataPath, name + ".sav");
    }

    private static string GetBackupPath(string name)
    {
        return GetSavePath(name) + ".bak";
    }
}
