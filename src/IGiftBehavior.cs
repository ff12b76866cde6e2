/// <summary>
/// A daily gift: grants its product and schedules the reminders for the next one.
/// </summary>
public interface IGiftBehavior
{
    void Give();

    void SendNotification();
}
