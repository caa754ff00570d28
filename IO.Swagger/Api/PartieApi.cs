/*
 * Covers the parties routes through one ApiClient.Appeler call each: listing by reservation date,
 * reading, creating, replacing and deleting a Partie.
 */
using System.Collections.Generic;
using System.Net.Http;
using IO.Swagger.Client;
using IO.Swagger.Model;

namespace IO.Swagger.Api
{
    public class PartieApi
    {
        /// <summary>
        /// The date goes into the path unescaped, so it must hold no character that needs URL
        /// escaping, e.g. 2030-01-07.
        /// </summary>
        public List<Partie> GetByDateReservation(string date)
        {
            return ApiClient.Appeler<List<Partie>>(HttpMethod.Get, "parties/date/" + date);
        }

        public Partie GetPartieItem(string id)
        {
            return ApiClient.Appeler<Partie>(HttpMethod.Get, "parties/" + id);
        }

        public Partie PostPartieCollection(Partie partie)
        {
            return ApiClient.Appeler<Partie>(HttpMethod.Post, "parties", partie);
        }

        public Partie PutPartieItem(string id, Partie partie)
        {
            return ApiClient.Appeler<Partie>(HttpMethod.Put, "parties/" + id, partie);
        }

        public void DeletePartieItem(string id)
        {
            ApiClient.Appeler<object>(HttpMethod.Delete, "parties/" + id);
        }
    }
}
