/*
 * Starts the API server inside the test process and points Configuration.Default at it. A free
 * port is found by binding a listener to port 0, reading the port the system chose and releasing
 * it. The server's entry point runs on a background thread, so it stops with the test process. The
 * constructor polls the port up to 100 times, 100 ms apart, which is about 10 seconds. If no
 * connection succeeds, it still returns without raising an error.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using IO.Swagger.Client;

namespace LeVraiPPE.Tests
{
    /// <summary>
    /// Démarre le stand-in de l'API (stubs/ApiServer) sur un port libre de la boucle locale
    /// et y dirige Configuration.Default
    /// </summary>
    public class ServeurApi
    {
        public ServeurApi()
        {
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int port = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();

            string adresse = "http://127.0.0.1:" + port;
            string[] arguments = { "--urls", adresse, "--Logging:LogLevel:Default=Warning" };
            MethodInfo entree = Assembly.Load("ApiServer").EntryPoint;
            new Thread(() => entree.Invoke(null, new object[] { arguments })) { IsBackground = true }.Start();

            Configuration.Default.BasePath = adresse + "/";
            Configuration.Default.Username = "api_user";
            Configuration.Default.Password = "API_PASSWORD";

            for (int essai = 0; essai < 100; essai++)
            {
                try
                {
                    using TcpClient client = new TcpClient("127.0.0.1", port);
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
