namespace IO.Swagger.Client
{
    /// <summary>
    /// Adresse de l'API et identifiants de l'autorisation HTTP basic
    /// </summary>
    public class Configuration
    {
        public static Configuration Default { get; set; } = new Configuration();

        public string BasePath { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
