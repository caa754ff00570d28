/*
 * Runs every REST call of the Api classes. It reads Configuration.Default on each call, builds a
 * JSON request carrying HTTP Basic credentials, sends it synchronously on one shared HttpClient
 * and turns the reply into T. BasePath must end with a slash, because the paths passed in have no
 * leading one.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace IO.Swagger.Client
{
    /// <summary>
    /// Requête HTTP commune à toutes les classes de IO.Swagger.Api
    /// </summary>
    public static class ApiClient
    {
        private static readonly HttpClient http = new HttpClient();
        /// <summary>
        /// Web defaults write camelCase names, so Idpartie is sent as idpartie, and read names
        /// case-insensitively. Null properties are left out of bodies, such as the id of a record
        /// being created.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions(JsonSerializerDefaults.Web)
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };

        // Lève une exception pour tout statut qui n'est pas un succès
        public static T Appeler<T>(HttpMethod methode, string chemin, object corps = null)
        {
            Configuration config = Configuration.Default;
            HttpRequestMessage requete = new HttpRequestMessage(methode, config.BasePath + chemin);
            requete.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            requete.Headers.Authorization = new AuthenticationHeaderValue("Basic",
                Convert.ToBase64String(Encoding.UTF8.GetBytes(config.Username + ":" + config.Password)));
            if (corps != null)
                requete.Content = new StringContent(JsonSerializer.Serialize(corps, corps.GetType(), options), Encoding.UTF8, "application/json");

            using HttpResponseMessage reponse = http.Send(requete);
            reponse.EnsureSuccessStatusCode();
            // A 204 reply has no body to parse, so default(T) is returned, which is null for the
            // model classes.
            if (reponse.StatusCode == HttpStatusCode.NoContent)
                return default;
            return JsonSerializer.Deserialize<T>(reponse.Content.ReadAsStream(), options);
        }
    }
}
