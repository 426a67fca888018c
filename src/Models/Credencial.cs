/*
 * The login and password sent as the request body of VerifyLogin.
 */
namespace HoraDoEnem.Models
{
    public class Credencial
    {
        public string Login { get; set; }
        public string Senha { get; set; }
    }
}
