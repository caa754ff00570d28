/*
 * Login window for technicians. After checking that both fields are filled, it fetches the
 * technician by login from the API and compares the typed password with the stored one. On a match
 * it opens the reservation window. Enter presses go to the same handler, and a small MessageBox
 * wrapper records whether a message is showing so that a key press does not start a new attempt
 * while it is open.
 */
using System.Net;
using System.Net.Http;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;


namespace LeVraiPPE
{
    /// <summary>
    /// Logique d'interaction pour Login.xaml
    /// </summary>

    public partial class Login : Window
    {

        TechnicienApi apiInstance;
        public Login()
        {
            // The shared client configuration is filled from the application settings before
            // TechnicienApi is created.
            Configuration.Default.Username = System.Configuration.ConfigurationManager.AppSettings["Username"];
            Configuration.Default.Password = System.Configuration.ConfigurationManager.AppSettings["Password"];

            Configuration.Default.BasePath = System.Configuration.ConfigurationManager.AppSettings["BasePath"];
            apiInstance = new TechnicienApi();
            InitializeComponent();
            // Puts the cursor in the login field so the user can type straight away.
            txt_id.Focus();
        }

        private void btn_connection_Click(object sender, RoutedEventArgs e)
        {
            // An empty field turns its label red, and a filled one gets the normal colour
            // #FF673AB7, so a retry clears earlier red marks.
            if (txt_id.Text == "")
            { 
                if (txt_mdp.Password == "")
                {

                    lbl_id.Foreground = Brushes.Red;
                    lbl_mdp.Foreground = Brushes.Red;
                }
                else
                {
                    lbl_id.Foreground = Brushes.Red;
                    lbl_mdp.Foreground = (Brush)new BrushConverter().ConvertFrom("#FF673AB7");
                }

            }
            else if (txt_mdp.Password == "")
            {
                lbl_id.Foreground = (Brush)new BrushConverter().ConvertFrom("#FF673AB7");
                lbl_mdp.Foreground = Brushes.Red;

            }
            else
            {
                lbl_id.Foreground = (Brush)new BrushConverter().ConvertFrom("#FF673AB7");
                lbl_mdp.Foreground = (Brush)new BrushConverter().ConvertFrom("#FF673AB7");
                string technicienTrouve;
                // An HTTP error other than 404 is reported as a server error and stops the
                // attempt. Any other exception, including a 404, leaves technicienTrouve empty,
                // which the code below treats as an unknown login.
                try { technicienTrouve = this.apiInstance.GetByLoginTechnicien(txt_id.Text).ToString(); }
                catch (HttpRequestException ex) when (ex.StatusCode != HttpStatusCode.NotFound)
                {
                    MessageBoxWrapper.Show("Erreur du serveur : " + ex.Message, "Erreur");
                    return;
                }
                catch
                {
                    technicienTrouve = "";
                }

                if (technicienTrouve != "")
                {
                    // The technician is fetched a second time to read the stored Mdp, which is
                    // compared directly with the typed password.
                    Technicien technicien = this.apiInstance.GetByLoginTechnicien(txt_id.Text);
                    if (txt_mdp.Password == technicien.Mdp)
                    {

                        reservation Reservation = new reservation();
                        Reservation.Show();
                        this.Close();
                    }
                    else
                    {
                        lbl_mdp.Foreground = Brushes.Red;
                        MessageBoxWrapper.Show("Mot de passe incorrect !", "Erreur");
                    }
                }
                else
                {
                    lbl_id.Foreground = Brushes.Red;
                    MessageBoxWrapper.Show("Pseudo non existant dans la base de données !", "Erreur");

                }
            }
        }

        /// <summary>
        /// Pressing Enter anywhere in the window runs the login handler. Every other key is
        /// ignored.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;


            // While a wrapper message is showing, Enter is ignored, so the key press that closes
            // the message does not start another login attempt.
            if (MessageBoxWrapper.IsOpen)
                return;
            btn_connection_Click(sender,e);
        }
        /// <summary>
        /// Wraps MessageBox.Show so that the static IsOpen flag is true for as long as the modal
        /// box is open.
        /// </summary>
        public class MessageBoxWrapper
        {
            public static bool IsOpen { get; set; }

            public static void Show(string messageBoxText, string caption)
            {
                IsOpen = true;
                MessageBox.Show(messageBoxText, caption);
                IsOpen = false;
            }
        }

    }



}
