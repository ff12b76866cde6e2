/*
 * Stores a KeychainData as JSON under a fixed keychain key through KeyChainBinding and loads it
 * back. When nothing is found, it creates a fresh empty record and saves it.
 */
using UnityEngine;

public class KeychainSystem
{
    public static void SaveData(KeychainData keychainData)
    {
        string json = JsonUtility.ToJson(keychainData);
        KeyChainBinding.SetKeyChainData("SlettersKeychain", json);
    }

    public static KeychainData LoadSave()
    {
        string device;
        string json;

        KeyChainBinding.GetKeyChainData(out device, out json);

        // An empty device value counts as no stored record; in that case the json output is
        // ignored and the new default is persisted before it is returned.
        if (string.IsNullOrEmpty(device))
        {
            KeychainData newData = new KeychainData();
            SaveData(newData);
            return newData;
        }

        return JsonUtility.FromJson<KeychainData>(json);
    }

    public static void DeleteKeychainData()
    {
        KeyChainBinding.DeleteKeyChainData();
    }
}
