using System.Collections.Generic;

namespace HoraDoEnem.Models
{
    /// <summary>
    /// The episodes of one week, a group of the grouped episode list.
    /// </summary>
    public class EpisodiosSemana : List<Episodio>
    {
        public int IdSemana { get; set; }
    }
}
