// Stand-in for the game's server: the JSON bodies its API reads and writes, by the client's field names.
internal class ResponseCode
{
    public string Code;
}

/// <summary>
/// Fields every answer carries; the client trusts an answer only when ResponseMessage is "SUCCESS".
/// </summary>
internal class ResponseBase
{
    public ResponseCode ResponseCode;

    public string ResponseMessage;
}

internal class LevelRequest
{
    public long Level;
}

internal class LevelResponse : ResponseBase
{
    public long Players;
}

internal class PlayerRequest
{
    public string SocialPlatformID;
}

internal class SessionRequest
{
    public string SocialPlatformID;
}

internal class SessionResponse : ResponseBase
{
    public string Token;
}

internal class SaveGameRequest
{
    public string SaveGame;
}

internal class SaveGameResponse : ResponseBase
{
    public string SaveGame;
}

internal class TimeStampResponse : ResponseBase
{
    public string Now;
}

internal class LevelUserStatisticRequest
{
    public long LevelID;

    public string PlayerID;
}

internal class AddInAppPurchaseRequest
{
    public string Receipt;
}

internal class AddInAppReceiptResponse : ResponseBase
{
    public string ProductID;
}

/// <summary>
/// The store stand-in's receipt: Unity IAP's shape, Payload a JSON string of its own.
/// </summary>
internal class StoreReceipt
{
    public string Store;

    public string Payload;
}

internal class StoreReceiptPayload
{
    public string productId;

    public string bundleId;
}
