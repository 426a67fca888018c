// Stand-in for the app's backend: a small server of every route the app calls, each answer
// computed from dados.json and the request. The Authorization header carries the user's Guid.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Servidor
{
    public class Servidor
    {
        const int AulasPorPagina = 5;

        public WebApplication Aplicacao { get; }
        public Dados Dados { get; }
        // The last push token each user's app sent, by Guid.
        public ConcurrentDictionary<string, string> TokensPush { get; } = new ConcurrentDictionary<string, string>();
        // Access tokens not used yet: the user and the path each was issued for.
        readonly ConcurrentDictionary<string, (Dados.Usuario usuario, string caminho)> acessos =
            new ConcurrentDictionary<string, (Dados.Usuario, string)>();

        public Servidor(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            Aplicacao = builder.Build();
            Dados = Dados.Ler(Path.Combine(AppContext.BaseDirectory, "dados.json"));
            Mapear(Aplicacao);
        }

        public class Credencial
        {
            public string Login { get; set; }
            public string Senha { get; set; }
        }

        Dados.Usuario Usuario(HttpContext contexto) =>
            Dados.Usuarios.FirstOrDefault(u => u.Guid == contexto.Request.Headers.Authorization.ToString());

        void Mapear(WebApplication app)
        {
            app.MapPost("/usuario/login", (Credencial credencial) =>
            {
                if (string.IsNullOrWhiteSpace(credencial?.Login) || string.IsNullOrWhiteSpace(credencial.Senha))
                    return Results.BadRequest();
                var usuario = Dados.Usuarios.FirstOrDefault(u => string.Equals(u.Login, credencial.Login.Trim(), StringComparison.OrdinalIgnoreCase));
                if (usuario == null || usuario.Senha != credencial.Senha)
                    return Results.StatusCode(403);
                return Results.Json(new { usuario.Guid, usuario.Nome });
            });

            app.MapPost("/usuario/recuperar-senha", (string login) =>
            {
                if (string.IsNullOrWhiteSpace(login))
                    return Results.BadRequest();
                return Results.Json(Dados.Usuarios.Any(u =>
                    string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase) || string.Equals(u.Email, login, StringComparison.OrdinalIgnoreCase)));
            });

            app.MapPut("/usuario/token-push", (HttpContext contexto, string token) =>
            {
                var usuario = Usuario(contexto);
                if (usuario == null)
                    return Results.Unauthorized();
                if (string.IsNullOrWhiteSpace(token))
                    return Results.BadRequest();
                TokensPush[usuario.Guid] = token;
                return Results.Json(true);
            });

            app.MapGet("/usuario/token-acesso", (HttpContext contexto, string path) =>
            {
                var usuario = Usuario(contexto);
                if (usuario == null)
                    return Results.Unauthorized();
                if (string.IsNullOrWhiteSpace(path) || !Dados.Paginas.ContainsKey(path.Split('?')[0]))
                    return Results.NotFound();
                string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
                acessos[token] = (usuario, path);
                return Results.Json(token);
            });

            app.MapGet("/usuario/pagina", (string token) =>
            {
                if (token == null || !acessos.TryRemove(token, out var acesso))
                    return Results.NotFound();
                return Results.Content(Pagina(acesso.usuario, acesso.caminho), "text/html; charset=utf-8");
            });

            app.MapGet("/patrocinio", (HttpContext contexto) =>
            {
                var usuario = Usuario(contexto);
                if (usuario == null)
                    return Results.Unauthorized();
                return usuario.Patrocinio.HasValue && usuario.Patrocinio.Value.ValueKind == System.Text.Json.JsonValueKind.Object
                    ? Results.Json(usuario.Patrocinio.Value)
                    : Results.Json(new { });
            });

            app.MapGet("/politica-privacidade", () => Results.Content(Dados.PoliticaPrivacidade, "text/html; charset=utf-8"));

            app.MapGet("/noticias", (HttpContext contexto) =>
                Usuario(contexto) == null ? Results.Unauthorized()
                    : Results.Json(Dados.Noticias.Select(n => new { n.Titulo, n.Origem, n.Numero, n.Nivel, n.Ordem })));

            app.MapGet("/noticias/{origem}/{numero:int}/{nivel:int}/{ordem:int}", (HttpContext contexto, string origem, int numero, int nivel, int ordem) =>
            {
                if (Usuario(contexto) == null)
                    return Results.Unauthorized();
                var noticia = Dados.Noticias.FirstOrDefault(n => n.Origem == origem && n.Numero == numero && n.Nivel == nivel && n.Ordem == ordem);
                return noticia == null ? Results.NotFound() : Results.Json(noticia);
            });

            app.MapGet("/episodios", (HttpContext contexto) =>
                Usuario(contexto) == null ? Results.Unauthorized() : Results.Json(Dados.Episodios));

            app.MapGet("/episodios/ultimo", (HttpContext contexto) =>
                Usuario(contexto) == null ? Results.Unauthorized() : Results.Json(Dados.UltimoEpisodio));

            app.MapGet("/calendario", (HttpContext contexto) =>
                Usuario(contexto) == null ? Results.Unauthorized() : Results.Json(Dados.Calendario));

            // Key 0 with an empty name first, the "no filter" entry; area 0 or none gives all.
            app.MapGet("/disciplinas", (HttpContext contexto, int? area) =>
            {
                if (Usuario(contexto) == null)
                    return Results.Unauthorized();
                var disciplinas = Dados.Areas.Where(a => (area ?? 0) == 0 || a.Id == area).SelectMany(a => a.Disciplinas);
                return Results.Json(new[] { new KeyValuePair<int, string>(0, "") }
                    .Concat(disciplinas.Select(d => new KeyValuePair<int, string>(d.Id, d.Nome))));
            });

            app.MapGet("/aulas", (HttpContext contexto, int? page, int? area, int? disciplina, int? situacao) =>
            {
                var usuario = Usuario(contexto);
                if (usuario == null)
                    return Results.Unauthorized();
                var aulas = Dados.Aulas
                    .Where(a => area == null || a.Area == area)
                    .Where(a => disciplina == null || a.Disciplina == disciplina)
                    .Where(a => situacao == null || Situacao(usuario, a) == situacao)
                    .Skip(((page ?? 1) - 1) * AulasPorPagina).Take(AulasPorPagina);
                return Results.Json(aulas.Select(a => Aula(usuario, a)));
            });

            app.MapGet("/aulas/{aula:int}", (HttpContext contexto, int aula) =>
            {
                var usuario = Usuario(contexto);
                if (usuario == null)
                    return Results.Unauthorized();
                var encontrada = Dados.Aulas.FirstOrDefault(a => a.Id == aula);
                return encontrada == null ? Results.NotFound() : Results.Json(Aula(usuario, encontrada));
            });

            app.MapGet("/arquivos", (HttpContext contexto, string arquivo) =>
            {
                if (Usuario(contexto) == null)
                    return Results.Unauthorized();
                string caminho = Path.Combine(AppContext.BaseDirectory, "arquivos", Path.GetFileName(arquivo ?? ""));
                return File.Exists(caminho) ? Results.File(File.ReadAllBytes(caminho), "application/pdf", Path.GetFileName(caminho)) : Results.NotFound();
            });
        }

        int Situacao(Dados.Usuario usuario, Dados.Aula aula) =>
            Dados.Estudos.TryGetValue(usuario.Guid, out var estudos) && estudos.TryGetValue(aula.Id, out int situacao) ? situacao : 0;

        object Aula(Dados.Usuario usuario, Dados.Aula aula) => new
        {
            aula.Id,
            aula.Titulo,
            aula.Area,
            Disciplina = Dados.Areas.SelectMany(a => a.Disciplinas).First(d => d.Id == aula.Disciplina).Nome,
            Situacao = Dados.Situacoes[Situacao(usuario, aula)],
            aula.Habilidades,
            aula.Intensivo,
            aula.Videos,
            aula.Materiais
        };

        // The page of the path, e.g. "CentroEstudos/VideoPlayer?IdAula=1&IdVIdeo=101", with the
        // user's name, study counts and the path's query values put in their places.
        string Pagina(Dados.Usuario usuario, string caminho)
        {
            string[] partes = caminho.Split('?', 2);
            string pagina = Dados.Paginas[partes[0]]
                .Replace("{Nome}", usuario.Nome)
                .Replace("{Estudadas}", Dados.Aulas.Count(a => Situacao(usuario, a) == 1).ToString())
                .Replace("{Pretendidas}", Dados.Aulas.Count(a => Situacao(usuario, a) == 2).ToString());
            if (partes.Length > 1)
                foreach (var (chave, valor) in Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(partes[1]))
                    pagina = pagina.Replace("{" + chave + "}", System.Net.WebUtility.HtmlEncode(valor.ToString()));
            return "<html><body>" + pagina + "</body></html>";
        }
    }
}
