/*
 * Carries the id, title and message of a reminder that fell due, as NotificationManager raises it
 * with NotificationReceived.
 */
using System;

namespace HoraDoEnem.Services
{
    public class NotificationEventArgs : EventArgs
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
