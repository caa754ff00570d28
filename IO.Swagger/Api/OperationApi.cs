/*
 * Posts one Operation and returns the server's reply, read back as an Operation.
 */
using System.Net.Http;
using IO.Swagger.Client;
using IO.Swagger.Model;

namespace IO.Swagger.Api
{
    public class OperationApi
    {
        public Operation PostOperationCollection(Operation operation)
        {
            return ApiClient.Appeler<Operation>(HttpMethod.Post, "operations", operation);
        }
    }
}
