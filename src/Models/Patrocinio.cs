namespace HoraDoEnem.Models
{
    /// <summary>
    /// The user's sponsor, kept in sponsor.json; ImagemPatrocinador is the splash image in base64.
    /// </summary>
    public class Patrocinio
    {
        public string ImagemPatrocinador { get; set; }
        public string LinkPatrocinador { get; set; }
        public string TextoLinkPatrocinador { get; set; }
        public string CorLinkPatrocinador { get; set; }
        public bool BordaLinkPatrocinador { get; set; }
    }
}
