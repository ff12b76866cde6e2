public class IdUtil
{
    /// <summary>
    /// The device's id, kept in the keychain so it survives a reinstall: the stored one if there
    /// is one, else the Android id, stored back.
    /// </summary>
    public static string GetUniqueId()
    {
        KeychainData keychainData = KeychainSystem.LoadSave();
        if (string.IsNullOrEmpty(keychainData.DeviceUniqueID))
        {
            keychainData.DeviceUniqueID = AndroidUtil.GetAndroidId();
            KeychainSystem.SaveData(keychainData);
        }
        return keychainData.DeviceUniqueID;
    }
}
