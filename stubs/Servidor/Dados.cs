// Part of the backend stand-in: the data it serves, read from dados.json beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Servidor
{
    public class Dados
    {
        public class Usuario
        {
            public string Guid { get; set; }
            public string Login { get; set; }
            public string Email { get; set; }
            public string Senha { get; set; }
            public string Nome { get; set; }
            public JsonElement? Patrocinio { get; set; }
        }

        public class Noticia
        {
            public string Titulo { get; set; }
            public string Texto { get; set; }
            public string Origem { get; set; }
            public int Numero { get; set; }
            public int Nivel { get; set; }
            public int Ordem { get; set; }
        }

        public class Disciplina
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        public class Area
        {
            public int Id { get; set; }
            public List<Disciplina> Disciplinas { get; set; } = new List<Disciplina>();
        }

        public class Aula
        {
            public int Id { get; set; }
            public string Titulo { get; set; }
            public int Area { get; set; }
            public int Disciplina { get; set; }
            public List<int> Habilidades { get; set; } = new List<int>();
            public List<string> Intensivo { get; set; } = new List<string>();
            public List<int> Videos { get; set; } = new List<int>();
            public List<string> Materiais { get; set; } = new List<string>();
        }

        public List<Usuario> Usuarios { get; set; } = new List<Usuario>();
        public List<Noticia> Noticias { get; set; } = new List<Noticia>();
        public List<JsonElement> Episodios { get; set; } = new List<JsonElement>();
        public JsonElement UltimoEpisodio { get; set; }
        public List<JsonElement> Calendario { get; set; } = new List<JsonElement>();
        public List<Area> Areas { get; set; } = new List<Area>();
        public Dictionary<int, string> Situacoes { get; set; } = new Dictionary<int, string>();
        public List<Aula> Aulas { get; set; } = new List<Aula>();
        // The study status of each lesson, by user Guid and lesson id.
        public Dictionary<string, Dictionary<int, int>> Estudos { get; set; } = new Dictionary<string, Dictionary<int, int>>();
        public string PoliticaPrivacidade { get; set; }
        // The page served for each access-token path, with {Nome} and the path's query values filled in.
        public Dictionary<string, string> Paginas { get; set; } = new Dictionary<string, string>();

        public static Dados Ler(string arquivo) =>
            JsonSerializer.Deserialize<Dados>(File.ReadAllText(arquivo), new JsonSerializerOptions(JsonSerializerDefaults.Web));
    }
}
