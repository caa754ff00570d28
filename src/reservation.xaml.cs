/*
 * Runs a WPF booking screen for escape-game rooms. It loads every partie of the current
 * Monday-to-Sunday week through the REST client and lays them out in a grid of list boxes, 7 days
 * by 6 slots, for the room picked in cbx_salle. Staff can create, edit or delete a partie.
 * Creating or editing checks the date, the room and slot, the player pseudo and the player's
 * balance, then hands over to the configuration window. Picking a grid entry loads that partie
 * into the form, switches the buttons into edit mode and stores its id in lbl_hidden for the
 * modify and delete handlers. After a save or delete the week is fetched again into the shared
 * parties list and the grid is emptied until a room is chosen again.
 */
using System;
using System.Collections.Generic;
using IO.Swagger.Client;
using IO.Swagger.Api;
using IO.Swagger.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace LeVraiPPE
{
    /// <summary>
    /// Logique d'interaction pour reservation.xaml
    /// </summary>
    public partial class reservation : Window
    {
        /// <summary>
        /// Player client. The first constructor creates it, and the create and modify handlers
        /// build a new one before each pseudo lookup, so the pre-filling constructor can leave it
        /// unset.
        /// </summary>
        private JoueursApi apiInstance;
        /// <summary>
        /// Partie client used to read the week's bookings and the parties on a chosen date. Each of
        /// those loads replaces it with a fresh instance.
        /// </summary>
        private PartieApi party;
        /// <summary>
        /// Monday that starts the displayed week. The loading loops move it forward one day per
        /// pass, so after a load it holds the following Monday rather than the start of the week.
        /// </summary>
        private DateTime jour;
        /// <summary>
        /// Sunday that ends the displayed week. It is only used to build the week label.
        /// </summary>
        private DateTime jour2;
        /// <summary>
        /// Every partie booked on the seven displayed days, for all rooms.
        /// cbx_salle_SelectionChanged filters this list by room to fill the grid, so it has to be
        /// reloaded after any booking change or the grid shows stale entries.
        /// </summary>
        private List<Partie> parties;
        /// <summary>
        /// This field and the four below only get values in the pre-filling constructor. They hold
        /// the caller's room name, slot string, player count, "yyyy-MM-dd" date and pseudo.
        /// </summary>
        private string salle;
        private string horraire;
        private string nbJoueur;
        private string date;
        private string pseudoJoueur;

        /// <summary>
        /// Opens the screen with an empty form set to today and the current week's parties loaded.
        /// The grid stays empty until a room is selected in cbx_salle.
        /// </summary>
        public reservation()
        {
            // Configure HTTP basic authorization
            Configuration.Default.Username = System.Configuration.ConfigurationManager.AppSettings["Username"];
            Configuration.Default.Password = System.Configuration.ConfigurationManager.AppSettings["Password"];
            Configuration.Default.BasePath = System.Configuration.ConfigurationManager.AppSettings["BasePath"];

            // The shared default configuration is set first because the generated API classes read
            // it when they are created.
            this.apiInstance = new JoueursApi();

            InitializeComponent();

            window_reservation.Height = 450;

            // lbl_hidden carries the id of the partie loaded by PartieInfo. Empty means no partie
            // is selected.
            lbl_hidden.Content = "";

            // Booking mode: disconnect and create are shown, and the edit-mode buttons are hidden.
            // PartieInfo swaps these, and every reset path restores them.
            btn_deco.Visibility = Visibility.Visible;
            btn_configuration.Visibility = Visibility.Visible;
            btn_suppr.Visibility = Visibility.Hidden;
            btn_modif.Visibility = Visibility.Hidden;
            btn_retour.Visibility = Visibility.Hidden;

            // Default booking date. It is replaced by the partie's own date when one is loaded.
            calendrier.SelectedDate = DateTime.Today;

            // Définition du premier et du dernier jour de la semaine
            if (DateTime.Today.DayOfWeek == DayOfWeek.Monday)
            {
                // Each branch steps back to Monday and forward to Sunday, and the two offsets
                // always span 6 days. On a Thursday, for example, the start is today minus 3 and
                // the end is today plus 3.
                jour = DateTime.Today;
                jour2 = DateTime.Today.AddDays(6);
            }
            else if (DateTime.Today.DayOfWeek == DayOfWeek.Tuesday)
            {
                jour = DateTime.Today.AddDays(-1);
                jour2 = DateTime.Today.AddDays(5);
            }
            else if (DateTime.Today.DayOfWeek == DayOfWeek.Wednesday)
            {
                jour = DateTime.Today.AddDays(-2);
                jour2 = DateTime.Today.AddDays(4);
            }
            else if (DateTime.Today.DayOfWeek == DayOfWeek.Thursday)
            {
                jour = DateTime.Today.AddDays(-3);
                jour2 = DateTime.Today.AddDays(3);
            }
            else if (DateTime.Today.DayOfWeek == DayOfWeek.Friday)
            {
                jour = DateTime.Today.AddDays(-4);
                jour2 = DateTime.Today.AddDays(2);
            }
            else if (DateTime.Today.DayOfWeek == DayOfWeek.Saturday)
            {
                jour = DateTime.Today.AddDays(-5);
                jour2 = DateTime.Today.AddDays(1);
            }
            else
            {
                // Sunday lands here. It counts as the last day of the week that began six days
                // earlier, so the end of the week is today itself.
                jour = DateTime.Today.AddDays(-6);
                jour2 = DateTime.Today.AddDays(0);
            }

            // Built before the loop because the loop moves jour past the week. Day and month print
            // without leading zeros.
            lbl_week.Content = "Semaine du " + jour.Day + "/" + jour.Month + " au " + jour2.Day + "/" + jour2.Month;

            // Pass counter for the seven days, Monday through Sunday.
            int x = 0;

            // Starts empty, so each constructor begins from a fresh week cache.
            parties = new List<Partie>();

            party = new PartieApi();

            string dateJour;

            // Remplir la liste des parties
            while (x != 7)
            {
                // Dates go to the API as "yyyy-MM-dd", the same layout the rest of the class
                // parses back with fixed substring offsets.
                dateJour = jour.ToString("yyyy-MM-dd");

                // A null answer skips that day. Otherwise every partie of the day is appended, so
                // parties ends up grouped day by day in week order.
                if (party.GetByDateReservation(dateJour) != null)
                {
                    foreach (Partie par in party.GetByDateReservation(dateJour))
                    {
                        parties.Add(par);
                    }
                }

                // Moving jour forward is what steps through the week. After the seventh pass jour
                // is the next week's Monday.
                jour = jour.AddDays(1);

                x++;
            }
        }

        /// <summary>
        /// Does the same setup and week load as the parameterless constructor, then pre-fills the
        /// form from the given strings. Room and slot strings use the same spellings the create
        /// handler produces. A value matching no case leaves that control as it was.
        /// </summary>
        public reservation(string _salle, string _horraire, string _nbJoueur, string _date, string _pseudoJoueur)
        {
            // Configure HTTP basic authorization
            Configuration.Default.Username = System.Configuration.ConfigurationManager.AppSettings["Username"];
            Configuration.Default.Password = System.Configuration.ConfigurationManager.AppSettings["Password"];
            Configuration.Default.BasePath = System.Configuration.ConfigurationManager.AppSettings["BasePath"];

            // No JoueursApi is created here. Both handlers that call GetByPseudo assign
            // apiInstance themselves first.
            InitializeComponent();

            window_reservation.Height = 450;

            lbl_hidden.Content = "";

            btn_deco.Visibility = Visibility.Visible;
            btn_configuration.Visibility = Visibility.Visible;
            btn_suppr.Visibility = Visibility.Hidden;
            btn_modif.Visibility = Visibility.Hidden;
            btn_retour.Visibility = Visibility.Hidden;

            calendrier.SelectedDate = DateTime.Today;

            // Définition du premier et du dernier jour de la semaine
            if (DateTime.Today.DayOfWeek == DayOfWeek.Monday)
            {
                jour = DateTime.Today;
                jour2 = DateTime.Today.AddDays(6);
            }
            else if (DateTime.Today.DayOfWeek == DayOfWeek.Tuesday)
            {
                jour = DateTime.Today.AddDays(-1);
                jour2 = DateTime.Today.AddDays(5);
            }
            else if (DateTime.Today.DayOfWeek == DayOfWeek.Wednesday)
            {
                jour = DateTime.Today.AddDays(-2);
                jour2 = DateTime.Today.AddDays(4);
            }
            else if (DateTime.Today.DayOfWeek == DayOfWeek.Thursday)
            {
                jour = DateTime.Today.AddDays(-3);
                jour2 = DateTime.Today.AddDays(3);
            }
            else if (DateTime.Today.DayOfWeek == DayOfWeek.Friday)
            {
                jour = DateTime.Today.AddDays(-4);
                jour2 = DateTime.Today.AddDays(2);
            }
            else if (DateTime.Today.DayOfWeek == DayOfWeek.Saturday)
            {
                jour = DateTime.Today.AddDays(-5);
                jour2 = DateTime.Today.AddDays(1);
            }
            else
            {
                jour = DateTime.Today.AddDays(-6);
                jour2 = DateTime.Today.AddDays(0);
            }

            // Same label rule as the first constructor: it is built before jour is advanced by the
            // loop.
            lbl_week.Content = "Semaine du " + jour.Day + "/" + jour.Month + " au " + jour2.Day + "/" + jour2.Month;

            int x = 0;

            parties = new List<Partie>();

            party = new PartieApi();

            string dateJour;

            // Will hold the parsed _date, which is applied to the calendar last.
            DateTime dt;

            // Remplir la liste des parties
            while (x != 7)
            {
                dateJour = jour.ToString("yyyy-MM-dd");

                if (party.GetByDateReservation(dateJour) != null)
                {
                    foreach (Partie par in party.GetByDateReservation(dateJour))
                    {
                        parties.Add(par);
                    }
                }

                jour = jour.AddDays(1);

                x++;
            }

            // The parameters are stored after the week load. The switches below only map these
            // strings onto controls.
            salle = _salle;
            horraire = _horraire;
            nbJoueur = _nbJoueur;
            date = _date;
            pseudoJoueur = _pseudoJoueur;

            // Room names map one-to-one onto the room radio buttons. Univers goes to rb_univers2.
            switch (salle)
            {
                case "Cauchemar_Chromatique":
                    rb_cauchemard.IsChecked = true;
                    break;

                case "Navire":
                    rb_navire.IsChecked = true;
                    break;

                case "Ile_Perdue":
                    rb_ile.IsChecked = true;
                    break;

                case "Retro":
                    rb_retro.IsChecked = true;
                    break;

                case "Tour_Du_Monde":
                    rb_tourMonde.IsChecked = true;
                    break;

                case "Metropole":
                    rb_metropole.IsChecked = true;
                    break;

                case "Avion":
                    rb_avion.IsChecked = true;
                    break;

                case "Univers":
                    rb_univers2.IsChecked = true;
                    break;
            }

            // Slots are dash-separated hh-mm-ss strings, and the six known ones map to
            // rb_horraire1 to rb_horraire6 in time order.
            switch (horraire)
            {
                case "08-30-00":
                    rb_horraire1.IsChecked = true;
                    break;

                case "10-00-00":
                    rb_horraire2.IsChecked = true;
                    break;

                case "12-30-00":
                    rb_horraire3.IsChecked = true;
                    break;

                case "14-00-00":
                    rb_horraire4.IsChecked = true;
                    break;

                case "15-30-00":
                    rb_horraire5.IsChecked = true;
                    break;

                case "17-00-00":
                    rb_horraire6.IsChecked = true;
                    break;
            }

            // A player count n selects combo index n-1. Counts outside 1 to 7 leave the combo
            // unchanged.
            switch (nbJoueur)
            {
                case "1":
                    cb_nbJoueur.SelectedIndex = 0;
                    break;

                case "2":
                    cb_nbJoueur.SelectedIndex = 1;
                    break;

                case "3":
                    cb_nbJoueur.SelectedIndex = 2;
                    break;

                case "4":
                    cb_nbJoueur.SelectedIndex = 3;
                    break;

                case "5":
                    cb_nbJoueur.SelectedIndex = 4;
                    break;

                case "6":
                    cb_nbJoueur.SelectedIndex = 5;
                    break;

                case "7":
                    cb_nbJoueur.SelectedIndex = 6;
                    break;
            }

            // Replaces the "Pseudo client" placeholder with the given pseudo.
            txt_pseudoClient.Text = pseudoJoueur;

            // Expects "yyyy-MM-dd": the year is read from characters 0-3, the month from 5-6 and
            // the day from 8-9. A string that is too short or not numeric throws here.
            dt = new DateTime(Convert.ToInt32(date.Substring(0, 4)), Convert.ToInt32(date.Substring(5, 2)), Convert.ToInt32(date.Substring(8, 2)));

            // Overrides the today default set earlier in this constructor.
            calendrier.SelectedDate = dt;
        }
        
        /// <summary>
        /// Books a new partie. It reads room, city, slot, player count, date and pseudo from the
        /// form and validates them. On success it opens the configuration window with the computed
        /// price and closes this window. Failures are reported in this order: past date, slot
        /// already taken, unknown pseudo, then insufficient balance.
        /// </summary>
        private void btn_configuration_Click(object sender, RoutedEventArgs e)
        {
            string salle, horraire, nbJoueur, pseudoJoueur, date, ville;

            DateTime dt = new DateTime();

            // Stays 0 when the player count matches no price case below.
            int prixPartie = 0;

            // Room and city are chosen as a pair. If none of the earlier radio buttons is checked,
            // the else branch books Univers in Chamonix.
            if (rb_cauchemard.IsChecked == true)
            {
                salle = "Cauchemar_Chromatique";
                ville = "Annecy";
            }
            else if (rb_ile.IsChecked == true)
            {
                salle = "Ile_Perdue";
                ville = "Annecy";
            }
            else if (rb_metropole.IsChecked == true)
            {
                salle = "Metropole";
                ville = "Thonons_les_bains";
            }
            else if (rb_avion.IsChecked == true)
            {
                salle = "Avion";
                ville = "Bonneville";
            }
            else if (rb_navire.IsChecked == true)
            {
                salle = "Navire";
                ville = "Annecy";
            }
            else if (rb_retro.IsChecked == true)
            {
                salle = "Retro";
                ville = "Annecy";
            }
            else if (rb_tourMonde.IsChecked == true)
            {
                salle = "Tour_Du_Monde";
                ville = "Thonons_les_bains";
            }
            else
            {
                salle = "Univers";
                ville = "Chamonix";
            }

            // If none of the first five slot buttons is checked, the 17-00-00 slot is used.
            if (rb_horraire1.IsChecked == true)
            {
                horraire = "08-30-00";
            }
            else if (rb_horraire2.IsChecked == true)
            {
                horraire = "10-00-00";
            }
            else if (rb_horraire3.IsChecked == true)
            {
                horraire = "12-30-00";
            }
            else if (rb_horraire4.IsChecked == true)
            {
                horraire = "14-00-00";
            }
            else if (rb_horraire5.IsChecked == true)
            {
                horraire = "15-30-00";
            }
            else
            {
                horraire = "17-00-00";
            }

            // Text of the selected combo item, which the price switch matches as "1" to "8".
            nbJoueur = cb_nbJoueur.Text;

            // A date must be selected, because casting a null SelectedDate to DateTime throws
            // InvalidOperationException.
            dt = (DateTime)calendrier.SelectedDate;

            // Same layout as the stored reservation dates, so the lookup below returns that day's
            // parties.
            date = dt.ToString("yyyy-MM-dd");

            party = new PartieApi();

            // The same flag serves two checks in turn: first the slot clash, later the pseudo
            // lookup.
            bool erreur = false;

            var list = new List<Partie>();

            // The day's parties are copied into a local list and then scanned. Any partie with the
            // same slot and room marks the request as a clash.
            foreach (Partie par in party.GetByDateReservation(date))
            {
                list.Add(par);
            }

            // The scan does not stop at a match, and erreur only ever goes from false to true.
            foreach (Partie par in list)
            {
                if (par.Horaire == horraire && par.Salle == salle)
                {
                    erreur = true;
                }
            }

            // Today is accepted. The date is tested before the clash flag, so a past date reports
            // "Date dépassée" even when the slot is also taken.
            if (dt >= DateTime.Today)
            {
                if (erreur == false)
                {
                    apiInstance = new JoueursApi();

                    // The result is thrown away. Any exception from the lookup, whatever its
                    // cause, is reported as an unknown user.
                    try
                    {
                        apiInstance.GetByPseudo(txt_pseudoClient.Text);
                    }
                    catch
                    {
                        erreur = true;
                    }

                    if (erreur == false)
                    {
                        pseudoJoueur = txt_pseudoClient.Text;

                        // A second lookup of the same pseudo, this time keeping the player so
                        // Solde can be read.
                        JoueursApi joueursApi = new JoueursApi();

                        Joueurs joueurCourant = joueursApi.GetByPseudo(pseudoJoueur);

                        // The price is 30 for one player plus 25 for each extra player. For 4
                        // players that is 30 + 3 × 25 = 105.
                        switch (nbJoueur)
                        {
                            case "1":
                                prixPartie = 30;
                                break;

                            case "2":
                                prixPartie = 55;
                                break;

                            case "3":
                                prixPartie = 80;
                                break;

                            case "4":
                                prixPartie = 105;
                                break;

                            case "5":
                                prixPartie = 130;
                                break;

                            case "6":
                                prixPartie = 155;
                                break;

                            case "7":
                                prixPartie = 180;
                                break;

                            case "8":
                                prixPartie = 205;
                                break;
                        }

                        // A balance equal to the price is enough. The balance is only compared
                        // here, not debited.
                        if (joueurCourant.Solde >= prixPartie)
                        {
                            pseudoJoueur = txt_pseudoClient.Text;

                            // The configuration window receives every chosen value plus the price.
                            // This window closes once that one is shown.
                            configuration window = new configuration(salle, ville, horraire, nbJoueur, date, pseudoJoueur, prixPartie);
                            window.Show();
                            Close();
                        }
                        else
                        {
                            MessageBox.Show("Solde client inssufisant !", "Erreur");
                        }
                    }
                    else
                    {
                        MessageBoxWrapper.Show("Utilisateur inconnu !", "Erreur");
                    }
                }
                else
                {
                    MessageBoxWrapper.Show("Salle déjà réservée sur ce créneau !", "Erreur");
                }
            }
            else
            {
                MessageBoxWrapper.Show("Date dépassée !", "Erreur");
            }
        }

        /// <summary>
        /// Opens a new Login window and closes this one.
        /// </summary>
        private void btn_deco_Click(object sender, RoutedEventArgs e)
        {
            Login window = new Login();
            window.Show();
            Close();
        }

        /// <summary>
        /// Puts the placeholder back when the box is left empty. Every reset path writes the same
        /// literal.
        /// </summary>
        private void txt_pseudoClient_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txt_pseudoClient.Text == "")
                txt_pseudoClient.Text = "Pseudo client";
        }

        /// <summary>
        /// Clears the placeholder on focus so typing starts in an empty box. Any other text is
        /// kept.
        /// </summary>
        private void txt_pseudoClient_GotFocus(object sender, RoutedEventArgs e)
        {
            if (txt_pseudoClient.Text == "Pseudo client")
                txt_pseudoClient.Text = "";
        }

        /// <summary>
        /// Deletes the partie whose id PartieInfo left in lbl_hidden, after a Yes/No confirmation.
        /// It then returns the screen to booking mode with the week fetched again.
        /// </summary>
        private void btn_suppr_Click(object sender, RoutedEventArgs e)
        {
            // Read before the prompt. It has to be numeric, because it is passed through
            // Convert.ToInt32 for the association lookup.
            string idPartie = lbl_hidden.Content.ToString();

            MessageBoxResult result = MessageBox.Show("Voulez-vous vraiment supprimer cette partie ?", "Attention", MessageBoxButton.YesNo);

            if (result == MessageBoxResult.Yes)
            {
                AssociationpartieApi associationpartieApi = new AssociationpartieApi();

                // All associations referring to the partie are gathered first and then deleted one
                // by one by Idassociation. This happens before the partie itself is deleted, so
                // none is left pointing at it.
                var list2 = new List<Associationpartie>();

                foreach (Associationpartie asso in associationpartieApi.GetbyAssocPartie(Convert.ToInt32(idPartie)))
                {
                    list2.Add(asso);
                }

                foreach (Associationpartie asso in list2)
                {
                    associationpartieApi.DeleteAssociationpartieItem(asso.Idassociation.ToString());
                }

                PartieApi pa = new PartieApi();

                // The partie delete takes the id as the string read from lbl_hidden.
                pa.DeletePartieItem(idPartie);

                MessageBox.Show("Suppression réussie !", "Opération terminée avec succès");

                // The same reset btn_retour does, plus a reload, since the deleted partie stays in
                // parties until the week is fetched again.
                btn_deco.Visibility = Visibility.Visible;
                btn_configuration.Visibility = Visibility.Visible;
                btn_suppr.Visibility = Visibility.Hidden;
                btn_modif.Visibility = Visibility.Hidden;
                btn_retour.Visibility = Visibility.Hidden;

                calendrier.SelectedDate = DateTime.Today;

                rb_cauchemard.IsChecked = true;
                rb_horraire1.IsChecked = true;
                cb_nbJoueur.SelectedIndex = 0;
                txt_pseudoClient.Text = "Pseudo client";

                // Définition du premier et du dernier jour de la semaine
                if (DateTime.Today.DayOfWeek == DayOfWeek.Monday)
                {
                    jour = DateTime.Today;
                    jour2 = DateTime.Today.AddDays(6);
                }
                else if (DateTime.Today.DayOfWeek == DayOfWeek.Tuesday)
                {
                    jour = DateTime.Today.AddDays(-1);
                    jour2 = DateTime.Today.AddDays(5);
                }
                else if (DateTime.Today.DayOfWeek == DayOfWeek.Wednesday)
                {
                    jour = DateTime.Today.AddDays(-2);
                    jour2 = DateTime.Today.AddDays(4);
                }
                else if (DateTime.Today.DayOfWeek == DayOfWeek.Thursday)
                {
                    jour = DateTime.Today.AddDays(-3);
                    jour2 = DateTime.Today.AddDays(3);
                }
                else if (DateTime.Today.DayOfWeek == DayOfWeek.Friday)
                {
                    jour = DateTime.Today.AddDays(-4);
                    jour2 = DateTime.Today.AddDays(2);
                }
                else if (DateTime.Today.DayOfWeek == DayOfWeek.Saturday)
                {
                    jour = DateTime.Today.AddDays(-5);
                    jour2 = DateTime.Today.AddDays(1);
                }
                else
                {
                    jour = DateTime.Today.AddDays(-6);
                    jour2 = DateTime.Today.AddDays(0);
                }

                lbl_week.Content = "Semaine du " + jour.Day + "/" + jour.Month + " au " + jour2.Day + "/" + jour2.Month;

                int x = 0;

                // parties is rebuilt from scratch so the deleted partie drops out of the cache.
                parties = new List<Partie>();

                party = new PartieApi();

                string dateJour;

                // Remplir la liste des parties
                while (x != 7)
                {
                    dateJour = jour.ToString("yyyy-MM-dd");

                    if (party.GetByDateReservation(dateJour) != null)
                    {
                        foreach (Partie par in party.GetByDateReservation(dateJour))
                        {
                            parties.Add(par);
                        }
                    }

                    jour = jour.AddDays(1);

                    x++;
                }

                // The grid is emptied rather than redrawn. It fills again only when a room is
                // chosen.
                lst_lun1.Items.Clear();
                lst_lun2.Items.Clear();
                lst_lun3.Items.Clear();
                lst_lun4.Items.Clear();
                lst_lun5.Items.Clear();
                lst_lun6.Items.Clear();
                lst_mar1.Items.Clear();
                lst_mar2.Items.Clear();
                lst_mar3.Items.Clear();
                lst_mar4.Items.Clear();
                lst_mar5.Items.Clear();
                lst_mar6.Items.Clear();
                lst_mer1.Items.Clear();
                lst_mer2.Items.Clear();
                lst_mer3.Items.Clear();
                lst_mer4.Items.Clear();
                lst_mer5.Items.Clear();
                lst_mer6.Items.Clear();
                lst_jeu1.Items.Clear();
                lst_jeu2.Items.Clear();
                lst_jeu3.Items.Clear();
                lst_jeu4.Items.Clear();
                lst_jeu5.Items.Clear();
                lst_jeu6.Items.Clear();
                lst_ven1.Items.Clear();
                lst_ven2.Items.Clear();
                lst_ven3.Items.Clear();
                lst_ven4.Items.Clear();
                lst_ven5.Items.Clear();
                lst_ven6.Items.Clear();
                lst_sam1.Items.Clear();
                lst_sam2.Items.Clear();
                lst_sam3.Items.Clear();
                lst_sam4.Items.Clear();
                lst_sam5.Items.Clear();
                lst_sam6.Items.Clear();
                lst_dim1.Items.Clear();
                lst_dim2.Items.Clear();
                lst_dim3.Items.Clear();
                lst_dim4.Items.Clear();
                lst_dim5.Items.Clear();
                lst_dim6.Items.Clear();
                // -1 clears the room choice. The selection-changed handler ignores -1, so the grid
                // stays empty.
                cbx_salle.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Edits the partie loaded by PartieInfo. The checks match booking, except the clash test
        /// ignores the partie being edited. Two separate Yes/No prompts follow: one stores the new
        /// parameters, the other opens the obstacle configuration.
        /// </summary>
        private void btn_modif_Click(object sender, RoutedEventArgs e)
        {
            string salle, horraire, nbJoueur, pseudoJoueur, date, ville;

            DateTime dt = new DateTime();

            int prixPartie = 0;

            if (rb_cauchemard.IsChecked == true)
            {
                salle = "Cauchemar_Chromatique";
                ville = "Annecy";
            }
            else if (rb_ile.IsChecked == true)
            {
                salle = "Ile_Perdue";
                ville = "Annecy";
            }
            else if (rb_metropole.IsChecked == true)
            {
                salle = "Metropole";
                ville = "Thonons_les_bains";
            }
            else if (rb_avion.IsChecked == true)
            {
                salle = "Avion";
                ville = "Bonneville";
            }
            else if (rb_navire.IsChecked == true)
            {
                salle = "Navire";
                ville = "Annecy";
            }
            else if (rb_retro.IsChecked == true)
            {
                salle = "Retro";
                ville = "Annecy";
            }
            else if (rb_tourMonde.IsChecked == true)
            {
                salle = "Tour_Du_Monde";
                ville = "Thonons_les_bains";
            }
            else
            {
                salle = "Univers";
                ville = "Chamonix";
            }

            if (rb_horraire1.IsChecked == true)
            {
                horraire = "08-30-00";
            }
            else if (rb_horraire2.IsChecked == true)
            {
                horraire = "10-00-00";
            }
            else if (rb_horraire3.IsChecked == true)
            {
                horraire = "12-30-00";
            }
            else if (rb_horraire4.IsChecked == true)
            {
                horraire = "14-00-00";
            }
            else if (rb_horraire5.IsChecked == true)
            {
                horraire = "15-30-00";
            }
            else
            {
                horraire = "17-00-00";
            }

            nbJoueur = cb_nbJoueur.Text;

            dt = (DateTime)calendrier.SelectedDate;

            date = dt.ToString("yyyy-MM-dd");

            // Fresh client for the clash lookup on the chosen date, as in the create handler.
            party = new PartieApi();

            bool erreur = false;

            var list = new List<Partie>();

            foreach (Partie par in party.GetByDateReservation(date))
                list.Add(par);

            foreach (Partie par in list)
            {
                // Comparing Idpartie with lbl_hidden lets the partie keep its own room and slot
                // without counting as a clash. Only other parties on that date conflict.
                if (par.Horaire == horraire && par.Salle == salle && par.Idpartie.ToString() != lbl_hidden.Content.ToString())
                {
                    erreur = true;
                }
            }

            // Same order of checks and messages as the create handler: date, clash, pseudo.
            if (dt >= DateTime.Today)
            {
                if (erreur == false)
                {
                    apiInstance = new JoueursApi();

                    try
                    {
                        apiInstance.GetByPseudo(txt_pseudoClient.Text);
                    }
                    catch
                    {
                        erreur = true;
                    }

                    if (erreur == false)
                    {
                        pseudoJoueur = txt_pseudoClient.Text;

                        JoueursApi joueursApi = new JoueursApi();

                        Joueurs joueurCourant = joueursApi.GetByPseudo(pseudoJoueur);

                        // Same price scale as booking: 30 plus 25 for each player after the first.
                        switch (nbJoueur)
                        {
                            case "1":
                                prixPartie = 30;
                                break;

                            case "2":
                                prixPartie = 55;
                                break;

                            case "3":
                                prixPartie = 80;
                                break;

                            case "4":
                                prixPartie = 105;
                                break;

                            case "5":
                                prixPartie = 130;
                                break;

                            case "6":
                                prixPartie = 155;
                                break;

                            case "7":
                                prixPartie = 180;
                                break;

                            case "8":
                                prixPartie = 205;
                                break;
                        }

                        // Id of the partie under edit. It is used by both the update and the
                        // obstacle window.
                        string idPartie = lbl_hidden.Content.ToString();

                        // Answering No skips the update but still leads to the obstacle prompt
                        // below.
                        MessageBoxResult result = MessageBox.Show("Modifier les paramètres de la partie ?", "Attention", MessageBoxButton.YesNo);

                        if (result == MessageBoxResult.Yes)
                        {
                            PartieApi pa = new PartieApi();

                            // Read again from the calendar. It gives the same "yyyy-MM-dd" string
                            // computed earlier.
                            date = calendrier.SelectedDate.Value.ToString("yyyy-MM-dd");

                            // The player is sent as a "/joueurs/" reference followed by the
                            // numeric Id. PartieInfo and the grid strip it back down to the bare
                            // id. The remaining arguments are passed as literal values.
                            Partie p = new Partie(salle, ville, date, horraire, Convert.ToInt32(nbJoueur), prixPartie, "/joueurs/" + joueurCourant.Id, null, "/directeurs/1", "/techniciens/1");


                            // Replaces the stored partie under the same id with the new values.
                            pa.PutPartieItem(idPartie, p);

                            MessageBox.Show("Modification réussie !","Opération terminée avec succès");

                            // After saving, the screen returns to booking mode and the week is
                            // fetched again so a changed room, day or slot shows in the right
                            // cell.
                            btn_deco.Visibility = Visibility.Visible;
                            btn_configuration.Visibility = Visibility.Visible;
                            btn_suppr.Visibility = Visibility.Hidden;
                            btn_modif.Visibility = Visibility.Hidden;
                            btn_retour.Visibility = Visibility.Hidden;

                            calendrier.SelectedDate = DateTime.Today;

                            rb_cauchemard.IsChecked = true;
                            rb_horraire1.IsChecked = true;
                            cb_nbJoueur.SelectedIndex = 0;
                            txt_pseudoClient.Text = "Pseudo client";

                            // Définition du premier et du dernier jour de la semaine
                            if (DateTime.Today.DayOfWeek == DayOfWeek.Monday)
                            {
                                jour = DateTime.Today;
                                jour2 = DateTime.Today.AddDays(6);
                            }
                            else if (DateTime.Today.DayOfWeek == DayOfWeek.Tuesday)
                            {
                                jour = DateTime.Today.AddDays(-1);
                                jour2 = DateTime.Today.AddDays(5);
                            }
                            else if (DateTime.Today.DayOfWeek == DayOfWeek.Wednesday)
                            {
                                jour = DateTime.Today.AddDays(-2);
                                jour2 = DateTime.Today.AddDays(4);
                            }
                            else if (DateTime.Today.DayOfWeek == DayOfWeek.Thursday)
                            {
                                jour = DateTime.Today.AddDays(-3);
                                jour2 = DateTime.Today.AddDays(3);
                            }
                            else if (DateTime.Today.DayOfWeek == DayOfWeek.Friday)
                            {
                                jour = DateTime.Today.AddDays(-4);
                                jour2 = DateTime.Today.AddDays(2);
                            }
                            else if (DateTime.Today.DayOfWeek == DayOfWeek.Saturday)
                            {
                                jour = DateTime.Today.AddDays(-5);
                                jour2 = DateTime.Today.AddDays(1);
                            }
                            else
                            {
                                jour = DateTime.Today.AddDays(-6);
                                jour2 = DateTime.Today.AddDays(0);
                            }

                            lbl_week.Content = "Semaine du " + jour.Day + "/" + jour.Month + " au " + jour2.Day + "/" + jour2.Month;

                            int x = 0;

                            parties = new List<Partie>();

                            party = new PartieApi();

                            string dateJour;

                            // Remplir la liste des parties
                            while (x != 7)
                            {
                                dateJour = jour.ToString("yyyy-MM-dd");

                                if (party.GetByDateReservation(dateJour) != null)
                                {
                                    foreach (Partie par in party.GetByDateReservation(dateJour))
                                    {
                                        parties.Add(par);
                                    }
                                }

                                jour = jour.AddDays(1);

                                x++;
                            }

                            lst_lun1.Items.Clear();
                            lst_lun2.Items.Clear();
                            lst_lun3.Items.Clear();
                            lst_lun4.Items.Clear();
                            lst_lun5.Items.Clear();
                            lst_lun6.Items.Clear();
                            lst_mar1.Items.Clear();
                            lst_mar2.Items.Clear();
                            lst_mar3.Items.Clear();
                            lst_mar4.Items.Clear();
                            lst_mar5.Items.Clear();
                            lst_mar6.Items.Clear();
                            lst_mer1.Items.Clear();
                            lst_mer2.Items.Clear();
                            lst_mer3.Items.Clear();
                            lst_mer4.Items.Clear();
                            lst_mer5.Items.Clear();
                            lst_mer6.Items.Clear();
                            lst_jeu1.Items.Clear();
                            lst_jeu2.Items.Clear();
                            lst_jeu3.Items.Clear();
                            lst_jeu4.Items.Clear();
                            lst_jeu5.Items.Clear();
                            lst_jeu6.Items.Clear();
                            lst_ven1.Items.Clear();
                            lst_ven2.Items.Clear();
                            lst_ven3.Items.Clear();
                            lst_ven4.Items.Clear();
                            lst_ven5.Items.Clear();
                            lst_ven6.Items.Clear();
                            lst_sam1.Items.Clear();
                            lst_sam2.Items.Clear();
                            lst_sam3.Items.Clear();
                            lst_sam4.Items.Clear();
                            lst_sam5.Items.Clear();
                            lst_sam6.Items.Clear();
                            lst_dim1.Items.Clear();
                            lst_dim2.Items.Clear();
                            lst_dim3.Items.Clear();
                            lst_dim4.Items.Clear();
                            lst_dim5.Items.Clear();
                            lst_dim6.Items.Clear();
                            cbx_salle.SelectedIndex = -1;
                        }

                        // Asked whether or not the parameter update was accepted.
                        result = MessageBox.Show("Modifier les obstacles de la partie ?", "Attention", MessageBoxButton.YesNo);

                        if (result == MessageBoxResult.Yes)
                        {
                            pseudoJoueur = txt_pseudoClient.Text;

                            // This overload also receives the existing partie's id. Unlike a new
                            // booking, this window stays open.
                            configuration window = new configuration(salle, ville, horraire, nbJoueur, date, pseudoJoueur, prixPartie, idPartie);
                            window.Show();

                            // The form is reset to booking mode and the week reloaded, as after a
                            // save, while the configuration window is open.
                            btn_deco.Visibility = Visibility.Visible;
                            btn_configuration.Visibility = Visibility.Visible;
                            btn_suppr.Visibility = Visibility.Hidden;
                            btn_modif.Visibility = Visibility.Hidden;
                            btn_retour.Visibility = Visibility.Hidden;

                            calendrier.SelectedDate = DateTime.Today;

                            rb_cauchemard.IsChecked = true;
                            rb_horraire1.IsChecked = true;
                            cb_nbJoueur.SelectedIndex = 0;
                            txt_pseudoClient.Text = "Pseudo client";

                            // Définition du premier et du dernier jour de la semaine
                            if (DateTime.Today.DayOfWeek == DayOfWeek.Monday)
                            {
                                jour = DateTime.Today;
                                jour2 = DateTime.Today.AddDays(6);
                            }
                            else if (DateTime.Today.DayOfWeek == DayOfWeek.Tuesday)
                            {
                                jour = DateTime.Today.AddDays(-1);
                                jour2 = DateTime.Today.AddDays(5);
                            }
                            else if (DateTime.Today.DayOfWeek == DayOfWeek.Wednesday)
                            {
                                jour = DateTime.Today.AddDays(-2);
                                jour2 = DateTime.Today.AddDays(4);
                            }
                            else if (DateTime.Today.DayOfWeek == DayOfWeek.Thursday)
                            {
                                jour = DateTime.Today.AddDays(-3);
                                jour2 = DateTime.Today.AddDays(3);
                            }
                            else if (DateTime.Today.DayOfWeek == DayOfWeek.Friday)
                            {
                                jour = DateTime.Today.AddDays(-4);
                                jour2 = DateTime.Today.AddDays(2);
                            }
                            else if (DateTime.Today.DayOfWeek == DayOfWeek.Saturday)
                            {
                                jour = DateTime.Today.AddDays(-5);
                                jour2 = DateTime.Today.AddDays(1);
                            }
                            else
                            {
                                jour = DateTime.Today.AddDays(-6);
                                jour2 = DateTime.Today.AddDays(0);
                            }

                            lbl_week.Content = "Semaine du " + jour.Day + "/" + jour.Month + " au " + jour2.Day + "/" + jour2.Month;

                            int x = 0;

                            parties = new List<Partie>();

                            party = new PartieApi();

                            string dateJour;

                            // Remplir la liste des parties
                            while (x != 7)
                            {
                                dateJour = jour.ToString("yyyy-MM-dd");

                                if (party.GetByDateReservation(dateJour) != null)
                                {
                                    foreach (Partie par in party.GetByDateReservation(dateJour))
                                    {
                                        parties.Add(par);
                                    }
                                }

                                jour = jour.AddDays(1);

                                x++;
                            }

                            lst_lun1.Items.Clear();
                            lst_lun2.Items.Clear();
                            lst_lun3.Items.Clear();
                            lst_lun4.Items.Clear();
                            lst_lun5.Items.Clear();
                            lst_lun6.Items.Clear();
                            lst_mar1.Items.Clear();
                            lst_mar2.Items.Clear();
                            lst_mar3.Items.Clear();
                            lst_mar4.Items.Clear();
                            lst_mar5.Items.Clear();
                            lst_mar6.Items.Clear();
                            lst_mer1.Items.Clear();
                            lst_mer2.Items.Clear();
                            lst_mer3.Items.Clear();
                            lst_mer4.Items.Clear();
                            lst_mer5.Items.Clear();
                            lst_mer6.Items.Clear();
                            lst_jeu1.Items.Clear();
                            lst_jeu2.Items.Clear();
                            lst_jeu3.Items.Clear();
                            lst_jeu4.Items.Clear();
                            lst_jeu5.Items.Clear();
                            lst_jeu6.Items.Clear();
                            lst_ven1.Items.Clear();
                            lst_ven2.Items.Clear();
                            lst_ven3.Items.Clear();
                            lst_ven4.Items.Clear();
                            lst_ven5.Items.Clear();
                            lst_ven6.Items.Clear();
                            lst_sam1.Items.Clear();
                            lst_sam2.Items.Clear();
                            lst_sam3.Items.Clear();
                            lst_sam4.Items.Clear();
                            lst_sam5.Items.Clear();
                            lst_sam6.Items.Clear();
                            lst_dim1.Items.Clear();
                            lst_dim2.Items.Clear();
                            lst_dim3.Items.Clear();
                            lst_dim4.Items.Clear();
                            lst_dim5.Items.Clear();
                            lst_dim6.Items.Clear();
                            cbx_salle.SelectedIndex = -1;
                        }
                    }
                    else
                    {
                        MessageBoxWrapper.Show("Utilisateur inconnu !", "Erreur");
                    }
                }
                else
                {
                    MessageBoxWrapper.Show("Salle déjà réservée sur ce créneau !", "Erreur");
                }
            }
            else
            {
                MessageBoxWrapper.Show("Date dépassée !", "Erreur");
            }

        }

        /// <summary>
        /// Leaves edit mode without saving: restores the booking buttons and the default form
        /// values. The grid and parties are left as they are. lbl_hidden keeps the old id, but only
        /// the now-hidden buttons read it, and the next PartieInfo overwrites it.
        /// </summary>
        private void btn_retour_Click(object sender, RoutedEventArgs e)
        {
            btn_deco.Visibility = Visibility.Visible;
            btn_configuration.Visibility = Visibility.Visible;
            btn_suppr.Visibility = Visibility.Hidden;
            btn_modif.Visibility = Visibility.Hidden;
            btn_retour.Visibility = Visibility.Hidden;

            rb_cauchemard.IsChecked = true;
            rb_horraire1.IsChecked = true;
            txt_pseudoClient.Text = "Pseudo client";
            cb_nbJoueur.SelectedIndex = 0;
            calendrier.SelectedDate = DateTime.Today;
        }

        /// <summary>
        /// Each grid cell's handler passes its own list box to PartieInfo. The names give the day
        /// (lun to dim) and the slot number 1-6 in time order.
        /// </summary>
        private void lst_lun1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_lun1);
        }

        private void lst_lun2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_lun2);
        }

        private void lst_lun3_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_lun3);
        }

        private void lst_lun4_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_lun4);
        }

        private void lst_lun5_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_lun5);
        }

        private void lst_lun6_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_lun6);
        }

        private void lst_mar1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_mar1);
        }

        private void lst_mar2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_mar2);
        }

        private void lst_mar3_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_mar3);
        }

        private void lst_mar4_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_mar4);
        }

        private void lst_mar5_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_mar5);
        }

        private void lst_mar6_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_mar6);
        }

        private void lst_mer1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_mer1);
        }

        private void lst_mer2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_mer2);
        }

        private void lst_mer3_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_mer3);
        }

        private void lst_mer4_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_mer4);
        }

        private void lst_mer5_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_mer5);
        }

        private void lst_mer6_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_mer6);
        }

        private void lst_jeu1_MouseDoubleClick_1(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_jeu1);
        }

        private void lst_jeu2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_jeu2);
        }

        private void lst_jeu3_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_jeu3);
        }

        private void lst_jeu4_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_jeu4);
        }

        private void lst_jeu5_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_jeu5);
        }

        private void lst_jeu6_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_jeu6);
        }

        private void lst_ven1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_ven1);
        }

        private void lst_ven2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_ven2);
        }

        private void lst_ven3_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_ven3);
        }

        private void lst_ven4_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_ven4);
        }

        private void lst_ven5_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_ven5);
        }

        private void lst_ven6_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_ven6);
        }


        private void lst_sam1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_sam1);
        }

        private void lst_sam2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_sam2);
        }

        private void lst_sam3_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_sam3);
        }

        private void lst_sam4_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_sam4);
        }

        private void lst_sam5_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_sam5);
        }

        private void lst_sam6_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            PartieInfo(lst_sam6);
        }

        private void lst_dim1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_dim1);
        }

        private void lst_dim2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_dim2);
        }

        private void lst_dim3_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_dim3);
        }

        private void lst_dim4_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_dim4);
        }

        /// <summary>
        /// This cell reacts to selection changes instead of double-clicks, so picking an item in
        /// the Sunday 15-30-00 cell loads it at once. Clearing the list also raises this event, and
        /// PartieInfo then returns because nothing is selected.
        /// </summary>
        private void lst_dim5_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PartieInfo(lst_dim5);
        }

        private void lst_dim6_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PartieInfo(lst_dim6);
        }

        /// <summary>
        /// Return runs the create handler, whichever buttons are currently visible. Other keys are
        /// ignored.
        /// </summary>
        private void window_reservation_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;

            // Skipped while a box shown through MessageBoxWrapper is open. Boxes from
            // MessageBox.Show itself do not set this flag.
            if (MessageBoxWrapper.IsOpen)
                return;

            // The key event arguments are passed on as RoutedEventArgs, which the create handler
            // never reads.
            btn_configuration_Click(sender, e);
        }

        /// <summary>
        /// Redraws the week grid for the room chosen in cbx_salle from the cached parties, without
        /// calling the API. The -1 index written by the reset paths does nothing here.
        /// </summary>
        private void cbx_salle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbx_salle.SelectedIndex != -1)
            {
                // All 42 cells (7 days × 6 slots) are emptied before refilling so entries from the
                // previously chosen room do not remain.
                lst_lun1.Items.Clear();
                lst_lun2.Items.Clear();
                lst_lun3.Items.Clear();
                lst_lun4.Items.Clear();
                lst_lun5.Items.Clear();
                lst_lun6.Items.Clear();
                lst_mar1.Items.Clear();
                lst_mar2.Items.Clear();
                lst_mar3.Items.Clear();
                lst_mar4.Items.Clear();
                lst_mar5.Items.Clear();
                lst_mar6.Items.Clear();
                lst_mer1.Items.Clear();
                lst_mer2.Items.Clear();
                lst_mer3.Items.Clear();
                lst_mer4.Items.Clear();
                lst_mer5.Items.Clear();
                lst_mer6.Items.Clear();
                lst_jeu1.Items.Clear();
                lst_jeu2.Items.Clear();
                lst_jeu3.Items.Clear();
                lst_jeu4.Items.Clear();
                lst_jeu5.Items.Clear();
                lst_jeu6.Items.Clear();
                lst_ven1.Items.Clear();
                lst_ven2.Items.Clear();
                lst_ven3.Items.Clear();
                lst_ven4.Items.Clear();
                lst_ven5.Items.Clear();
                lst_ven6.Items.Clear();
                lst_sam1.Items.Clear();
                lst_sam2.Items.Clear();
                lst_sam3.Items.Clear();
                lst_sam4.Items.Clear();
                lst_sam5.Items.Clear();
                lst_sam6.Items.Clear();
                lst_dim1.Items.Clear();
                lst_dim2.Items.Clear();
                lst_dim3.Items.Clear();
                lst_dim4.Items.Clear();
                lst_dim5.Items.Clear();
                lst_dim6.Items.Clear();

                foreach (Partie p in parties)
                {
                    // The match is on the item's Content text, so combo items must read exactly
                    // like the stored Salle values, such as "Tour_Du_Monde".
                    if (p.Salle == ((ComboBoxItem)cbx_salle.SelectedItem).Content.ToString())
                    {
                        // Datereservation is parsed at fixed offsets as "yyyy-MM-dd". Only the
                        // weekday is used, which is enough because parties holds only the
                        // displayed week.
                        DateTime dt = new DateTime(Convert.ToInt32(p.Datereservation.Substring(0, 4)), Convert.ToInt32(p.Datereservation.Substring(5, 2)), Convert.ToInt32(p.Datereservation.Substring(8, 2)));

                        DayOfWeek day = dt.DayOfWeek;

                        string idJoueur = p.Idjoueur;

                        // Cuts the "/joueurs/" reference down to the bare id. For "/joueurs/12",
                        // index1 is 0 and index2 is 8, so the result is "" + "12". The string
                        // needs two slashes.
                        int index1 = idJoueur.IndexOf('/');
                        int index2 = idJoueur.IndexOf('/', index1 + 1);
                        idJoueur = idJoueur.Substring(0, index1) + idJoueur.Substring(index2 + 1);

                        // The day picks the column and Horaire picks the row. A slot outside the
                        // six known strings is not shown anywhere.
                        switch (day)
                        {
                            case System.DayOfWeek.Monday:
                                switch (p.Horaire)
                                {
                                    case "08-30-00":
                                        // Entries read "Id partie : " then the partie id, a
                                        // newline, then "Id joueur : " and the player id.
                                        // PartieInfo parses the partie id back out of exactly this
                                        // layout.
                                        lst_lun1.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "10-00-00":
                                        lst_lun2.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "12-30-00":
                                        lst_lun3.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "14-00-00":
                                        lst_lun4.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "15-30-00":
                                        lst_lun5.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "17-00-00":
                                        lst_lun6.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;
                                }
                                break;
                            case System.DayOfWeek.Tuesday:
                                switch (p.Horaire)
                                {
                                    case "08-30-00":
                                        lst_mar1.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "10-00-00":
                                        lst_mar2.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "12-30-00":
                                        lst_mar3.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "14-00-00":
                                        lst_mar4.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "15-30-00":
                                        lst_mar5.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "17-00-00":
                                        lst_mar6.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;
                                }
                                break;

                            case System.DayOfWeek.Wednesday:
                                switch (p.Horaire)
                                {
                                    case "08-30-00":
                                        lst_mer1.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "10-00-00":
                                        lst_mer2.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "12-30-00":
                                        lst_mer3.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "14-00-00":
                                        lst_mer4.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "15-30-00":
                                        lst_mer5.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "17-00-00":
                                        lst_mer6.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;
                                }
                                break;

                            case System.DayOfWeek.Thursday:
                                switch (p.Horaire)
                                {
                                    case "08-30-00":
                                        lst_jeu1.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "10-00-00":
                                        lst_jeu2.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "12-30-00":
                                        lst_jeu3.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "14-00-00":
                                        lst_jeu4.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "15-30-00":
                                        lst_jeu5.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "17-00-00":
                                        lst_jeu6.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;
                                }
                                break;

                            case System.DayOfWeek.Friday:
                                switch (p.Horaire)
                                {
                                    case "08-30-00":
                                        lst_ven1.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "10-00-00":
                                        lst_ven2.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "12-30-00":
                                        lst_ven3.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "14-00-00":
                                        lst_ven4.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "15-30-00":
                                        lst_ven5.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "17-00-00":
                                        lst_ven6.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;
                                }
                                break;

                            case System.DayOfWeek.Saturday:
                                switch (p.Horaire)
                                {
                                    case "08-30-00":
                                        lst_sam1.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "10-00-00":
                                        lst_sam2.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "12-30-00":
                                        lst_sam3.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "14-00-00":
                                        lst_sam4.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "15-30-00":
                                        lst_sam5.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "17-00-00":
                                        lst_sam6.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;
                                }
                                break;

                            case System.DayOfWeek.Sunday:
                                switch (p.Horaire)
                                {
                                    case "08-30-00":
                                        lst_dim1.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "10-00-00":
                                        lst_dim2.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "12-30-00":
                                        lst_dim3.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "14-00-00":
                                        lst_dim4.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "15-30-00":
                                        lst_dim5.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;

                                    case "17-00-00":
                                        lst_dim6.Items.Add("Id partie : " + p.Idpartie + "\nId joueur : " + idJoueur);
                                        break;
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the selected grid entry into the form and switches to edit mode, leaving its id in
        /// lbl_hidden.
        /// </summary>
        public void PartieInfo(ListBox lst)
        {
            // Does nothing when the list box is empty or nothing in it is selected.
            if (lst.Items.Count != 0 && lst.SelectedItem != null)
            {
                // Edit mode: delete, modify and back are shown, and create and disconnect are
                // hidden.
                btn_suppr.Visibility = Visibility.Visible;
                btn_modif.Visibility = Visibility.Visible;
                btn_retour.Visibility = Visibility.Visible;
                btn_configuration.Visibility = Visibility.Hidden;
                btn_deco.Visibility = Visibility.Hidden;

                PartieApi partieApi = new PartieApi();

                // The search for 'I' starts at 10 to skip the leading "Id partie" and find "Id
                // joueur". Two before that 'I', past the newline, is the last digit of the partie
                // id. For "Id partie : 42" followed by the newline and "Id joueur : 12", the 'I'
                // is at 15, so index is 13.
                int index = lst.SelectedItem.ToString().IndexOf('I', 10) - 2;

                // The id begins at 12, just after "Id partie : ", and its length is index - 11. In
                // the example that is Substring(12, 2), which gives "42".
                string idPartie = lst.SelectedItem.ToString().Substring(12, index - 11);

                // The partie is fetched again so the form shows its stored values rather than the
                // grid text.
                Partie courant = partieApi.GetPartieItem(idPartie);

                // Same room-to-button mapping as the pre-filling constructor.
                switch (courant.Salle)
                {
                    case "Cauchemar_Chromatique":
                        rb_cauchemard.IsChecked = true;
                        break;

                    case "Navire":
                        rb_navire.IsChecked = true;
                        break;

                    case "Ile_Perdue":
                        rb_ile.IsChecked = true;
                        break;

                    case "Retro":
                        rb_retro.IsChecked = true;
                        break;

                    case "Tour_Du_Monde":
                        rb_tourMonde.IsChecked = true;
                        break;

                    case "Metropole":
                        rb_metropole.IsChecked = true;
                        break;

                    case "Avion":
                        rb_avion.IsChecked = true;
                        break;

                    case "Univers":
                        rb_univers2.IsChecked = true;
                        break;
                }

                switch (courant.Horaire)
                {
                    case "08-30-00":
                        rb_horraire1.IsChecked = true;
                        break;

                    case "10-00-00":
                        rb_horraire2.IsChecked = true;
                        break;

                    case "12-30-00":
                        rb_horraire3.IsChecked = true;
                        break;

                    case "14-00-00":
                        rb_horraire4.IsChecked = true;
                        break;

                    case "15-30-00":
                        rb_horraire5.IsChecked = true;
                        break;

                    case "17-00-00":
                        rb_horraire6.IsChecked = true;
                        break;
                }

                // Nbjoueurs is turned into text so it can use the same 1-7 to index mapping as the
                // constructor.
                switch(courant.Nbjoueurs.ToString())
                {
                    case "1":
                        cb_nbJoueur.SelectedIndex = 0;
                        break;

                    case "2":
                        cb_nbJoueur.SelectedIndex = 1;
                        break;

                    case "3":
                        cb_nbJoueur.SelectedIndex = 2;
                        break;

                    case "4":
                        cb_nbJoueur.SelectedIndex = 3;
                        break;

                    case "5":
                        cb_nbJoueur.SelectedIndex = 4;
                        break;

                    case "6":
                        cb_nbJoueur.SelectedIndex = 5;
                        break;

                    case "7":
                        cb_nbJoueur.SelectedIndex = 6;
                        break;
                }

                JoueursApi joueursApi = new JoueursApi();

                // Idjoueur has the "/joueurs/" form built by the modify handler. Dropping its
                // first 9 characters, the length of "/joueurs/", leaves the id for GetJoueursItem.
                string idJoueur = courant.Idjoueur.Substring(9);

                Joueurs j = joueursApi.GetJoueursItem(idJoueur);

                // Shows the player's pseudo. The modify handler later looks the player up again by
                // this pseudo.
                txt_pseudoClient.Text = j.Pseudo;


                // Same fixed-offset "yyyy-MM-dd" parse as elsewhere. It moves the calendar to the
                // partie's day.
                DateTime dt = new DateTime(Convert.ToInt32(courant.Datereservation.Substring(0, 4)), Convert.ToInt32(courant.Datereservation.Substring(5, 2)), Convert.ToInt32(courant.Datereservation.Substring(8, 2)));

                calendrier.SelectedDate = dt;

                // Set last. This is the id btn_modif_Click and btn_suppr_Click read.
                lbl_hidden.Content = courant.Idpartie.ToString();
            }
        }

        /// <summary>
        /// Wraps MessageBox.Show with a static flag that is true only while the box is displayed.
        /// window_reservation_KeyDown reads that flag.
        /// </summary>
        public class MessageBoxWrapper
        {
            /// <summary>
            /// Static, so every reservation window shares the same flag.
            /// </summary>
            public static bool IsOpen { get; set; }

            public static void Show(string messageBoxText, string caption)
            {
                // Set before the modal call and cleared after it returns. MessageBox.Show blocks
                // until the box is closed.
                IsOpen = true;
                MessageBox.Show(messageBoxText, caption);
                IsOpen = false;
            }
        }
    }
}
