/*
 * Holds one Partie for PartieApi. Idpartie is not a constructor parameter, so it stays null on a
 * new Partie and, being null, is left out of the posted JSON.
 */
namespace IO.Swagger.Model
{
    public class Partie
    {
        /// <summary>
        /// Parameters bind to properties by name when replies are read. The id fields are strings,
        /// which the tests fill with paths such as /joueurs/1.
        /// </summary>
        public Partie(string salle, string ville, string datereservation, string horaire, int? nbjoueurs, int? prix, string idjoueur, string idcomptable, string iddirecteur, string idtechnicien)
        {
            Salle = salle;
            Ville = ville;
            Datereservation = datereservation;
            Horaire = horaire;
            Nbjoueurs = nbjoueurs;
            Prix = prix;
            Idjoueur = idjoueur;
            Idcomptable = idcomptable;
            Iddirecteur = iddirecteur;
            Idtechnicien = idtechnicien;
        }

        public int? Idpartie { get; set; }
        public string Salle { get; set; }
        public string Ville { get; set; }
        public string Datereservation { get; set; }
        public string Horaire { get; set; }
        public int? Nbjoueurs { get; set; }
        public int? Prix { get; set; }
        public string Idjoueur { get; set; }
        public string Idcomptable { get; set; }
        public string Iddirecteur { get; set; }
        public string Idtechnicien { get; set; }
    }
}
