/*
 * Fetches one Technicien by its escaped login; a non-success reply throws HttpRequestException.
 */
using System;
using System.Net.Http;
using IO.Swagger.Client;
using IO.Swagger.Model;

namespace IO.Swagger.Api
{
    public class TechnicienApi
    {
        public Technicien GetByLoginTechnicien(string login)
        {
            return ApiClient.Appeler<Technicien>(HttpMethod.Get, "techniciens/login/" + Uri.EscapeDataString(login));
        }
    }
}
