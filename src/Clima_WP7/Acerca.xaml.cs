/*
 * Code-behind for a user control whose button opens a fixed web page in the phone's browser.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Tasks;

namespace Clima_WP7
{
    public partial class Acerca : UserControl
    {
        public Acerca()
        {
            InitializeComponent();
        }

        private void btnSitio_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserTask sitio = new WebBrowserTask();

            sitio.Uri = new Uri("http://www.worldweatheronline.com/", UriKind.Absolute);
            // Show starts the external browser, which takes the app out of the foreground.
            sitio.Show();
        }
    }
}
