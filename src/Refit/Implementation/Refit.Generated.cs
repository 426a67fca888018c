/*
 * Implements the HoraDoEnem.IRestApi interface on top of Refit by forwarding every call to an
 * IRequestBuilder. Each method packs its parameters into an object array and asks the builder for
 * a request function, keyed by the method name and the ordered list of parameter types. It then
 * invokes that function with the shared HttpClient and casts the returned object to the method's
 * declared Task type. The only state, the client and the builder, is set once in the constructor
 * and read by every method. A small PreserveAttribute is declared in its own namespace and placed
 * on the types here so that a trimming linker that honours it keeps them.
 */
using HoraDoEnemRefitInternalGenerated;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Threading.Tasks;

namespace Refit.Implementation
{
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    [Preserve]
    [Obfuscation(Exclude = true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    static partial class GeneratedHoraDoEnem
    {
        /// <summary>
        /// Client class for IRestApi. Every operation appears twice: once as a public method and
        /// once as an explicit interface implementation. The bodies are identical, so a call
        /// behaves the same whether it goes through the class type or through the interface.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [Obfuscation(Exclude = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        class HoraDoEnemIRestApi : global::HoraDoEnem.IRestApi
        {
            /// <summary>
            /// Resolves a method name and parameter types to the function that performs the HTTP
            /// request. Every method reads it, and nothing reassigns it after construction.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
                
            /// <summary>
            /// HTTP client passed into every request function, so all calls share its base address,
            /// default headers and handlers.
            /// </summary>
            public global::System.Net.Http.HttpClient Client { get; }

            /// <inheritdoc />
            public HoraDoEnemIRestApi(global::System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                // Neither argument is checked for null here. Both are stored as given, so a null
                // value only shows up once a method uses it.
                Client = client;
                // The field is readonly, so this constructor is the only place the builder can be
                // set.
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::System.String> PrivacyPolicy()
            {
                // A parameterless operation still needs an array to pass to the request function.
                // It gets a zero-length one.
                var arguments = new object[] { };
                // The empty Type array selects the overload of PrivacyPolicy that takes no
                // parameters. The returned delegate is invoked at once, and its object result is
                // cast to Task<string>. If the builder produced a task of another result type,
                // this cast throws InvalidCastException before any awaiting happens.
                return (Task<global::System.String>)requestBuilder.BuildRestResultFuncForMethod("PrivacyPolicy", new global::System.Type[] {  })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::HoraDoEnem.Models.Patrocinio> SponsorImage(global::System.String guid)
            {
                // The guid is stored exactly as received. A null string becomes a null slot in the
                // array.
                var arguments = new object[] { guid };
                // One typeof(string) entry mirrors the single guid parameter. The lookup key is
                // therefore "SponsorImage" with a one-element signature.
                return (Task<global::HoraDoEnem.Models.Patrocinio>)requestBuilder.BuildRestResultFuncForMethod("SponsorImage", new global::System.Type[] { typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::HoraDoEnem.Models.Usuario> VerifyLogin(global::HoraDoEnem.Models.Credencial credencial)
            {
                // The Credencial object goes into the array by reference. How it is serialized
                // into the request is left to the function the builder returns.
                var arguments = new object[] { credencial };
                // The Type array must name Credencial exactly, because the builder matches on the
                // declared parameter types.
                return (Task<global::HoraDoEnem.Models.Usuario>)requestBuilder.BuildRestResultFuncForMethod("VerifyLogin", new global::System.Type[] { typeof(global::HoraDoEnem.Models.Credencial) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::System.Boolean> RecoverPassword(global::System.String login)
            {
                // The login string is the only argument, at index 0.
                var arguments = new object[] { login };
                // The result is cast to Task<bool>. Converting the response into a bool is done by
                // the builder's function, not here.
                return (Task<global::System.Boolean>)requestBuilder.BuildRestResultFuncForMethod("RecoverPassword", new global::System.Type[] { typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::System.Boolean> UpdateFCMToken(global::System.String authorization, global::System.String token)
            {
                // Both parameters are strings, so the compiler would not notice if they were
                // swapped. The array order, authorization then token, must stay aligned with the
                // interface parameter order and with the Type array below.
                var arguments = new object[] { authorization, token };
                // Two typeof(string) entries describe the two-parameter signature used for the
                // lookup.
                return (Task<global::System.Boolean>)requestBuilder.BuildRestResultFuncForMethod("UpdateFCMToken", new global::System.Type[] { typeof(global::System.String), typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::System.String> GetAccessToken(global::System.String authorization, global::System.String path)
            {
                // The authorization and path values are placed at indexes 0 and 1, matching the
                // declared parameter order.
                var arguments = new object[] { authorization, path };
                return (Task<global::System.String>)requestBuilder.BuildRestResultFuncForMethod("GetAccessToken", new global::System.Type[] { typeof(global::System.String), typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Noticia>> GetNews(global::System.String authorization)
            {
                // This overload of GetNews takes only the authorization string.
                var arguments = new object[] { authorization };
                // The name "GetNews" alone is ambiguous, because two overloads share it. Only the
                // one-element Type array tells the builder to pick this single-string overload.
                return (Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Noticia>>)requestBuilder.BuildRestResultFuncForMethod("GetNews", new global::System.Type[] { typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Noticia>> GetNews(global::System.String authorization, global::System.DateTime data)
            {
                // The DateTime is a value type, so placing it in the object array boxes a copy of
                // it.
                var arguments = new object[] { authorization, data };
                // Adding typeof(DateTime) as the second entry selects the two-parameter GetNews
                // rather than the one above. Dropping that entry would resolve the other overload,
                // which has the wrong arity for this arguments array.
                return (Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Noticia>>)requestBuilder.BuildRestResultFuncForMethod("GetNews", new global::System.Type[] { typeof(global::System.String), typeof(global::System.DateTime) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::HoraDoEnem.Models.Noticia> GetNew(global::System.String authorization, global::System.String origem, global::System.Int32 numero, global::System.Int32 nivel, global::System.Int32 ordem)
            {
                // There are five arguments in declaration order. For example, origem "x", numero
                // 3, nivel 1 and ordem 2 land at indexes 1, 2, 3 and 4, and each int is boxed.
                var arguments = new object[] { authorization, origem, numero, nivel, ordem };
                // The Type array lists string, string, int, int, int, matching the five slots of
                // the arguments array one to one.
                return (Task<global::HoraDoEnem.Models.Noticia>)requestBuilder.BuildRestResultFuncForMethod("GetNew", new global::System.Type[] { typeof(global::System.String), typeof(global::System.String), typeof(global::System.Int32), typeof(global::System.Int32), typeof(global::System.Int32) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Episodio>> GetEpisodes(global::System.String authorization)
            {
                // The authorization string is the only argument for the episode list.
                var arguments = new object[] { authorization };
                return (Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Episodio>>)requestBuilder.BuildRestResultFuncForMethod("GetEpisodes", new global::System.Type[] { typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Agenda>> GetCalendar(global::System.String authorization)
            {
                // The authorization string is the only argument for the calendar list.
                var arguments = new object[] { authorization };
                return (Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Agenda>>)requestBuilder.BuildRestResultFuncForMethod("GetCalendar", new global::System.Type[] { typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<global::System.Int32, global::System.String>>> GetDisciplines(global::System.String authorization, global::System.Nullable<global::System.Int32> area)
            {
                // Boxing a Nullable<int> yields either null, when area has no value, or a boxed
                // int. If area is 5, the slot holds a boxed int 5, not a Nullable instance.
                var arguments = new object[] { authorization, area };
                // The Type array still says Nullable<int>, because it describes the declared
                // signature rather than the runtime type of the boxed value. The result is a list
                // of key/value pairs with int keys and string values.
                return (Task<global::System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<global::System.Int32, global::System.String>>>)requestBuilder.BuildRestResultFuncForMethod("GetDisciplines", new global::System.Type[] { typeof(global::System.String), typeof(global::System.Nullable<global::System.Int32>) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Aula>> GetLessons(global::System.String authorization, global::System.Nullable<global::System.Int32> page, global::System.Nullable<global::System.Int32> area, global::System.Nullable<global::System.Int32> disciplina, global::System.Nullable<global::System.Int32> situacao)
            {
                // Each of the four optional filters may be null independently. For example, page 2
                // with every other filter null gives slots: authorization, 2, null, null, null.
                var arguments = new object[] { authorization, page, area, disciplina, situacao };
                // There are four Nullable<int> entries after the string, one for each filter, in
                // the same order as the arguments array.
                return (Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Aula>>)requestBuilder.BuildRestResultFuncForMethod("GetLessons", new global::System.Type[] { typeof(global::System.String), typeof(global::System.Nullable<global::System.Int32>), typeof(global::System.Nullable<global::System.Int32>), typeof(global::System.Nullable<global::System.Int32>), typeof(global::System.Nullable<global::System.Int32>) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::HoraDoEnem.Models.Aula> GetLesson(global::System.String authorization, global::System.Nullable<global::System.Int32> aula)
            {
                // A null aula becomes a null slot, and a value becomes a boxed int. The builder's
                // function receives the two cases differently.
                var arguments = new object[] { authorization, aula };
                // The signature is string plus Nullable<int>, matching the declared parameters of
                // GetLesson.
                return (Task<global::HoraDoEnem.Models.Aula>)requestBuilder.BuildRestResultFuncForMethod("GetLesson", new global::System.Type[] { typeof(global::System.String), typeof(global::System.Nullable<global::System.Int32>) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::System.String> GetVideo(global::System.String authorization, global::System.Int32 aula, global::System.Int32 video)
            {
                // Both aula and video are plain ints, so they are boxed and can never be null in
                // this array.
                var arguments = new object[] { authorization, aula, video };
                // The Type array lists string, int, int, matching the authorization, aula and
                // video slots.
                return (Task<global::System.String>)requestBuilder.BuildRestResultFuncForMethod("GetVideo", new global::System.Type[] { typeof(global::System.String), typeof(global::System.Int32), typeof(global::System.Int32) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::System.Net.Http.HttpContent> GetFile(global::System.String authorization, global::System.String arquivo)
            {
                // The arquivo string follows authorization at index 1.
                var arguments = new object[] { authorization, arquivo };
                // The result type is HttpContent rather than a deserialized model, so the caller
                // receives the content object to read itself.
                return (Task<global::System.Net.Http.HttpContent>)requestBuilder.BuildRestResultFuncForMethod("GetFile", new global::System.Type[] { typeof(global::System.String), typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            public System.Threading.Tasks.Task<global::HoraDoEnem.Models.UltimoEpisodio> GetLastEpisode(global::System.String authorization)
            {
                // The authorization string is the only argument.
                var arguments = new object[] { authorization };
                // The result is cast to Task<UltimoEpisodio>. A builder that yields any other task
                // type makes this cast throw.
                return (Task<global::HoraDoEnem.Models.UltimoEpisodio>)requestBuilder.BuildRestResultFuncForMethod("GetLastEpisode", new global::System.Type[] { typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::System.String> global::HoraDoEnem.IRestApi.PrivacyPolicy()
            {
                // From here on, the methods are explicit interface implementations. When a class
                // has both a matching public method and an explicit implementation, C# maps the
                // interface member to the explicit one. Calls through IRestApi therefore run these
                // bodies, while calls through the class type run the public ones above.
                var arguments = new object[] { };
                // This repeats the public PrivacyPolicy lookup, with the same empty signature. Any
                // change to one copy must be made to the other, or the two call paths would
                // diverge.
                return (Task<global::System.String>)requestBuilder.BuildRestResultFuncForMethod("PrivacyPolicy", new global::System.Type[] {  })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::HoraDoEnem.Models.Patrocinio> global::HoraDoEnem.IRestApi.SponsorImage(global::System.String guid)
            {
                var arguments = new object[] { guid };
                return (Task<global::HoraDoEnem.Models.Patrocinio>)requestBuilder.BuildRestResultFuncForMethod("SponsorImage", new global::System.Type[] { typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::HoraDoEnem.Models.Usuario> global::HoraDoEnem.IRestApi.VerifyLogin(global::HoraDoEnem.Models.Credencial credencial)
            {
                var arguments = new object[] { credencial };
                return (Task<global::HoraDoEnem.Models.Usuario>)requestBuilder.BuildRestResultFuncForMethod("VerifyLogin", new global::System.Type[] { typeof(global::HoraDoEnem.Models.Credencial) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::System.Boolean> global::HoraDoEnem.IRestApi.RecoverPassword(global::System.String login)
            {
                var arguments = new object[] { login };
                return (Task<global::System.Boolean>)requestBuilder.BuildRestResultFuncForMethod("RecoverPassword", new global::System.Type[] { typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::System.Boolean> global::HoraDoEnem.IRestApi.UpdateFCMToken(global::System.String authorization, global::System.String token)
            {
                var arguments = new object[] { authorization, token };
                return (Task<global::System.Boolean>)requestBuilder.BuildRestResultFuncForMethod("UpdateFCMToken", new global::System.Type[] { typeof(global::System.String), typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::System.String> global::HoraDoEnem.IRestApi.GetAccessToken(global::System.String authorization, global::System.String path)
            {
                var arguments = new object[] { authorization, path };
                return (Task<global::System.String>)requestBuilder.BuildRestResultFuncForMethod("GetAccessToken", new global::System.Type[] { typeof(global::System.String), typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Noticia>> global::HoraDoEnem.IRestApi.GetNews(global::System.String authorization)
            {
                var arguments = new object[] { authorization };
                // This is the interface-side single-string GetNews. Its one-element Type array
                // keeps it apart from the DateTime overload below.
                return (Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Noticia>>)requestBuilder.BuildRestResultFuncForMethod("GetNews", new global::System.Type[] { typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Noticia>> global::HoraDoEnem.IRestApi.GetNews(global::System.String authorization, global::System.DateTime data)
            {
                var arguments = new object[] { authorization, data };
                // This is the interface-side GetNews with a date. Here too, typeof(DateTime) is
                // what selects the two-parameter overload.
                return (Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Noticia>>)requestBuilder.BuildRestResultFuncForMethod("GetNews", new global::System.Type[] { typeof(global::System.String), typeof(global::System.DateTime) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::HoraDoEnem.Models.Noticia> global::HoraDoEnem.IRestApi.GetNew(global::System.String authorization, global::System.String origem, global::System.Int32 numero, global::System.Int32 nivel, global::System.Int32 ordem)
            {
                var arguments = new object[] { authorization, origem, numero, nivel, ordem };
                return (Task<global::HoraDoEnem.Models.Noticia>)requestBuilder.BuildRestResultFuncForMethod("GetNew", new global::System.Type[] { typeof(global::System.String), typeof(global::System.String), typeof(global::System.Int32), typeof(global::System.Int32), typeof(global::System.Int32) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Episodio>> global::HoraDoEnem.IRestApi.GetEpisodes(global::System.String authorization)
            {
                var arguments = new object[] { authorization };
                return (Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Episodio>>)requestBuilder.BuildRestResultFuncForMethod("GetEpisodes", new global::System.Type[] { typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Agenda>> global::HoraDoEnem.IRestApi.GetCalendar(global::System.String authorization)
            {
                var arguments = new object[] { authorization };
                return (Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Agenda>>)requestBuilder.BuildRestResultFuncForMethod("GetCalendar", new global::System.Type[] { typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<global::System.Int32, global::System.String>>> global::HoraDoEnem.IRestApi.GetDisciplines(global::System.String authorization, global::System.Nullable<global::System.Int32> area)
            {
                var arguments = new object[] { authorization, area };
                // As in the public version, a null area becomes a null array slot, while the
                // signature still names Nullable<int>.
                return (Task<global::System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<global::System.Int32, global::System.String>>>)requestBuilder.BuildRestResultFuncForMethod("GetDisciplines", new global::System.Type[] { typeof(global::System.String), typeof(global::System.Nullable<global::System.Int32>) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Aula>> global::HoraDoEnem.IRestApi.GetLessons(global::System.String authorization, global::System.Nullable<global::System.Int32> page, global::System.Nullable<global::System.Int32> area, global::System.Nullable<global::System.Int32> disciplina, global::System.Nullable<global::System.Int32> situacao)
            {
                var arguments = new object[] { authorization, page, area, disciplina, situacao };
                // The four nullable filters keep the same order here as in the public GetLessons,
                // so both paths send identical argument layouts.
                return (Task<global::System.Collections.Generic.List<global::HoraDoEnem.Models.Aula>>)requestBuilder.BuildRestResultFuncForMethod("GetLessons", new global::System.Type[] { typeof(global::System.String), typeof(global::System.Nullable<global::System.Int32>), typeof(global::System.Nullable<global::System.Int32>), typeof(global::System.Nullable<global::System.Int32>), typeof(global::System.Nullable<global::System.Int32>) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::HoraDoEnem.Models.Aula> global::HoraDoEnem.IRestApi.GetLesson(global::System.String authorization, global::System.Nullable<global::System.Int32> aula)
            {
                var arguments = new object[] { authorization, aula };
                return (Task<global::HoraDoEnem.Models.Aula>)requestBuilder.BuildRestResultFuncForMethod("GetLesson", new global::System.Type[] { typeof(global::System.String), typeof(global::System.Nullable<global::System.Int32>) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::System.String> global::HoraDoEnem.IRestApi.GetVideo(global::System.String authorization, global::System.Int32 aula, global::System.Int32 video)
            {
                var arguments = new object[] { authorization, aula, video };
                return (Task<global::System.String>)requestBuilder.BuildRestResultFuncForMethod("GetVideo", new global::System.Type[] { typeof(global::System.String), typeof(global::System.Int32), typeof(global::System.Int32) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::System.Net.Http.HttpContent> global::HoraDoEnem.IRestApi.GetFile(global::System.String authorization, global::System.String arquivo)
            {
                var arguments = new object[] { authorization, arquivo };
                // The interface-side GetFile. It also hands back the raw HttpContent cast from the
                // builder's result.
                return (Task<global::System.Net.Http.HttpContent>)requestBuilder.BuildRestResultFuncForMethod("GetFile", new global::System.Type[] { typeof(global::System.String), typeof(global::System.String) })(Client, arguments);
            }

            /// <inheritdoc />
            System.Threading.Tasks.Task<global::HoraDoEnem.Models.UltimoEpisodio> global::HoraDoEnem.IRestApi.GetLastEpisode(global::System.String authorization)
            {
                var arguments = new object[] { authorization };
                // This is the last interface member. Its body matches the public GetLastEpisode
                // exactly.
                return (Task<global::HoraDoEnem.Models.UltimoEpisodio>)requestBuilder.BuildRestResultFuncForMethod("GetLastEpisode", new global::System.Type[] { typeof(global::System.String) })(Client, arguments);
            }
        }
    }
}

namespace HoraDoEnemRefitInternalGenerated
{
    /// <summary>
    /// This is the attribute placed as [Preserve] on the types in this file. AttributeUsage allows
    /// one instance per target and covers classes, structs, constructors, enums, methods,
    /// properties, fields, events, interfaces and delegates. A trimming linker that recognises an
    /// attribute by this name can use it to keep such members from being removed.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.AttributeUsage (global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Field | global::System.AttributeTargets.Event | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Delegate, AllowMultiple = false)]
    sealed class PreserveAttribute : global::System.Attribute {
       
       //
       // Summary:
       //     Mark as Preserved with subclasses
       public bool AllMembers;
       
       //
       // Summary:
       //     By default, if some linked code looks like it's not used, will assume that it's not
       //     used by any of the library client code. When this value is true, will condition
       //     Preserve attribute to referencing code (if it's unused, the attributed code will
       //     be unlinked as well)
       public bool Conditional;

        /// <summary>
        /// The empty constructor lets it be applied as a bare [Preserve], as on the classes above,
        /// where AllMembers and Conditional keep their default of false. Either field can be set
        /// with named arguments instead, for example [Preserve(AllMembers = true)].
        /// </summary>
        public PreserveAttribute(){}
    }
}
