/// <summary>
/// An advertising provider used through AdvertisingManager.
/// </summary>
public interface IAdvertisingBehavior
{
    void Init();

    void UnLoad();

    void SetDelegate(GenericCallBack callbackHandleFinished, GenericCallBack callbackHandleSkipped, GenericCallBack callbackHandleFailed);

    void Show(AdvertsingType addType, AdvertsingZone zone, GenericCallBack callbackHandleFinished, bool show = true);
}
