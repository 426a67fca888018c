using System;
using System.Collections.Generic;
using System.Threading;
using HoraDoEnem.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(NotificationManager))]
namespace HoraDoEnem.Services
{
    /// <summary>
    /// Keeps one reminder per id and raises NotificationReceived on the UI thread, as a phone's
    /// alarm receiver does, when its time comes; a time already past falls due at once.
    /// </summary>
    public class NotificationManager : INotificationManager
    {
        // A timer waits at most this long; a later reminder waits again from there.
        static readonly TimeSpan esperaMaxima = TimeSpan.FromDays(1);

        readonly Dictionary<int, Timer> lembretes = new Dictionary<int, Timer>();

        public event EventHandler NotificationReceived;

        public void SendNotification(int id, string title, string message, DateTime notifyTime)
        {
            CancelNotification(id);

            var timer = new Timer(_ => Verificar(id, title, message, notifyTime));
            lock (lembretes)
                lembretes[id] = timer;
            Agendar(timer, notifyTime);
        }

        public void CancelNotification(int id)
        {
            lock (lembretes)
            {
                if (lembretes.TryGetValue(id, out Timer timer))
                {
                    timer.Dispose();
                    lembretes.Remove(id);
                }
            }
        }

        void Verificar(int id, string title, string message, DateTime notifyTime)
        {
            lock (lembretes)
            {
                if (!lembretes.TryGetValue(id, out Timer timer))
                    return;
                if (notifyTime > DateTime.Now)
                {
                    Agendar(timer, notifyTime);
                    return;
                }
                timer.Dispose();
                lembretes.Remove(id);
            }

            Device.BeginInvokeOnMainThread(() =>
                NotificationReceived?.Invoke(this, new NotificationEventArgs { Id = id, Title = title, Message = message }));
        }

        static void Agendar(Timer timer, DateTime notifyTime)
        {
            TimeSpan espera = notifyTime - DateTime.Now;
            if (espera < TimeSpan.Zero)
                espera = TimeSpan.Zero;
            timer.Change(espera < esperaMaxima ? espera : esperaMaxima, Timeout.InfiniteTimeSpan);
        }
    }
}
