/// <summary>
/// A ResponseBase result that adds only the ProductID of a receipt.
/// </summary>
public class AddInAppReceiptResponse : ResponseBase
{
    public string ProductID;
}
