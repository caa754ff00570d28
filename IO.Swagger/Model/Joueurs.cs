/*
 * Holds one player record for the joueurs routes. System.Text.Json builds it through the single
 * constructor, binding each parameter to the property with the same name, and then sets Id, which
 * the constructor lacks, through its setter.
 */
namespace IO.Swagger.Model
{
    public class Joueurs
    {
        /// <summary>
        /// If a parameter is renamed so that it no longer matches a property, reading a Joueurs
        /// reply throws instead of filling the object.
        /// </summary>
        public Joueurs(string nom, string prenom, string pseudo, string mdp, string adresse, string villeh, string portable, string mail, string avatar, string datenaissance, int? solde, bool? archive)
        {
            Nom = nom;
            Prenom = prenom;
            Pseudo = pseudo;
            Mdp = mdp;
            Adresse = adresse;
            Villeh = villeh;
            Portable = portable;
            Mail = mail;
            Avatar = avatar;
            Datenaissance = datenaissance;
            Solde = solde;
            Archive = archive;
        }

        public int? Id { get; set; }
        public string Nom { get; set; }
        public string Prenom { get; set; }
        public string Pseudo { get; set; }
        public string Mdp { get; set; }
        public string Adresse { get; set; }
        public string Villeh { get; set; }
        public string Portable { get; set; }
        public string Mail { get; set; }
        public string Avatar { get; set; }
        public string Datenaissance { get; set; }
        public int? Solde { get; set; }
        public bool? Archive { get; set; }
    }
}
