/*
 * Reads and updates Joueurs records through ApiClient.Appeler. Only the pseudo is URL-escaped, so
 * a pseudo "a b" travels as a%20b, while ids go into the path raw.
 */
using System;
using System.Net.Http;
using IO.Swagger.Client;
using IO.Swagger.Model;

namespace IO.Swagger.Api
{
    public class JoueursApi
    {
        public Joueurs GetByPseudo(string pseudo)
        {
            return ApiClient.Appeler<Joueurs>(HttpMethod.Get, "joueurs/pseudo/" + Uri.EscapeDataString(pseudo));
        }

        public Joueurs GetJoueursItem(string id)
        {
            return ApiClient.Appeler<Joueurs>(HttpMethod.Get, "joueurs/" + id);
        }

        public Joueurs PutJoueursItem(string id, Joueurs joueur)
        {
            return ApiClient.Appeler<Joueurs>(HttpMethod.Put, "joueurs/" + id, joueur);
        }
    }
}
