// Stand-in for the KeyChainBinding plug-in (iOS keychain access): one record kept in keychain.json under Application.persistentDataPath.
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class KeyChainBinding
{
    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "keychain.json"); }
    }

    public static void SetKeyChainData(string device, string json)
    {
        JObject record = new JObject();
        record["device"] = device;
        record["json"] = json;
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, record.ToString());
    }

    /// <summary>Both come back null when nothing is stored.</summary>
    public static void GetKeyChainData(out string device, out string json)
    {
        device = null;
        json = null;
        if (!File.Exists(FilePath))
        {
            return;
        }
        JObject record = JObject.Parse(File.ReadAllText(FilePath));
        device = (string)record["device"];
        json = (string)record["json"];
    }

    public static void DeleteKeyChainData()
    {
        if (File.Exists(FilePath))
        {
            File.Delete(FilePath);
        }
    }
}
