namespace HoraDoEnem.Models
{
    /// <summary>
    /// A TV episode; IdVideo is its YouTube id, from which the thumbnail address is derived.
    /// </summary>
    public class Episodio
    {
        public int Id { get; set; }
        public int IdSemana { get; set; }
        public string Titulo { get; set; }
        public string Disciplina { get; set; }
        public string NomeProfessor { get; set; }
        public string IdVideo { get; set; }
        public string UrlImagem => "https://img.youtube.com/vi/" + IdVideo + "/mqdefault.jpg";
    }
}
