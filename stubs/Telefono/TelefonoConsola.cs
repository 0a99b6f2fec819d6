// Stand-in of the phone itself: not Microsoft's code. Does the phone's part and no more: creates
// App, raises Launching and navigates to /MainPage.xaml; then each line of standard input is a
// touch ("toca X", "escribe X", "atras"), and the screen is printed as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Clima_WP7;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;

namespace Telefono
{
    public class TelefonoConsola
    {
        public App Aplicacion;
        public bool Encendido = true;

        // horaCorta is the phone's short time pattern; the phone had es-MX's "h:mm tt", a.m./p.m.
        public TelefonoConsola(string horaCorta = "h:mm tt")
        {
            // The phone's culture is forced here, for the whole process, to es-MX with the given
            // short time pattern and a.m./p.m. designators, instead of coming from the device
            // settings.
            CultureInfo cultura = (CultureInfo)CultureInfo.GetCultureInfo("es-MX").Clone();
            cultura.DateTimeFormat.ShortTimePattern = horaCorta;
            cultura.DateTimeFormat.AMDesignator = "a.m.";
            cultura.DateTimeFormat.PMDesignator = "p.m.";
            CultureInfo.CurrentCulture = cultura;

            this.Aplicacion = new App();
            PhoneApplicationService.Current.Lanzar();
            this.Aplicacion.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            ContextoUI.Actual.EjecutarPendientes();
        }

        public MainPage Pagina
        {
            get { return (MainPage)this.Aplicacion.RootFrame.Content; }
        }

        public void Ejecutar(string linea)
        {
            string[] partes = linea.Trim().Split(' ', 2);
            string argumento = partes.Length > 1 ? partes[1] : "";
            switch (partes[0])
            {
                case "toca":
                    ApplicationBarIconButton boton = this.Pagina.ApplicationBar.Buttons.Cast<ApplicationBarIconButton>().FirstOrDefault(b => b.Text == argumento);
                    if (boton != null)
                        boton.Tocar();
                    else
                        Visibles(this.Pagina).OfType<Button>().FirstOrDefault(b => b.Name == argumento)?.Tocar();
                    break;
                case "escribe":
                    // Text goes into the first visible TextBox in tree order, wherever the focus
                    // is; on the phone typing reaches only the box that holds the focus.
                    Visibles(this.Pagina).OfType<TextBox>().FirstOrDefault()?.Text = argumento;
                    break;
                case "atras":
                    if (WebBrowserTask.Abierto)
                    {
                        WebBrowserTask.Abierto = false;
                        PhoneApplicationService.Current.Activar();
                        this.Pagina.Mostrar();
                    }
                    else
                    {
                        // Back outside the browser always closes the app here; on the phone, Back
                        // first returns through the app's earlier pages and closes it only from
                        // the first one.
                        PhoneApplicationService.Current.Cerrar();
                        this.Encendido = false;
                    }
                    break;
                default:
                    Console.WriteLine("Toques: toca <botón>, escribe <texto>, atras");
                    break;
            }
            // Each touch waits here until queued UI work has run and no web request is pending, so
            // the next printed screen already shows the answer; the phone's UI thread does not
            // wait for requests.
            ContextoUI.Actual.EjecutarPendientes();
        }

        // The visible elements in tree order; a row of TextBlocks is one element of the screen.
        static IEnumerable<object> Visibles(object elemento)
        {
            if (elemento == null || (elemento as UIElement)?.Visibility == Visibility.Collapsed)
                yield break;
            yield return elemento;
            IEnumerable hijos = elemento switch
            {
                Panel panel when !EsFila(panel) => panel.Children,
                Panorama panorama => panorama.Items,
                ContentControl control => new[] { control.Content },
                UserControl control => new[] { control.Content },
                _ => new object[0]
            };
            foreach (object hijo in hijos)
                foreach (object visible in Visibles(hijo))
                    yield return visible;
        }

        static bool EsFila(Panel panel)
        {
            return panel.Children.Cast<object>().All(h => h is TextBlock);
        }

        static string Fuente(ImageSource imagen)
        {
            return (imagen as BitmapImage)?.UriSource?.OriginalString ?? "";
        }

        public string Pantalla()
        {
            var texto = new StringBuilder();
            foreach (object elemento in Visibles(this.Aplicacion.RootVisual))
            {
                switch (elemento)
                {
                    case Panorama panorama:
                        texto.AppendLine("== " + panorama.Title + " == fondo " + Fuente((panorama.Background as ImageBrush)?.ImageSource) + ", texto " + (panorama.Foreground as SolidColorBrush)?.Color);
                        break;
                    case PanoramaItem item:
                        texto.AppendLine("[" + item.Header + "]");
                        break;
                    case Panel fila when EsFila(fila):
                        texto.AppendLine(string.Join(" ", fila.Children.Cast<TextBlock>().Select(t => t.Text.Trim()).Where(t => t != "")));
                        break;
                    case TextBlock bloque when bloque.Text != "":
                        texto.AppendLine(bloque.Text);
                        break;
                    case TextBox caja:
                        texto.AppendLine("caja: " + caja.Text);
                        break;
                    case Button boton:
                        texto.AppendLine("(" + boton.Name + ")");
                        break;
                    case Image imagen when Fuente(imagen.Source) != "":
                        texto.AppendLine("imagen " + Fuente(imagen.Source));
                        break;
                }
            }
            texto.AppendLine("barra: " + string.Join(" | ", this.Pagina.ApplicationBar.Buttons.Cast<ApplicationBarIconButton>().Select(b => b.Text)));
            return texto.ToString();
        }

        public static void Main()
        {
            var telefono = new TelefonoConsola();
            Console.Write(telefono.Pantalla());
            string linea;
            while ((linea = Console.ReadLine()) != null)
            {
                telefono.Ejecutar(linea);
                if (!telefono.Encendido)
                    break;
                Console.Write(telefono.Pantalla());
            }
        }
    }
}
