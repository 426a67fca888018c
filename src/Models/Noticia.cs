namespace HoraDoEnem.Models
{
    /// <summary>
    /// A news item; Origem, Numero, Nivel and Ordem identify it when its full text is fetched.
    /// </summary>
    public class Noticia
    {
        public string Titulo { get; set; }
        public string Texto { get; set; }
        public string Origem { get; set; }
        public int Numero { get; set; }
        public int Nivel { get; set; }
        public int Ordem { get; set; }
    }
}
