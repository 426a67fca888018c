using System.Collections.Generic;

namespace HoraDoEnem.Models
{
    /// <summary>
    /// A lesson; Intensivo holds the file of each skill, at the same position as in Habilidades.
    /// </summary>
    public class Aula
    {
        public int Id { get; set; }
        public string Titulo { get; set; }
        public int Area { get; set; }
        public string Disciplina { get; set; }
        public string Situacao { get; set; }
        public List<int> Habilidades { get; set; } = new List<int>();
        public List<string> Intensivo { get; set; } = new List<string>();
        public List<int> Videos { get; set; } = new List<int>();
        public List<string> Materiais { get; set; } = new List<string>();
    }
}
