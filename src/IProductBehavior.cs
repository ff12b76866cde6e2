/// <summary>
/// A product the store sells or a gift grants.
/// </summary>
public interface IProductBehavior
{
    void Add();

    string GetTitle();

    string GetMessage();

    int CurrentValue();

    int AfterValue();

    bool IsConsumable();

    int Value();
}
