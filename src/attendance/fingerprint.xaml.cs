/*
 * A window for registering an employee's fingerprint. It shows the employee's name in bold and
 * builds all other texts from the main window's configuracion, so that object must be populated
 * before the window is created. Cancel does not close the window itself; it hands off to the main
 * window's cerrarFingerprintWindow.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using DPUruNet;

namespace attendance
{
    /// <summary>
    /// Lógica de interacción para fingerprint.xaml
    /// </summary>
    public partial class fingerprint : Window
    {
        MainWindow principal;
        public int idUsuario;


        public fingerprint(string nombre, int idUsuario, MainWindow principal)
        {
            InitializeComponent();
            this.principal = principal;
            // The name is appended as a new bold inline, so it appears after any text the title
            // block already holds.
            clockLabelTituloFingerprint.Inlines.Add(new Bold(new Run(nombre)));
            // This is public so other code holding the window can read which employee it was
            // opened for.
            this.idUsuario = idUsuario;
            fingerprintLabelDescription.Text = principal.configuracion.label_PutYourFinger;
            clockButtonFingerprintCancelar.Content = principal.configuracion.label_Cancel;
            this.Title = principal.configuracion.label_FingerprintWindow;
        }

        private void clockButtonFingerprintCancelar_OnClick(Object sender, RoutedEventArgs e)
        {
            // Closing is routed through the main window so that it controls how this window is
            // torn down.
            principal.cerrarFingerprintWindow();
        }
    }
}
