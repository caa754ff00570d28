/*
 * Moves one Associationpartie between JSON and the Api classes. The constructor fills every field
 * except Idassociation, which is set through its setter when a reply is read.
 */
namespace IO.Swagger.Model
{
    public class Associationpartie
    {
        public Associationpartie(string idposition, string idpartie, int? temps, int? score, string idobstacle)
        {
            Idposition = idposition;
            Idpartie = idpartie;
            Temps = temps;
            Score = score;
            Idobstacle = idobstacle;
        }

        public int? Idassociation { get; set; }
        public string Idposition { get; set; }
        public string Idpartie { get; set; }
        public int? Temps { get; set; }
        public int? Score { get; set; }
        public string Idobstacle { get; set; }
    }
}
