namespace IxleRa.Notifications.Api
{
    using System;

    /// <summary>
    /// Represents the IRemoteNotification. It derives from INotificationService interface.
    /// </summary>
    public interface IRemoteNotification : INotificationService
    {
        /// <summary>
        /// Event that fires when device receive token for notification.
        /// </summary>
        event Action<string, string> OnFinishedRegister;

        /// <summary>
        /// Registering for remote notifications.
        /// </summary>
        void RegisterForRemoteNotifications();

        /// <summary>
        /// Stop receiving remote notifications.
        /// </summary>
        void UnRegisterForRemoteNotifiations();
    }
}
