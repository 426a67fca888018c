/*
 * Wraps IRestApi in static methods that all go through one cached Refit client. The Api property
 * builds the client on first use and rebuilds it whenever Settings.BaseUrl differs from the
 * address it was built for, so a change to BaseUrl at run time redirects every later call. Each
 * method passes its arguments through unchanged and returns the task of the call.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using HoraDoEnem;
using HoraDoEnem.Models;
using Refit;

namespace RestApi
{
    /// <summary>
    /// The backend calls the app makes, each through one client for Settings.BaseUrl; a failed
    /// call throws ApiException with the status code.
    /// </summary>
    public static class Service
    {
        /// <summary>
        /// The cached client and the address it was built for; Api always replaces both together.
        /// </summary>
        static IRestApi api;
        static string enderecoApi;

        static IRestApi Api
        {
            get
            {
                // For example, if BaseUrl changes from A to B, the next call finds enderecoApi
                // still A, builds a client for B and keeps reusing it until BaseUrl changes again.
                if (api == null || enderecoApi != Settings.BaseUrl)
                {
                    enderecoApi = Settings.BaseUrl;
                    api = RestService.For<IRestApi>(enderecoApi);
                }
                return api;
            }
        }

        public static Task<string> PrivacyPolicy() => Api.PrivacyPolicy();

        public static Task<Patrocinio> SponsorImage(string guid) => Api.SponsorImage(guid);

        public static Task<Usuario> VerifyLogin(Credencial credencial) => Api.VerifyLogin(credencial);

        public static Task<bool> RecoverPassword(string login) => Api.RecoverPassword(login);

        public static Task<bool> UpdateFCMToken(string authorization, string token) => Api.UpdateFCMToken(authorization, token);

        public static Task<string> GetAccessToken(string authorization, string path) => Api.GetAccessToken(authorization, path);

        /// <summary>
        /// Only the overload without a date is offered here, so the date-filtered news route is not
        /// reachable through Service.
        /// </summary>
        public static Task<List<Noticia>> GetNews(string authorization) => Api.GetNews(authorization);

        public static Task<Noticia> GetNew(string authorization, string origem, int numero, int nivel, int ordem) =>
            Api.GetNew(authorization, origem, numero, nivel, ordem);

        public static Task<List<Episodio>> GetEpisodes(string authorization) => Api.GetEpisodes(authorization);

        public static Task<List<Agenda>> GetCalendar(string authorization) => Api.GetCalendar(authorization);

        public static Task<List<KeyValuePair<int, string>>> GetDisciplines(string authorization, int? area) =>
            Api.GetDisciplines(authorization, area);

        public static Task<List<Aula>> GetLessons(string authorization, int? page, int? area, int? disciplina, int? situacao) =>
            Api.GetLessons(authorization, page, area, disciplina, situacao);

        public static Task<Aula> GetLesson(string authorization, int? aula) => Api.GetLesson(authorization, aula);

        public static Task<HttpContent> GetFile(string authorization, string arquivo) => Api.GetFile(authorization, arquivo);

        public static Task<UltimoEpisodio> GetLastEpisode(string authorization) => Api.GetLastEpisode(authorization);
    }
}
