/*
 * Window where twelve combo boxes each pick an obstacle for one numbered position of a game
 * session, using booking details passed in from the reservation screen. The first constructor
 * opens it in creation mode. The second takes a session id, opens in edit mode and preselects each
 * box from the session's stored obstacle associations. In creation mode the validate handler posts
 * a new session, debits the player's balance, records a debit operation, finds the new session
 * again and posts one association per position. In edit mode the modify handler overwrites the
 * existing associations instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;

namespace LeVraiPPE
{
    /// <summary>
    /// Logique d'interaction pour configuration.xaml
    /// </summary>

    public partial class configuration : Window
    {
        JoueursApi apiInstance;
        /// <summary>
        /// Booking details copied from the constructor arguments and read later by the click
        /// handlers. idPa is set only by the edit-mode constructor, so it stays null in creation
        /// mode, where btn_modifier is hidden.
        /// </summary>
        string salle, horraire, nbJoueur, pseudoJoueur, date, ville, idPa;
        int prix;
        /// <summary>
        /// Creation-mode constructor: it stores the booking details and fills every box, and all
        /// boxes start on 'Vide' because nothing exists yet for this session.
        /// </summary>
        public configuration(string _salle, string _ville, string _horraire, string _nbJoueur, string _date, string _pseudoJoueur, int _prix)
        {
            // The shared client configuration is filled from the application settings before any
            // API object is created here, so the API objects built later in this window use the
            // same credentials and base path.
            Configuration.Default.Username = System.Configuration.ConfigurationManager.AppSettings["Username"];
            Configuration.Default.Password = System.Configuration.ConfigurationManager.AppSettings["Password"];

            Configuration.Default.BasePath = System.Configuration.ConfigurationManager.AppSettings["BasePath"];
            apiInstance = new JoueursApi();

            InitializeComponent();

            // Creation mode shows validate and return and hides back and modify; the edit-mode
            // constructor shows and hides the opposite pairs.
            btn_back.Visibility = Visibility.Hidden;
            btn_modifier.Visibility = Visibility.Hidden;
            btn_valider.Visibility = Visibility.Visible;
            btn_return.Visibility = Visibility.Visible;
            salle = _salle;
            ville = _ville;
            horraire = _horraire;
            nbJoueur = _nbJoueur;
            date = _date;
            pseudoJoueur = _pseudoJoueur;
            prix = _prix;

            txt_prix.Text = prix.ToString();



            // Each box gets the same thirteen entries with 'Vide' at index 0, which the empty-box
            // counts and GetIdObstacle rely on.
            RemplirCb(cb_config1);
            RemplirCb(cb_config2);
            RemplirCb(cb_config3);
            RemplirCb(cb_config4);
            RemplirCb(cb_config5);
            RemplirCb(cb_config6);
            RemplirCb(cb_config7);
            RemplirCb(cb_config8);
            RemplirCb(cb_config9);
            RemplirCb(cb_config10);
            RemplirCb(cb_config11);
            RemplirCb(cb_config12);

        }

        /// <summary>
        /// Closes the edit-mode window without sending anything.
        /// </summary>
        private void btn_back_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btn_modifier_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Voulez-vous vraiment modifier cette partie ?", "Attention", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // Counts the boxes whose selected item is the 'Vide' entry.
                int c = 0;
                if (cb_config1.SelectedItem == ("Vide")) { c++; }
                if (cb_config2.SelectedItem == ("Vide")) { c++; }
                if (cb_config3.SelectedItem == ("Vide")) { c++; }
                if (cb_config4.SelectedItem == ("Vide")) { c++; }
                if (cb_config5.SelectedItem == ("Vide")) { c++; }
                if (cb_config6.SelectedItem == ("Vide")) { c++; }
                if (cb_config7.SelectedItem == ("Vide")) { c++; }
                if (cb_config8.SelectedItem == ("Vide")) { c++; }
                if (cb_config9.SelectedItem == ("Vide")) { c++; }
                if (cb_config10.SelectedItem == ("Vide")) { c++; }
                if (cb_config11.SelectedItem == ("Vide")) { c++; }
                if (cb_config12.SelectedItem == ("Vide")) { c++; }
                // With twelve boxes, c <= 9 lets the update run when at least three boxes hold an
                // obstacle; otherwise nothing is sent and the error message below is shown.
                if(c <= 9)
                {
                    AssociationpartieApi associationpartieApi = new AssociationpartieApi();
                    Associationpartie associ;
                    int idObs;
                    List<string> listIdAssoc = new List<string>();
                    // Association ids are taken in the order the API returns them for this
                    // session. The Put calls below pair box n with the nth id, so that order
                    // decides which record each box overwrites. Fewer than twelve records makes
                    // listIdAssoc[k] throw, and any earlier updates stay sent.
                    foreach (Associationpartie asso in associationpartieApi.GetbyAssocPartie(Convert.ToInt32(idPa)))
                    {
                        listIdAssoc.Add(asso.Idassociation.ToString());
                    }

                    // Each update rewrites position n of this session with the obstacle from box
                    // n. For example, box 3 on 'Poutre' (index 3) sends '/positions/3' with
                    // '/obstacles/4'.
                    idObs = GetIdObstacle(cb_config1);
                    associ = new Associationpartie("/positions/1", "/parties/" + idPa, null, null, "/obstacles/" + idObs.ToString());
                    associationpartieApi.PutAssociationpartieItem(listIdAssoc[0], associ);
                    idObs = GetIdObstacle(cb_config2);
                    associ = new Associationpartie("/positions/2", "/parties/" + idPa, null, null, "/obstacles/" + idObs.ToString());
                    associationpartieApi.PutAssociationpartieItem(listIdAssoc[1], associ);
                    idObs = GetIdObstacle(cb_config3);
                    associ = new Associationpartie("/positions/3", "/parties/" + idPa, null, null, "/obstacles/" + idObs.ToString());
                    associationpartieApi.PutAssociationpartieItem(listIdAssoc[2], associ);
                    idObs = GetIdObstacle(cb_config4);
                    associ = new Associationpartie("/positions/4", "/parties/" + idPa, null, null, "/obstacles/" + idObs.ToString());
                    associationpartieApi.PutAssociationpartieItem(listIdAssoc[3], associ);
                    idObs = GetIdObstacle(cb_config5);
                    associ = new Associationpartie("/positions/5", "/parties/" + idPa, null, null, "/obstacles/" + idObs.ToString());
                    associationpartieApi.PutAssociationpartieItem(listIdAssoc[4], associ);
                    idObs = GetIdObstacle(cb_config6);
                    associ = new Associationpartie("/positions/6", "/parties/" + idPa, null, null, "/obstacles/" + idObs.ToString());
                    associationpartieApi.PutAssociationpartieItem(listIdAssoc[5], associ);
                    idObs = GetIdObstacle(cb_config7);
                    associ = new Associationpartie("/positions/7", "/parties/" + idPa, null, null, "/obstacles/" + idObs.ToString());
                    associationpartieApi.PutAssociationpartieItem(listIdAssoc[6], associ);
                    idObs = GetIdObstacle(cb_config8);
                    associ = new Associationpartie("/positions/8", "/parties/" + idPa, null, null, "/obstacles/" + idObs.ToString());
                    associationpartieApi.PutAssociationpartieItem(listIdAssoc[7], associ);
                    idObs = GetIdObstacle(cb_config9);
                    associ = new Associationpartie("/positions/9", "/parties/" + idPa, null, null, "/obstacles/" + idObs.ToString());
                    associationpartieApi.PutAssociationpartieItem(listIdAssoc[8], associ);
                    idObs = GetIdObstacle(cb_config10);
                    associ = new Associationpartie("/positions/10", "/parties/" + idPa, null, null, "/obstacles/" + idObs.ToString());
                    associationpartieApi.PutAssociationpartieItem(listIdAssoc[9], associ);
                    idObs = GetIdObstacle(cb_config11);
                    associ = new Associationpartie("/positions/11", "/parties/" + idPa, null, null, "/obstacles/" + idObs.ToString());
                    associationpartieApi.PutAssociationpartieItem(listIdAssoc[10], associ);
                    idObs = GetIdObstacle(cb_config12);
                    associ = new Associationpartie("/positions/12", "/parties/" + idPa, null, null, "/obstacles/" + idObs.ToString());
                    associationpartieApi.PutAssociationpartieItem(listIdAssoc[11], associ);
                    // Reached only if all twelve Put calls returned without throwing.
                    MessageBox.Show("Modification des obstacles réussie !", "Opération réussie avec succès");
                    Close();
                }
                else MessageBox.Show("Veuillez sélectionner au moins 4 obstacles !", "Erreur");
            }
        }

        /// <summary>
        /// Returns to a reservation window rebuilt with the room, time, player count, date and
        /// player name; the town and price are not passed back.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            reservation window = new reservation(salle, horraire, nbJoueur, date, pseudoJoueur);
            window.Show();
            Close();
        }
        /// <summary>
        /// Creation-mode save. It runs a fixed sequence of calls: post the session, update the
        /// player's balance, post the debit operation, look the session up again, then post the
        /// twelve associations. A failure part-way leaves the earlier calls already applied.
        /// </summary>
        private void btn_valider_Click(object sender, RoutedEventArgs e)
        {

            // Counts the boxes still on index 0, the 'Vide' entry.
            int c = 0;
            if (cb_config1.SelectedIndex == 0) { c++; }
            if (cb_config2.SelectedIndex == 0) { c++; }
            if (cb_config3.SelectedIndex == 0) { c++; }
            if (cb_config4.SelectedIndex == 0) { c++; }
            if (cb_config5.SelectedIndex == 0) { c++; }
            if (cb_config6.SelectedIndex == 0) { c++; }
            if (cb_config7.SelectedIndex == 0) { c++; }
            if (cb_config8.SelectedIndex == 0) { c++; }
            if (cb_config9.SelectedIndex == 0) { c++; }
            if (cb_config10.SelectedIndex == 0) { c++; }
            if (cb_config11.SelectedIndex == 0) { c++; }
            if (cb_config12.SelectedIndex == 0) { c++; }
            // The same limit as in edit mode applies: at most nine of the twelve boxes may be
            // empty.
            if (c <= 9)
            {
                PartieApi partie = new PartieApi();
                JoueursApi joueurs = new JoueursApi();
                // The player record is fetched by name so that its id can be referenced as
                // '/joueurs/{id}' and its balance rewritten.
                Joueurs joueurmaj = joueurs.GetByPseudo(pseudoJoueur);
                // The new session links to this player and to the fixed director and technician
                // resources with id 1.
                IO.Swagger.Model.Partie nouvellePartie = new IO.Swagger.Model.Partie(salle, ville, date, horraire, Convert.ToInt32(nbJoueur), prix, "/joueurs/" + joueurmaj.Id, null, "/directeurs/1", "/techniciens/1");
                partie.PostPartieCollection(nouvellePartie);

                // A full copy of the player is sent back with PUT, with Solde reduced by prix. For
                // example, a balance of 50 and a price of 20 stores 30.
                Joueurs joueur = new Joueurs(joueurmaj.Nom, joueurmaj.Prenom, joueurmaj.Pseudo, joueurmaj.Mdp, joueurmaj.Adresse, joueurmaj.Villeh, joueurmaj.Portable, joueurmaj.Mail, joueurmaj.Avatar, joueurmaj.Datenaissance, joueurmaj.Solde - prix, joueurmaj.Archive);
                joueurs.PutJoueursItem(joueurmaj.Id.ToString(), joueur);

                OperationApi operationApi = new OperationApi();
                DateTime Date = DateTime.Today;
                // Today's date as four-digit year, month and day joined by hyphens, used as the
                // operation date.
                String SDate = Date.ToString("yyyy-MM-dd");

               String idJoueur = "/joueurs/"+joueurmaj.Id;



                // Records the booking price as a 'débit' operation for this player, linked to the
                // accountant resource with id 3.
                IO.Swagger.Model.Operation operation = new IO.Swagger.Model.Operation(SDate, prix, "débit", "/comptables/3", idJoueur );
                operationApi.PostOperationCollection(operation);

                AssociationpartieApi associationpartieApi = new AssociationpartieApi();
                IO.Swagger.Model.Partie partietrouver = nouvellePartie;
                // Collects the sessions returned for the booking date into a list before searching
                // it.
                List<IO.Swagger.Model.Partie> partiesDuJour = new List<IO.Swagger.Model.Partie>();

                // The new session's id is not read from the post call, so the session is looked up
                // again among those booked on the same date.
                foreach (IO.Swagger.Model.Partie par in partie.GetByDateReservation(date))
                {
                    partiesDuJour.Add(par);
                }
                foreach (IO.Swagger.Model.Partie par in partiesDuJour)
                {
                    // A session matches on room, time and player reference. When several match,
                    // the last one in the returned order wins. When none match, partietrouver
                    // keeps the locally built nouvellePartie.
                    if (par.Salle == salle && par.Horaire == horraire && par.Idjoueur == "/joueurs/" + joueurmaj.Id) { partietrouver = par; }
                }
                string Id_Partie = partietrouver.Idpartie.ToString();
                int idObs;
                IO.Swagger.Model.Associationpartie associ;

                // One association is posted for each position, pairing position n with the
                // obstacle chosen in box n. A box left on 'Vide' posts obstacle 1.
                idObs = GetIdObstacle(cb_config1);
                associ = new IO.Swagger.Model.Associationpartie("/positions/1", "/parties/"+Id_Partie, null, null, "/obstacles/" + idObs.ToString());
                associationpartieApi.PostAssociationpartieCollection(associ);
                idObs = GetIdObstacle(cb_config2);
                associ = new IO.Swagger.Model.Associationpartie("/positions/2", "/parties/" + Id_Partie, null, null, "/obstacles/" + idObs.ToString());
                associationpartieApi.PostAssociationpartieCollection(associ);
                idObs = GetIdObstacle(cb_config3);
                associ = new IO.Swagger.Model.Associationpartie("/positions/3", "/parties/" + Id_Partie, null, null, "/obstacles/" + idObs.ToString());
                associationpartieApi.PostAssociationpartieCollection(associ);
                idObs = GetIdObstacle(cb_config4);
                associ = new IO.Swagger.Model.Associationpartie("/positions/4", "/parties/" + Id_Partie, null, null, "/obstacles/" + idObs.ToString());
                associationpartieApi.PostAssociationpartieCollection(associ);
                idObs = GetIdObstacle(cb_config5);
                associ = new IO.Swagger.Model.Associationpartie("/positions/5", "/parties/" + Id_Partie, null, null, "/obstacles/" + idObs.ToString());
                associationpartieApi.PostAssociationpartieCollection(associ);
                idObs = GetIdObstacle(cb_config6);
                associ = new IO.Swagger.Model.Associationpartie("/positions/6", "/parties/" + Id_Partie, null, null, "/obstacles/" + idObs.ToString());
                associationpartieApi.PostAssociationpartieCollection(associ);
                idObs = GetIdObstacle(cb_config7);
                associ = new IO.Swagger.Model.Associationpartie("/positions/7", "/parties/" + Id_Partie, null, null, "/obstacles/" + idObs.ToString());
                associationpartieApi.PostAssociationpartieCollection(associ);
                idObs = GetIdObstacle(cb_config8);
                associ = new IO.Swagger.Model.Associationpartie("/positions/8", "/parties/" + Id_Partie, null, null, "/obstacles/" + idObs.ToString());
                associationpartieApi.PostAssociationpartieCollection(associ);
                idObs = GetIdObstacle(cb_config9);
                associ = new IO.Swagger.Model.Associationpartie("/positions/9", "/parties/" + Id_Partie, null, null, "/obstacles/" + idObs.ToString());
                associationpartieApi.PostAssociationpartieCollection(associ);
                idObs = GetIdObstacle(cb_config10);
                associ = new IO.Swagger.Model.Associationpartie("/positions/10", "/parties/" + Id_Partie, null, null, "/obstacles/" + idObs.ToString());
                associationpartieApi.PostAssociationpartieCollection(associ);
                idObs = GetIdObstacle(cb_config11);
                associ = new IO.Swagger.Model.Associationpartie("/positions/11", "/parties/" + Id_Partie, null, null, "/obstacles/" + idObs.ToString());
                associationpartieApi.PostAssociationpartieCollection(associ);
                idObs = GetIdObstacle(cb_config12);
                associ = new IO.Swagger.Model.Associationpartie("/positions/12", "/parties/" + Id_Partie, null, null, "/obstacles/" + idObs.ToString());
                associationpartieApi.PostAssociationpartieCollection(associ);
                MessageBox.Show("Partie créée avec succès !", "Opération terminée");
                // Opens a new reservation window with the parameterless constructor rather than
                // the one carrying booking details, then closes this one.
                reservation window = new reservation();
                window.Show();
                Close();
            }
            else MessageBox.Show("Veuillez sélectionner au moins 4 obstacles !", "Erreur");

        }

        /// <summary>
        /// Edit-mode constructor. It fills the boxes first, then sets their selections from the
        /// session's existing associations, so RemplirCb's default of index 0 is overwritten.
        /// </summary>
        public configuration(string _salle, string _ville, string _horraire, string _nbJoueur, string _date, string _pseudoJoueur, int _prix, string _idPa)
        {
            Configuration.Default.Username = System.Configuration.ConfigurationManager.AppSettings["Username"];
            Configuration.Default.Password = System.Configuration.ConfigurationManager.AppSettings["Password"];
            Configuration.Default.BasePath = System.Configuration.ConfigurationManager.AppSettings["BasePath"];
            apiInstance = new JoueursApi();

            InitializeComponent();

            btn_back.Visibility = Visibility.Visible;
            btn_modifier.Visibility = Visibility.Visible;
            btn_valider.Visibility = Visibility.Hidden;
            btn_return.Visibility = Visibility.Hidden;
            salle = _salle;
            ville = _ville;
            horraire = _horraire;
            nbJoueur = _nbJoueur;
            date = _date;
            pseudoJoueur = _pseudoJoueur;
            prix = _prix;
            idPa = _idPa;

            txt_prix.Text = prix.ToString();

            RemplirCb(cb_config1);
            RemplirCb(cb_config2);
            RemplirCb(cb_config3);
            RemplirCb(cb_config4);
            RemplirCb(cb_config5);
            RemplirCb(cb_config6);
            RemplirCb(cb_config7);
            RemplirCb(cb_config8);
            RemplirCb(cb_config9);
            RemplirCb(cb_config10);
            RemplirCb(cb_config11);
            RemplirCb(cb_config12);



            // Loads every association stored for session idPa into a list.
            AssociationpartieApi associationpartieApi = new AssociationpartieApi();
            List<Associationpartie> associationparties = new List<Associationpartie>();

            foreach (Associationpartie asspartie in associationpartieApi.GetbyAssocPartie(Convert.ToInt32(idPa)))
            {
                associationparties.Add(asspartie);
            }

            // The loop walks a snapshot so that writing into the list does not disturb the
            // enumeration. Each record whose Idposition is "1" to "12" is written to index
            // position minus one. Records with any other Idposition stay where the API placed
            // them. The list needs at least twelve entries, or the assignments throw.
            foreach (Associationpartie asso in associationparties.ToArray())
            {
                switch (asso.Idposition)
                {
                    case "1": associationparties[0] = asso; break;
                    case "2": associationparties[1] = asso; break;
                    case "3": associationparties[2] = asso; break;
                    case "4": associationparties[3] = asso; break;
                    case "5": associationparties[4] = asso; break;
                    case "6": associationparties[5] = asso; break;
                    case "7": associationparties[6] = asso; break;
                    case "8": associationparties[7] = asso; break;
                    case "9": associationparties[8] = asso; break;
                    case "10": associationparties[9] = asso; break;
                    case "11": associationparties[10] = asso; break;
                    case "12": associationparties[11] = asso; break;
                }
            }

            int id;

            // Idobstacle is a path such as '/obstacles/5'. Substring(11) drops the 11-character
            // '/obstacles/' prefix, and the id minus one is the box index, the reverse of
            // GetIdObstacle. So '/obstacles/5' selects index 4, 'Piscine'.
            id = Convert.ToInt32(associationparties[0].Idobstacle.Substring(11));
            cb_config1.SelectedIndex = id - 1;
            id = Convert.ToInt32(associationparties[1].Idobstacle.Substring(11));
            cb_config2.SelectedIndex = id - 1;
            id = Convert.ToInt32(associationparties[2].Idobstacle.Substring(11));
            cb_config3.SelectedIndex = id - 1;
            id = Convert.ToInt32(associationparties[3].Idobstacle.Substring(11));
            cb_config4.SelectedIndex = id - 1;
            id = Convert.ToInt32(associationparties[4].Idobstacle.Substring(11));
            cb_config5.SelectedIndex = id - 1;
            id = Convert.ToInt32(associationparties[5].Idobstacle.Substring(11));
            cb_config6.SelectedIndex = id - 1;
            id = Convert.ToInt32(associationparties[6].Idobstacle.Substring(11));
            cb_config7.SelectedIndex = id - 1;
            id = Convert.ToInt32(associationparties[7].Idobstacle.Substring(11));
            cb_config8.SelectedIndex = id - 1;
            id = Convert.ToInt32(associationparties[8].Idobstacle.Substring(11));
            cb_config9.SelectedIndex = id - 1;
            id = Convert.ToInt32(associationparties[9].Idobstacle.Substring(11));
            cb_config10.SelectedIndex = id - 1;
            id = Convert.ToInt32(associationparties[10].Idobstacle.Substring(11));
            cb_config11.SelectedIndex = id - 1;
            id = Convert.ToInt32(associationparties[11].Idobstacle.Substring(11));
            cb_config12.SelectedIndex = id - 1;


        }

        /// <summary>
        /// Appends the thirteen entries in a fixed order and selects 'Vide'. The order matters
        /// because obstacle ids are derived from the index, and calling this twice on one box
        /// appends the list again.
        /// </summary>
        public void RemplirCb(ComboBox cb)
        {
            cb.Items.Add("Vide");
            cb.Items.Add("Haie");
            cb.Items.Add("Corde");
            cb.Items.Add("Poutre");
            cb.Items.Add("Piscine");
            cb.Items.Add("Enigme");
            cb.Items.Add("Trampoline");
            cb.Items.Add("Tir arc");
            cb.Items.Add("Toboggan");
            cb.Items.Add("Tapis course");
            cb.Items.Add("Escalade");
            cb.Items.Add("Ballon");
            cb.Items.Add("Fosse reception");
            cb.SelectedIndex = 0;
        }

        /// <summary>
        /// Maps the selected index 0 to 12 to obstacle id index + 1, so 'Vide' gives 1 and 'Fosse
        /// reception' gives 13. Any other index, such as -1 when nothing is selected, returns 0.
        /// </summary>
        public int GetIdObstacle(ComboBox cb)
        {
            int id=0;
            switch (cb.SelectedIndex)
            {
                case 0:id = 1; break;
                case 1: id = 2; break;
                case 2: id = 3; break;
                case 3: id = 4; break;
                case 4: id = 5; break;
                case 5: id = 6; break;
                case 6: id = 7; break;
                case 7: id = 8; break;
                case 8: id = 9; break;
                case 9: id = 10; break;
                case 10: id = 11; break;
                case 11: id = 12; break;
                case 12: id = 13; break;
            }
            return id;
        }



    }
}
