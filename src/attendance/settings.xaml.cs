/*
 * A window for editing the server URL and token. All of its texts come from the main window's
 * configuracion. Save passes both fields to actualizarApiUrl and uses its boolean result to choose
 * a success or an error message. Only on success does it call reinicializar. Cancel checks whether
 * either field is blank and asks for confirmation before closing; otherwise it closes at once.
 */
using System;
using System.Windows;
namespace attendance
{
    /// <summary>
    /// Lógica de interacción para settings.xaml
    /// </summary>
    public partial class Settings : Window
    {
        MainWindow principal;
        public Settings(MainWindow mw)
        {
            InitializeComponent();
            this.principal = mw;
            settingsLabelTitulo.Text = principal.configuracion.label_SettingsConfigureServerConnection;
            settingsLabelUrl.Text = principal.configuracion.label_ServerUrl;
            settingsLabelToken.Text = principal.configuracion.label_ServerToken;
            clockButtonSettingsGuardar.Content = principal.configuracion.label_Save;
            clockButtonSettingsCancelar.Content = principal.configuracion.label_Cancel;
            this.Title = principal.configuracion.label_SettingsWindow;
            // Puts the cursor in the URL box so the user can type without clicking first.
            clockTxtSettingsUrl.Focus();
        }

        private void clockButtonSettingsGuardar_onClick (Object sender, RoutedEventArgs e)
        {
            // The text is passed exactly as typed, with no trimming, so any checks depend on
            // actualizarApiUrl.
            if (principal.actualizarApiUrl(clockTxtSettingsUrl.Text, clockTxtSettingsToken.Text))
            {
                MessageBox.Show(principal.configuracion.messageDescription_SettingsSavedSuccess, principal.configuracion.messageTitle_SettingsSavedSuccess, MessageBoxButton.OK, MessageBoxImage.Information);

                // MessageBox.Show is modal, so this runs only after the user dismisses the success
                // message.
                principal.reinicializar();
            }
            else
            {
                // On failure the window stays open with the entered text intact, so the user can
                // correct it and try again.
                MessageBox.Show(principal.configuracion.messageDescription_SettingsSavedError, principal.configuracion.messageTitle_SettingsSavedError, MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void clockButtonSettingsCancelar_onClick(Object sender, RoutedEventArgs e)
        {
            // Whitespace-only input counts as blank. For example, a URL of "   " trims to "" and
            // takes the confirmation path even when the token is filled.
            if (clockTxtSettingsToken.Text.Trim() == "" || clockTxtSettingsUrl.Text.Trim() == "")
            {
                if (MessageBox.Show(principal.configuracion.messageDescription_ClosingApp, principal.configuracion.messageTitle_ClosingApp, MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                    MessageBoxResult.Yes)
                {
                    // Only a Yes answer closes the window; No leaves it open for editing.
                    this.Close();
                }
            }
            else
            {
                // Both fields have text, so the window closes without saving what was typed.
                this.Close();
            }
            
        }

    }

}
