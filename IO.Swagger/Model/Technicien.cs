/*
 * Keeps only Mdp from a technicien reply; other JSON fields are ignored.
 */
namespace IO.Swagger.Model
{
    public class Technicien
    {
        public string Mdp { get; set; }
    }
}
