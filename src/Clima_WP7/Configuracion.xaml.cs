/*
 * Settings panel code-behind: the save button writes the city typed in the text box to a file in
 * the app's isolated storage, and that same text box is read when leaving the panel to run a
 * weather query.
 */
using System.Windows;
using System.Windows.Controls;
using System.IO.IsolatedStorage;
using System.IO;

namespace Clima_WP7
{
    public partial class Configuracion : UserControl
    {
        private string temperatura;
        private string imagen;

        MainPage paginaPrincipal;
        public MainPage master
        {
            get { return paginaPrincipal; }
            set { paginaPrincipal = value; }
        }

        public Configuracion()
        {
            InitializeComponent();
        }

        private void btnGuardar_Click(object sender, RoutedEventArgs e)
        {
            using (IsolatedStorageFile archivoIsolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // FileMode.Create replaces any earlier file, so only the last saved city is kept.
                StreamWriter escritor = new StreamWriter(archivoIsolatedStorage.OpenFile("ciudadRequerida.txt", FileMode.Create));
                escritor.Write(txtCiudad.Text);
                escritor.Close();

                MessageBox.Show("Ciudad guardada");
            }
        }
    }
}
