/*
 * The date and address of the latest episode, as GetLastEpisode returns it.
 */
using System;

namespace HoraDoEnem.Models
{
    public class UltimoEpisodio
    {
        public DateTime Data { get; set; }
        public string Url { get; set; }
    }
}
