/*
 * Wraps the associationparties routes of the REST API. Each method makes one ApiClient.Appeler
 * call with the matching HTTP verb, so any non-success status reaches the caller as an
 * HttpRequestException. Ids are appended to the path as given.
 */
using System.Collections.Generic;
using System.Net.Http;
using IO.Swagger.Client;
using IO.Swagger.Model;

namespace IO.Swagger.Api
{
    public class AssociationpartieApi
    {
        /// <summary>
        /// Takes an int, unlike the string ids of the other methods: 7 gives
        /// associationparties/partie/7.
        /// </summary>
        public List<Associationpartie> GetbyAssocPartie(int idpartie)
        {
            return ApiClient.Appeler<List<Associationpartie>>(HttpMethod.Get, "associationparties/partie/" + idpartie);
        }

        public Associationpartie PostAssociationpartieCollection(Associationpartie association)
        {
            return ApiClient.Appeler<Associationpartie>(HttpMethod.Post, "associationparties", association);
        }

        public Associationpartie PutAssociationpartieItem(string id, Associationpartie association)
        {
            return ApiClient.Appeler<Associationpartie>(HttpMethod.Put, "associationparties/" + id, association);
        }

        public void DeleteAssociationpartieItem(string id)
        {
            ApiClient.Appeler<object>(HttpMethod.Delete, "associationparties/" + id);
        }
    }
}
