/*
 * Declares the backend's routes for Refit, which generates the HTTP client from the attributes:
 * Get, Post and Put give the verb and path, Header puts an argument in the Authorization header,
 * and Body serializes an argument as the request body. Braces in a path are filled from the
 * arguments of the same name, and the other arguments go into the query string. Service builds the
 * client once and forwards each of its calls to these methods.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using HoraDoEnem.Models;
using Refit;

namespace HoraDoEnem
{
    /// <summary>
    /// The backend's routes. The authorization header carries the signed-in user's Guid; the
    /// client that implements this is checked in under Refit/Implementation.
    /// </summary>
    public interface IRestApi
    {
        [Get("/politica-privacidade")]
        Task<string> PrivacyPolicy();

        [Get("/patrocinio")]
        Task<Patrocinio> SponsorImage([Header("Authorization")] string guid);

        [Post("/usuario/login")]
        Task<Usuario> VerifyLogin([Body] Credencial credencial);

        [Post("/usuario/recuperar-senha")]
        Task<bool> RecoverPassword(string login);

        [Put("/usuario/token-push")]
        Task<bool> UpdateFCMToken([Header("Authorization")] string authorization, string token);

        [Get("/usuario/token-acesso")]
        Task<string> GetAccessToken([Header("Authorization")] string authorization, string path);

        [Get("/noticias")]
        Task<List<Noticia>> GetNews([Header("Authorization")] string authorization);

        /// <summary>
        /// Same route as the overload above, with data added as a query parameter.
        /// </summary>
        [Get("/noticias")]
        Task<List<Noticia>> GetNews([Header("Authorization")] string authorization, DateTime data);

        [Get("/noticias/{origem}/{numero}/{nivel}/{ordem}")]
        Task<Noticia> GetNew([Header("Authorization")] string authorization, string origem, int numero, int nivel, int ordem);

        [Get("/episodios")]
        Task<List<Episodio>> GetEpisodes([Header("Authorization")] string authorization);

        [Get("/calendario")]
        Task<List<Agenda>> GetCalendar([Header("Authorization")] string authorization);

        [Get("/disciplinas")]
        Task<List<KeyValuePair<int, string>>> GetDisciplines([Header("Authorization")] string authorization, int? area);

        /// <summary>
        /// Each nullable argument is a query filter on the lesson list, with page selecting the
        /// page of results.
        /// </summary>
        [Get("/aulas")]
        Task<List<Aula>> GetLessons([Header("Authorization")] string authorization, int? page, int? area, int? disciplina, int? situacao);

        [Get("/aulas/{aula}")]
        Task<Aula> GetLesson([Header("Authorization")] string authorization, int? aula);

        [Get("/aulas/{aula}/videos/{video}")]
        Task<string> GetVideo([Header("Authorization")] string authorization, int aula, int video);

        /// <summary>
        /// Returns the response content itself rather than deserializing it, so the caller reads
        /// the file's bytes; arquivo goes in the query string.
        /// </summary>
        [Get("/arquivos")]
        Task<HttpContent> GetFile([Header("Authorization")] string authorization, string arquivo);

        [Get("/episodios/ultimo")]
        Task<UltimoEpisodio> GetLastEpisode([Header("Authorization")] string authorization);
    }
}
