/// <summary>
/// Serializable so that JsonUtility can write its one string field, which starts out empty.
/// </summary>
[System.Serializable]
public class KeychainData
{
    public string DeviceUniqueID = string.Empty;
}
