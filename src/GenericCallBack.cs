/// <summary>
/// A callback with no arguments, used by the advertising providers and the popups that show ads.
/// </summary>
public delegate void GenericCallBack();
