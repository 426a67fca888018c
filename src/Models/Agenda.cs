using System;
using HoraDoEnem.Services;
using Xamarin.Forms;

namespace HoraDoEnem.Models
{
    /// <summary>
    /// A calendar event: an official one from calendar.json or a personal one from
    /// personalCalendar.json, whose Id also names its reminder.
    /// </summary>
    public class Agenda
    {
        public int Id { get; set; }
        public string Titulo { get; set; }
        public string Descricao { get; set; }
        public DateTime Data { get; set; }
        public DateTime? Hora { get; set; }
        public int? IntervaloLembrete { get; set; }
        public bool Pessoal { get; set; }

        /// <summary>
        /// Schedules the reminder at the event's date and time (midnight without a time) less
        /// the chosen interval: 2 at the time, 3 to 7 five, fifteen, thirty minutes, one and two
        /// hours before, 8 the day before.
        /// </summary>
        public void CriaLembrete()
        {
            DateTime quando = Data.Date + (Hora?.TimeOfDay ?? TimeSpan.Zero);

            switch (IntervaloLembrete)
            {
                case 3: quando = quando.AddMinutes(-5); break;
                case 4: quando = quando.AddMinutes(-15); break;
                case 5: quando = quando.AddMinutes(-30); break;
                case 6: quando = quando.AddHours(-1); break;
                case 7: quando = quando.AddHours(-2); break;
                case 8: quando = quando.AddDays(-1); break;
            }

            DependencyService.Get<INotificationManager>().SendNotification(Id, Titulo, Descricao, quando);
        }

        public void CancelarLembrete()
        {
            DependencyService.Get<INotificationManager>().CancelNotification(Id);
        }
    }
}
