using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace HoraDoEnem.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Reads the embedded resource at the path under Resources, e.g. "Html/duelo-enem.html";
        /// the string it is called on is not used.
        /// </summary>
        public static string FromResource(this string texto, string caminho)
        {
            var assembly = typeof(StringExtensions).GetTypeInfo().Assembly;
            string nome = "HoraDoEnem.Resources." + caminho.Replace('/', '.');

            using (var stream = assembly.GetManifestResourceStream(nome))
            using (var leitor = new StreamReader(stream))
            {
                return leitor.ReadToEnd();
            }
        }

        /// <summary>
        /// True when the text holds an HTML tag, such as "&lt;p&gt;" or "&lt;b&gt;".
        /// </summary>
        public static bool IsHTML(this string texto)
        {
            return !string.IsNullOrEmpty(texto) && Regex.IsMatch(texto, @"<\s*/?\s*[a-zA-Z][a-zA-Z0-9]*(\s[^<>]*)?/?\s*>");
        }
    }
}
