namespace IxleRa.Notifications.Api
{
    /// <summary>
    /// Base of the notification services.
    /// </summary>
    public interface INotificationService
    {
    }
}
