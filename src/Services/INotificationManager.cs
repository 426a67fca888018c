using System;

namespace HoraDoEnem.Services
{
    /// <summary>
    /// The device's local reminders: NotificationReceived is raised with a NotificationEventArgs
    /// when one falls due.
    /// </summary>
    public interface INotificationManager
    {
        event EventHandler NotificationReceived;

        void SendNotification(int id, string title, string message, DateTime notifyTime);

        void CancelNotification(int id);
    }
}
