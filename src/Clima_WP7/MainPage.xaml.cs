/*
 * Drives the main weather page: on each navigation it picks a day or night look from the clock,
 * reads the saved city from isolated storage and, if there is one, requests the weather feed for
 * it. The asynchronous reply is parsed into an InfoClima for now and a list of InfoClimaSiguiente
 * days, which fill the today text blocks and then the tomorrow and day-after slots. Icons come
 * from a local XML table keyed by weather code, choosing the day or night icon from the esDeDia
 * flag. The look must therefore be set before the reply is handled, and fechaHora must hold the
 * query time, since the forecast slots are matched against it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Net;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Shell;
using System.Globalization;

namespace Clima_WP7
{
    public partial class MainPage : PhoneApplicationPage
    {
        //Declaramos nuestra clase a usar del clima 
        public InfoClima miClima;
        /// <summary>
        /// Scratch reference reused for each forecast day while parsing; the list keeps the
        /// instances, not this field.
        /// </summary>
        private InfoClimaSiguiente climaSiguiente;
        /// <summary>
        /// Bar helper, given the page's ApplicationBar and this page in OnNavigatedTo.
        /// </summary>
        private AppBar barraApp;

        //Declaramos nuestra prioridad de color
        private Boolean esDeDia;

        //Declaramos la fecha y hora en la que se consulta el clima
        private DateTime fechaHora;

        //Creamos una lista para el control de los proximos 2 dias
        private List<InfoClimaSiguiente> listaSiguiente;

        //Declaramos una variable para establecer si el control de acerca de esta o no visible
        public Boolean acercaDe = false;
        /// <summary>
        /// Relative path of the current-conditions icon, set only by the "hoy" case of
        /// ObtenerImagenClima; empty until a reply arrives.
        /// </summary>
        public String rutaImagenHoy = String.Empty;

        public MainPage()
        {
            InitializeComponent();
            barraApp = new AppBar();
            // Gives the settings control a reference back to this page.
            ctrlConfiguracion.master = this;
        }

        // Cargamos el donwload de clima
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            miClima = new InfoClima();
            // Captured once per navigation; the background choice and the forecast date matching
            // both use this same instant.
            fechaHora = System.DateTime.Now;
            // A fresh list per navigation; replies within one visit keep appending to it.
            listaSiguiente = new List<InfoClimaSiguiente>();
            EstablecerFondoConFuente(fechaHora.ToShortTimeString());
            IsolatedStorageFile archivoIsolatedStorage = IsolatedStorageFile.GetUserStoreForApplication();
            String ciudadConfirmada = String.Empty;
            // Without a saved city no request is made and the page keeps its empty values.
            if (archivoIsolatedStorage.FileExists("ciudadRequerida.txt"))
            {
                StreamReader lee = new StreamReader(archivoIsolatedStorage.OpenFile("ciudadRequerida.txt", FileMode.Open));
                ciudadConfirmada = lee.ReadToEnd();
                lee.Close();
                // Puts the saved city back into the settings box so it shows what is being
                // queried.
                ctrlConfiguracion.txtCiudad.Text = ciudadConfirmada;
                ConsultarClima(ciudadConfirmada);
            }
            // A new bar is built on each navigation and handed to barraApp with this page;
            // acercaDe picks which set-up it runs.
            ApplicationBar = new Microsoft.Phone.Shell.ApplicationBar();
            barraApp.BarraAplicacion = ApplicationBar;
            barraApp.master = this;
            if (!acercaDe)
            {
                barraApp.IniciarAppBar();
            }else
            {
                barraApp.AcercaDe();
            }
            
        }

        private void EstablecerFondoConFuente(String hora)
        {
            // Expects a short time string with a space before the marker and the hour before the
            // first colon: "7:30 p.m." gives formato "p.m." and valor 7. If the marker is neither
            // "p.m." nor "a.m.", neither branch runs and esDeDia keeps its last value (false for a
            // new page).
            String formato = hora.Split(' ')[1];
            int valor = Convert.ToInt16(hora.Split(':')[0]);
            if (formato == "p.m.")
            {
                // Evening: 7 to 11 p.m. is night, while 12 p.m. is noon, so 12:15 p.m. gets the
                // day look.
                if (valor >= 7 && valor != 12)
                {
                    ctrlPanorama.Foreground = new SolidColorBrush(Colors.White);
                    fondoContenedor.ImageSource = new BitmapImage(new Uri("/Imagenes/fondoNoche.jpg", UriKind.RelativeOrAbsolute));
                    esDeDia = false;
                }
                else
                {
                    ctrlPanorama.Foreground = new SolidColorBrush(Colors.Black);
                    fondoContenedor.ImageSource = new BitmapImage(new Uri("/Imagenes/fondoDia.jpg", UriKind.RelativeOrAbsolute));
                    esDeDia = true;
                }
            }
            else if (formato == "a.m.")
            {
                // Morning: 12 a.m. (midnight) and 1 to 7 a.m. are night, so 7:45 a.m. is still
                // night and 8:00 a.m. is day.
                if (valor <= 7 || valor == 12)
                {
                    ctrlPanorama.Foreground = new SolidColorBrush(Colors.White);
                    fondoContenedor.ImageSource = new BitmapImage(new Uri("/Imagenes/fondoNoche.jpg", UriKind.RelativeOrAbsolute));
                    esDeDia = false;
                }
                else
                {
                    ctrlPanorama.Foreground = new SolidColorBrush(Colors.Black);
                    fondoContenedor.ImageSource = new BitmapImage(new Uri("/Imagenes/fondoDia.jpg", UriKind.RelativeOrAbsolute));
                    esDeDia = true;
                }
            }
        }

        /// <summary>
        /// The city text goes escaped into the query string, and the title shows it as typed before
        /// the reply arrives.
        /// </summary>
        public void ConsultarClima(String confirmacion)
        {
            ctrlPanorama.Title = confirmacion;
            WebClient clienteWeb = new WebClient();
            // The handler is attached before the request starts so the completion is not missed;
            // each call uses its own WebClient.
            clienteWeb.OpenReadCompleted += new OpenReadCompletedEventHandler(clienteWeb_OpenReadCompleted);
            // Three days are requested: today, which the forecast slots skip, plus the two that
            // ObtenerInformacionDiasSiguientes places.
            clienteWeb.OpenReadAsync(new Uri("http://free.worldweatheronline.com/feed/weather.ashx?q=" + Uri.EscapeDataString(confirmacion) + "&format=xml&num_of_days=3&key=YOUR_API_KEY"));
        }

        void clienteWeb_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // On error only the message box appears; the labels keep whatever they showed
                // before.
                MessageBox.Show("Hubo un error: " + e.Error);
            }
            else
            {
                using (Stream flujoRespuesta = e.Result)
                {
                    XDocument documentoRespuesta = XDocument.Load(flujoRespuesta);
                    // Both queries are lazy and run only when the foreach loops below enumerate
                    // them.
                    var consultaClimaActual = documentoRespuesta.Descendants("current_condition").Select(texto => new { gradosCentigrados = texto.Element("temp_C").Value, gradosFahrenheit = texto.Element("temp_F").Value, viento = texto.Element("windspeedKmph").Value, humedad = texto.Element("humidity").Value, codigoClima = texto.Element("weatherCode").Value });
                    var consultaClimaSiguiente = documentoRespuesta.Descendants("weather").Select(textoNext => new { fecha = textoNext.Element("date").Value, tempMaxC = textoNext.Element("tempMaxC").Value, tempMinC = textoNext.Element("tempMinC").Value, tempMaxF = textoNext.Element("tempMaxF").Value, codigo = textoNext.Element("weatherCode").Value, tempMinF = textoNext.Element("tempMinF").Value, viento = textoNext.Element("windspeedKmph").Value, precipitacion = textoNext.Element("precipMM").Value });

                    foreach (var actual in consultaClimaActual)
                    {
                        // An empty element becomes "N/A"; if several current_condition elements
                        // exist, the last one wins. Forecast values below get no such replacement.
                        miClima.GradosCentigrados = actual.gradosCentigrados != String.Empty ? actual.gradosCentigrados : "N/A";
                        miClima.GradosFahrenheit = actual.gradosFahrenheit != String.Empty ? actual.gradosFahrenheit : "N/A";
                        miClima.Viento = actual.viento != String.Empty ? actual.viento : "N/A";
                        miClima.Humedad = actual.humedad != String.Empty ? actual.humedad : "N/A";
                        miClima.CodigoClima = actual.codigoClima != String.Empty ? actual.codigoClima : "N/A";
                    }

                    foreach (var siguiente in consultaClimaSiguiente)
                    {
                        climaSiguiente = new InfoClimaSiguiente();
                        climaSiguiente.Fecha = siguiente.fecha;
                        climaSiguiente.TempMaxCentigrados = siguiente.tempMaxC;
                        climaSiguiente.TempMinCentigrados = siguiente.tempMinC;
                        climaSiguiente.TempMaxFarenheit = siguiente.tempMaxF;
                        climaSiguiente.TempMinFarenheit = siguiente.tempMinF;
                        climaSiguiente.Codigo = siguiente.codigo;
                        climaSiguiente.Precipitacion = siguiente.precipitacion;
                        climaSiguiente.Viento = siguiente.viento;
                        listaSiguiente.Add(climaSiguiente);
                    }

                    // If the reply had no current_condition, these properties stay null and the
                    // labels show only the units.
                    txtCentigradosHoy.Text = miClima.GradosCentigrados + "°";
                    txtFarenheitHoy.Text = miClima.GradosFahrenheit + "°";
                    txtHumedadHoy.Text = miClima.Humedad + " %";
                    txtVientoHoy.Text = miClima.Viento + " km/h";
                    // Today's icon is set first, then the forecast slots fill from listaSiguiente.
                    ObtenerImagenClima(miClima.CodigoClima, "hoy");
                    ObtenerInformacionDiasSiguientes();
                }
            }
            
        }

        private void ObtenerInformacionDiasSiguientes()
        {
            // Invariant yyyy-MM-dd text keeps the comparison with the feed's date strings
            // independent of the phone's culture; AddDays rolls over, so a query on a month's last
            // day matches the first two days of the next month.
            String fechaSiguiente = fechaHora.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            String fechaMultiSiguiente = fechaHora.AddDays(2).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

            // Days matching neither date, such as today, are skipped; a repeated date rewrites the
            // same slot, so the last entry for it wins.
            foreach (InfoClimaSiguiente elem in listaSiguiente)
            {
                if (elem.Fecha == fechaSiguiente)
                {
                    txtCentMaxNext.Text = elem.TempMaxCentigrados + "°";
                    txtCentMinNext.Text = elem.TempMinCentigrados + "°";
                    txtFarMaxNext.Text = elem.TempMaxFarenheit + "°";
                    txtFarMinNext.Text = elem.TempMinFarenheit + "°";
                    txtPrecipitacionNext.Text = elem.Precipitacion + "mm";
                    txtVientoNext.Text = elem.Viento + "km/h";
                    ObtenerImagenClima(elem.Codigo, "next");
                }
                else if (elem.Fecha == fechaMultiSiguiente)
                {
                    txtCentMaxAfter.Text = elem.TempMaxCentigrados + "°";
                    txtCentMinAfter.Text = elem.TempMinCentigrados + "°";
                    txtFarMaxAfter.Text = elem.TempMaxFarenheit + "°";
                    txtFarMinAfter.Text = elem.TempMinFarenheit + "°";
                    txtPrecipitacionAfter.Text = elem.Precipitacion + "mm";
                    txtVientoAfter.Text = elem.Viento + "km/h";
                    ObtenerImagenClima(elem.Codigo, "after");
                }
            }
                
        }

        private void ObtenerImagenClima(String codigoClima, String imagen)
        {
            String mensaje = String.Empty;
            // The code table is reloaded from the package on every call, three times per reply.
            XDocument miArchivo = XDocument.Load("Recursos/codigosClima.xml");
            // Codes are compared as exact strings, so "N/A" or an unknown code matches nothing.
            var climaActual = miArchivo.Descendants("condicion").Where(texto => texto.Element("code").Value == codigoClima).Select(texto => new { descripcion = texto.Element("descripcion").Value, iconoDia = texto.Element("icono_dia").Value, iconoNoche = texto.Element("icono_noche").Value });
            string imagenHoy = String.Empty;
            // With no match, mensaje and imagenHoy stay empty; with several, the last one wins.
            // esDeDia, set at navigation, picks the day or night icon.
            foreach (var elem in climaActual)
            {
                mensaje = elem.descripcion;
                if (esDeDia)
                    imagenHoy = "Imagenes/" + elem.iconoDia;
                else
                    imagenHoy = "Imagenes/" + elem.iconoNoche;
            }
            // The slot name picks the Image control; only "hoy" also sets the description text and
            // records the path, and any other name does nothing.
            switch (imagen)
            {
                case "hoy":
                    imgHoy.Source = new BitmapImage(new Uri(imagenHoy, UriKind.Relative));
                    txtTipoClima.Text = mensaje;
                    rutaImagenHoy = imagenHoy;
                    break;
                case "next":
                    imgNext.Source = new BitmapImage(new Uri(imagenHoy, UriKind.Relative));
                    break;
                case "after":
                    imgAfterNext.Source = new BitmapImage(new Uri(imagenHoy, UriKind.Relative));
                    break;
                default:
                    break;
            }
        }



        //METODOS QUE CONTROLAN EL EVENTO CLICK DEL MENU DE LA BARRA


        private void btnConfiguracion_Click(object sender, EventArgs e)
        {
            entraConfiguracion.Begin();
            // The bar's own buttons are removed while settings are open.
            ApplicationBar.Buttons.Remove(barraApp.btnConfiguracion);
            ApplicationBar.Buttons.Remove(barraApp.btnAcerca);
        }

        private void btnAcerca_Click(object sender, EventArgs e)
        {
            // Only starts the about storyboard; unlike the settings handler, it leaves the bar's
            // buttons in place.
            entraAcerca.Begin();
        }


    }
}
