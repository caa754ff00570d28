/*
 * Replays, against the API server that ServeurApi starts, the sequences of IO.Swagger calls the
 * windows make, and checks what each sequence leaves there. All tests share one server through
 * IClassFixture, so records persist from one test to the next. Each test therefore books its
 * parties on its own dates, so that a list by date sees only that test's parties. Reserver posts a
 * Partie and Configurer posts its 12 obstacle links; most tests build on both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using IO.Swagger.Api;
using IO.Swagger.Model;
using Xunit;

namespace LeVraiPPE.Tests
{
    /// <summary>
    /// Chaque travail des fenêtres, par les appels IO.Swagger qu'elles font, dans leur ordre
    /// </summary>
    public class ReservationTests : IClassFixture<ServeurApi>
    {
        private readonly PartieApi partieApi = new PartieApi();
        private readonly JoueursApi joueursApi = new JoueursApi();
        private readonly AssociationpartieApi associationpartieApi = new AssociationpartieApi();

        /// <summary>
        /// The fixture parameter makes xUnit create ServeurApi first. Its constructor points
        /// Configuration.Default at the server, and the api fields read that configuration only
        /// when they call.
        /// </summary>
        public ReservationTests(ServeurApi serveur)
        {
        }

        /// <summary>
        /// Price 30 and city Annecy are fixed. The joueur is passed as a path, so idJoueur 3 gives
        /// /joueurs/3. The returned Partie carries the Idpartie the server assigned.
        /// </summary>
        private Partie Reserver(string salle, string date, string horaire, int nbJoueurs, int idJoueur)
        {
            return partieApi.PostPartieCollection(new Partie(salle, "Annecy", date, horaire, nbJoueurs, 30, "/joueurs/" + idJoueur, null, "/directeurs/1", "/techniciens/1"));
        }

        // Les 12 obstacles d'une partie, comme configuration.btn_valider_Click les pose
        private void Configurer(int? idPartie)
        {
            // Position n holds obstacle n, for n from 1 to 12. The links are posted in that order,
            // and later asserts on list order depend on it.
            for (int position = 1; position <= 12; position++)
                associationpartieApi.PostAssociationpartieCollection(new Associationpartie("/positions/" + position, "/parties/" + idPartie, null, null, "/obstacles/" + position));
        }

        [Fact]
        public void Connexion_donne_le_mot_de_passe_du_technicien_ou_echoue()
        {
            TechnicienApi technicienApi = new TechnicienApi();

            Assert.Equal("salle2026", technicienApi.GetByLoginTechnicien("tmartin").Mdp);
            Assert.Equal("obstacle74", technicienApi.GetByLoginTechnicien("lgarnier").Mdp);
            // A non-success reply for an unknown login reaches the test as the
            // HttpRequestException thrown by EnsureSuccessStatusCode.
            Assert.Throws<HttpRequestException>(() => technicienApi.GetByLoginTechnicien("inconnu"));
        }

        [Fact]
        public void Planning_ne_donne_que_les_parties_du_jour()
        {
            Partie navire = Reserver("Navire", "2030-01-07", "08-30-00", 2, 1);
            Partie avion = Reserver("Avion", "2030-01-07", "17-00-00", 3, 2);
            // This third partie is on the next day, so the 2030-01-07 list must exclude it. The
            // sequence asserts below also require the two others to come back in creation order.
            Reserver("Navire", "2030-01-08", "08-30-00", 2, 1);

            List<Partie> jour = partieApi.GetByDateReservation("2030-01-07");

            Assert.Equal(new[] { navire.Idpartie, avion.Idpartie }, jour.Select(p => p.Idpartie));
            Assert.Equal(new[] { "Navire", "Avion" }, jour.Select(p => p.Salle));
            Assert.Equal(new[] { "08-30-00", "17-00-00" }, jour.Select(p => p.Horaire));
            Assert.Equal(new[] { "/joueurs/1", "/joueurs/2" }, jour.Select(p => p.Idjoueur));
            Assert.Empty(partieApi.GetByDateReservation("2030-01-09"));
        }

        [Fact]
        public void Reservation_voit_le_creneau_pris_le_pseudo_inconnu_et_le_solde()
        {
            Reserver("Retro", "2030-02-04", "14-00-00", 4, 1);

            Assert.Contains(partieApi.GetByDateReservation("2030-02-04"), p => p.Salle == "Retro" && p.Horaire == "14-00-00");
            Assert.Throws<HttpRequestException>(() => joueursApi.GetByPseudo("personne"));
            Assert.True(joueursApi.GetByPseudo("julie74").Solde >= 180);
            // A null Solde also passes this check, because comparing a null int? with 30 gives
            // false.
            Assert.False(joueursApi.GetByPseudo("emmap").Solde >= 30);
        }

        [Fact]
        public void Validation_cree_la_partie_debite_le_joueur_et_pose_les_obstacles()
        {
            string date = "2030-03-05", salle = "Univers", horaire = "10-00-00";
            int prix = 30;

            Joueurs joueurmaj = joueursApi.GetByPseudo("hugo_b");
            partieApi.PostPartieCollection(new Partie(salle, "Chamonix", date, horaire, 1, prix, "/joueurs/" + joueurmaj.Id, null, "/directeurs/1", "/techniciens/1"));
            // PutJoueursItem sends the whole record, so every field is copied from joueurmaj and
            // only Solde is lowered by prix.
            joueursApi.PutJoueursItem(joueurmaj.Id.ToString(), new Joueurs(joueurmaj.Nom, joueurmaj.Prenom, joueurmaj.Pseudo, joueurmaj.Mdp, joueurmaj.Adresse, joueurmaj.Villeh, joueurmaj.Portable, joueurmaj.Mail, joueurmaj.Avatar, joueurmaj.Datenaissance, joueurmaj.Solde - prix, joueurmaj.Archive));
            Operation debit = new OperationApi().PostOperationCollection(new Operation("2030-03-01", prix, "débit", "/comptables/3", "/joueurs/" + joueurmaj.Id));
            // The new Partie is found again by date, salle, horaire and joueur. Single throws
            // unless exactly one Partie matches.
            Partie partietrouver = partieApi.GetByDateReservation(date).Single(p => p.Salle == salle && p.Horaire == horaire && p.Idjoueur == "/joueurs/" + joueurmaj.Id);
            Configurer(partietrouver.Idpartie);

            Joueurs apres = joueursApi.GetJoueursItem(joueurmaj.Id.ToString());
            // The 20 means hugo_b's balance was 50 before this test (50 − 30 = 20). The /joueurs/2
            // below likewise means hugo_b's Id is 2.
            Assert.Equal(20, apres.Solde);
            Assert.Equal(new[] { "hugo_b", "Bernard", "hugo.bernard@example.com", "1988-11-02" }, new[] { apres.Pseudo, apres.Nom, apres.Mail, apres.Datenaissance });
            Assert.NotNull(debit.Idoperation);
            Assert.Equal(new object[] { "débit", 30, "/joueurs/2" }, new object[] { debit.Type, debit.Montant, debit.Idjoueur });
            // Positions must come back as 1 to 12, the order in which Configurer posted them.
            Assert.Equal(Enumerable.Range(1, 12).Select(i => "/positions/" + i),
                associationpartieApi.GetbyAssocPartie(partietrouver.Idpartie.Value).Select(a => a.Idposition));
        }

        [Fact]
        public void Ouverture_redonne_la_partie_et_son_joueur()
        {
            Partie reservee = Reserver("Metropole", "2030-04-02", "12-30-00", 5, 3);

            Partie courant = partieApi.GetPartieItem(reservee.Idpartie.ToString());

            Assert.Equal(new[] { "Metropole", "2030-04-02", "12-30-00" }, new[] { courant.Salle, courant.Datereservation, courant.Horaire });
            Assert.Equal(5, courant.Nbjoueurs);
            // Substring(9) drops the nine characters of /joueurs/, so /joueurs/3 gives 3, which
            // must be emmap's id.
            Assert.Equal("emmap", joueursApi.GetJoueursItem(courant.Idjoueur.Substring(9)).Pseudo);
        }

        [Fact]
        public void Suppression_retire_les_obstacles_puis_la_partie()
        {
            Partie reservee = Reserver("Avion", "2030-05-06", "15-30-00", 2, 1);
            // A second partie at the same date and time checks that deleting one partie's links
            // leaves the other's 12 in place.
            Partie voisine = Reserver("Navire", "2030-05-06", "15-30-00", 2, 1);
            Configurer(reservee.Idpartie);
            Configurer(voisine.Idpartie);
            string idPartie = reservee.Idpartie.ToString();

            // Links are removed one by one by Idassociation, and only then is the partie itself
            // deleted.
            foreach (Associationpartie asso in associationpartieApi.GetbyAssocPartie(Convert.ToInt32(idPartie)))
                associationpartieApi.DeleteAssociationpartieItem(asso.Idassociation.ToString());
            partieApi.DeletePartieItem(idPartie);

            Assert.Empty(associationpartieApi.GetbyAssocPartie(reservee.Idpartie.Value));
            Assert.Equal(12, associationpartieApi.GetbyAssocPartie(voisine.Idpartie.Value).Count);
            // Only voisine is left on that date, which shows the partie itself is gone.
            Assert.Equal(new[] { voisine.Idpartie }, partieApi.GetByDateReservation("2030-05-06").Select(p => p.Idpartie));
        }

        [Fact]
        public void Modification_change_la_partie_et_reecrit_ses_obstacles()
        {
            Partie reservee = Reserver("Navire", "2030-06-03", "08-30-00", 2, 1);
            Configurer(reservee.Idpartie);
            string idPa = reservee.Idpartie.ToString();

            Partie modifiee = partieApi.PutPartieItem(idPa, new Partie("Navire", "Annecy", "2030-06-04", "10-00-00", 6, 155, "/joueurs/1", null, "/directeurs/1", "/techniciens/1"));
            List<Associationpartie> associationparties = associationpartieApi.GetbyAssocPartie(Convert.ToInt32(idPa));
            // Substring(11) drops /obstacles/, so /obstacles/7 gives 7. Before the rewrite, the
            // obstacles read 1 to 12 in list order.
            Assert.Equal(Enumerable.Range(1, 12), associationparties.Select(a => Convert.ToInt32(a.Idobstacle.Substring(11))));
            // Link i gets obstacle 13 − i: i = 0 gives 13 and i = 11 gives 2. The re-read list
            // therefore runs from 13 down to 2, which is Range(2, 12) reversed.
            for (int i = 0; i < 12; i++)
                associationpartieApi.PutAssociationpartieItem(associationparties[i].Idassociation.ToString(), new Associationpartie("/positions/" + (i + 1), "/parties/" + idPa, null, null, "/obstacles/" + (13 - i)));

            // The id in the path names the record, so the PUT keeps the same Idpartie.
            Assert.Equal(reservee.Idpartie, modifiee.Idpartie);
            Partie relue = partieApi.GetPartieItem(idPa);
            Assert.Equal(new[] { "2030-06-04", "10-00-00" }, new[] { relue.Datereservation, relue.Horaire });
            Assert.Equal(6, relue.Nbjoueurs);
            List<Associationpartie> reecrites = associationpartieApi.GetbyAssocPartie(Convert.ToInt32(idPa));
            Assert.Equal(Enumerable.Range(2, 12).Reverse(), reecrites.Select(a => Convert.ToInt32(a.Idobstacle.Substring(11))));
            // The same Idassociation values in the same order show the links were updated in place
            // rather than recreated.
            Assert.Equal(associationparties.Select(a => a.Idassociation), reecrites.Select(a => a.Idassociation));
        }

        [Fact]
        public void Un_id_absent_echoue_a_la_lecture_et_a_la_suppression()
        {
            // 99999 is expected to match no record. Every call must throw, including the deletes,
            // which return nothing on success.
            Assert.Throws<HttpRequestException>(() => partieApi.GetPartieItem("99999"));
            Assert.Throws<HttpRequestException>(() => joueursApi.GetJoueursItem("99999"));
            Assert.Throws<HttpRequestException>(() => partieApi.DeletePartieItem("99999"));
            Assert.Throws<HttpRequestException>(() => associationpartieApi.DeleteAssociationpartieItem("99999"));
        }
    }
}
