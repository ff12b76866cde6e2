using System;

public class IdUtil
{
    /// <summary>
    /// The device's id, kept in the keychain so it survives a reinstall: the stored one if there
    /// is one, else the Android id (a new random id if the device gives none), stored back.
    /// </summary>
    public static string GetUniqueId()
    {
        KeychainData keychainData = KeychainSystem.LoadSave();
        if (string.IsNullOrEmpty(keychainData.DeviceUniqueID))
        {
            string id = AndroidUtil.GetAndroidId();
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString("N");
            }
            keychainData.DeviceUniqueID = id;
            KeychainSystem.SaveData(keychainData);
        }
        return keychainData.DeviceUniqueID;
    }
}
