// The backend stand-in run as a program: dotnet run --project stubs/Servidor -- --urls http://127.0.0.1:5080
namespace Servidor
{
    static class Program
    {
        static void Main(string[] args) => new Servidor(args).Aplicacao.Run();
    }
}
