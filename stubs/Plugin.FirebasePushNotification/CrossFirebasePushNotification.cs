// Stand-in for Plugin.FirebasePushNotification.CrossFirebasePushNotification: the push service
// can't be reached here, so a host or a test delivers what it would send (a new token, a message,
// a message the user opened) and the matching event is raised.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    public class CrossFirebasePushNotification : IFirebasePushNotification
    {
        public static CrossFirebasePushNotification Current { get; private set; } = new CrossFirebasePushNotification();

        // A new install of the app on the device: a fresh token, no topics and no listeners.
        public static void Reset() => Current = new CrossFirebasePushNotification();

        public string Token { get; private set; } = Guid.NewGuid().ToString("N");

        public List<string> SubscribedTopics { get; } = new List<string>();

        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;

        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationAction;

        public void Subscribe(string topic)
        {
            lock (SubscribedTopics)
                SubscribedTopics.Add(topic);
        }

        public void DeliverTokenRefresh(string token)
        {
            Token = token;
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
        }

        public void DeliverNotification(IDictionary<string, object> data)
        {
            OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs(data));
        }

        public void DeliverNotificationOpened(IDictionary<string, object> data)
        {
            OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(data));
        }
    }
}
