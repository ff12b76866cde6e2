/*
 * Plain data holder that pairs a purchase receipt with product and transaction identifiers and the
 * purchase time.
 */
using System;

public class AddInAppPurchaseRequest
{
    public string UniqueID;

    public string OS;

    public string Receipt;

    public string ProductID;

    public string ProductStoreSpecificId;

    public DateTime PurchaseDate;

    public string TransactionID;


}
