namespace HoraDoEnem.Models
{
    /// <summary>
    /// The signed-in user as the server returns it and user.json keeps it; the Guid identifies
    /// the user in every request.
    /// </summary>
    public class Usuario
    {
        public string Guid { get; set; }
        public string Nome { get; set; }
    }
}
