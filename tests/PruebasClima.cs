using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using Clima_WP7;
using Microsoft.Phone.Shell;
using Telefono;
using Xunit;

// The phone, the saved city and the proxy are one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Clima_WP7.Tests
{
    // The weather feed as each test needs it: answers every request that comes through the proxy
    // with the XML given, and keeps the request lines.
    sealed class FeedDePrueba : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free loopback port; the constructor reads the chosen one
        /// back from LocalEndpoint to build the proxy address.
        /// </summary>
        readonly TcpListener escucha = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Through a proxy, the request line carries the whole URI with its query, which is why the
        /// tests search it for "?q=City&amp;". The list is filled from the accept loop's thread,
        /// hence the lock.
        /// </summary>
        public readonly List<string> Peticiones = new List<string>();

        public FeedDePrueba(string xml)
        {
            this.escucha.Start();
            // From here on the app's web requests reach this listener, whatever host they name,
            // until another test replaces the proxy.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)this.escucha.LocalEndpoint).Port);
            Task.Run(async () =>
            {
                while (true)
                {
                    using TcpClient cliente = await this.escucha.AcceptTcpClientAsync();
                    NetworkStream flujo = cliente.GetStream();
                    var lector = new StreamReader(flujo);
                    // The line is stored before the answer is written, so it is already in the
                    // list once the app has received its answer.
                    lock (this.Peticiones)
                        this.Peticiones.Add(lector.ReadLine());
                    // Skips the headers up to the blank line that ends them; a GET has no body, so
                    // the answer can follow at once.
                    while (!string.IsNullOrEmpty(lector.ReadLine()))
                    {
                    }
                    byte[] cuerpo = Encoding.UTF8.GetBytes(xml);
                    // Content-Length counts UTF-8 bytes, not characters. Connection: close,
                    // together with the client's disposal, makes one connection serve exactly one
                    // request.
                    flujo.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + cuerpo.Length + "\r\nConnection: close\r\n\r\n"));
                    flujo.Write(cuerpo);
                }
            });
        }

        public void Dispose()
        {
            this.escucha.Stop();
        }
    }

    public class PruebasClima
    {
        readonly StringWriter salida = new StringWriter();

        public PruebasClima()
        {
            // Everything the app and the stubs print, messages and browser launches included,
            // lands in this writer. xUnit creates a new instance per test, so each test searches
            // only its own output.
            Console.SetOut(this.salida);
        }

        static void GuardarCiudad(string ciudad)
        {
            using IsolatedStorageFile almacen = IsolatedStorageFile.GetUserStoreForApplication();
            // Null deletes the file so the app starts with no saved city; otherwise
            // FileMode.Create replaces any earlier content.
            if (ciudad == null)
                almacen.DeleteFile("ciudadRequerida.txt");
            else
                using (var escritor = new StreamWriter(almacen.OpenFile("ciudadRequerida.txt", FileMode.Create)))
                    escritor.Write(ciudad);
        }

        static string CiudadGuardada()
        {
            using IsolatedStorageFile almacen = IsolatedStorageFile.GetUserStoreForApplication();
            // FileMode.Open throws when no city has been saved.
            using var lector = new StreamReader(almacen.OpenFile("ciudadRequerida.txt", FileMode.Open));
            return lector.ReadToEnd();
        }

        // A feed day dated today + desde; its readings grow with desde, so each day is told apart.
        static string Dia(int desde, string codigo)
        {
            // For desde 1: max 31 °C / 81 °F, min 11 / 51, wind 21 and precipitation 1.5, which
            // are the "mañana" lines expected in the date test.
            return "<weather><date>" + DateTime.Now.AddDays(desde).ToString("yyyy-MM-dd") + "</date><tempMaxC>3" + desde + "</tempMaxC><tempMaxF>8" + desde
                + "</tempMaxF><tempMinC>1" + desde + "</tempMinC><tempMinF>5" + desde + "</tempMinF><windspeedKmph>2" + desde + "</windspeedKmph><precipMM>" + desde
                + ".5</precipMM><weatherCode>" + codigo + "</weatherCode></weather>";
        }

        static string Datos(string humedad, string codigo, params string[] dias)
        {
            // The current condition is fixed at 24 °C, 75 °F and 15 km/h; only humidity and
            // weather code vary, followed by the day elements in the order given.
            return "<data><current_condition><temp_C>24</temp_C><temp_F>75</temp_F><windspeedKmph>15</windspeedKmph><humidity>" + humedad
                + "</humidity><weatherCode>" + codigo + "</weatherCode></current_condition>" + string.Concat(dias) + "</data>";
        }

        static string Lineas(params string[] lineas)
        {
            // A trailing newline is added as well, matching the AppendLine that ends each line of
            // Pantalla.
            return string.Join(Environment.NewLine, lineas) + Environment.NewLine;
        }

        [Fact]
        public void Inicio_sin_ciudad_muestra_la_pagina_vacia_sin_pedir_el_clima()
        {
            GuardarCiudad(null);
            using var feed = new FeedDePrueba(Datos("60", "113"));
            // The quoted pattern is a literal, so every short time formatted in the phone's
            // culture reads "10:00 a.m." whatever the clock says.
            var telefono = new TelefonoConsola("'10:00 a.m.'");

            Assert.Same(telefono.Aplicacion.RootFrame, Application.Current.RootVisual);
            // With no city the title is empty, and each row prints only its fixed texts: units,
            // labels and headers.
            Assert.Equal(Lineas("==  == fondo /Imagenes/fondoDia.jpg, texto #FF000000", "[hoy]", "C F", "Humedad:", "Viento:",
                "[mañana]", "Máx: C F", "Mín: C F", "Precipitación:", "Viento:", "[pasado mañana]", "Máx: C F", "Mín: C F", "Precipitación:", "Viento:",
                "barra: ajustes | acerca de"), telefono.Pantalla());
            Assert.Empty(feed.Peticiones);
        }

        [Fact]
        public void Inicio_con_ciudad_muestra_el_clima_de_hoy()
        {
            GuardarCiudad("Monterrey");
            using var feed = new FeedDePrueba(Datos("60", "113"));
            var telefono = new TelefonoConsola("'10:00 a.m.'");

            // Single also proves that startup makes exactly one request.
            Assert.Contains("?q=Monterrey&", feed.Peticiones.Single());
            Assert.Contains(Lineas("== Monterrey == fondo /Imagenes/fondoDia.jpg, texto #FF000000", "[hoy]", "imagen Imagenes/sol.png", "24° C 75° F",
                "Humedad: 60 %", "Viento: 15 km/h", "Despejado", "[mañana]"), telefono.Pantalla());
        }

        [Fact]
        public void Los_dos_dias_siguientes_se_toman_por_fecha_sin_el_de_hoy()
        {
            GuardarCiudad("Monterrey");
            // The days arrive out of order and include today. The expected lines take mañana from
            // Dia(1) and pasado mañana from Dia(2), so days are chosen by date, not by position.
            using var feed = new FeedDePrueba(Datos("60", "113", Dia(2, "308"), Dia(0, "113"), Dia(1, "116")));
            var telefono = new TelefonoConsola("'10:00 a.m.'");

            Assert.EndsWith(Lineas("[mañana]", "imagen Imagenes/parcial_dia.png", "Máx: 31° C 81° F", "Mín: 11° C 51° F", "Precipitación: 1.5mm", "Viento: 21km/h",
                "[pasado mañana]", "imagen Imagenes/lluvia.png", "Máx: 32° C 82° F", "Mín: 12° C 52° F", "Precipitación: 2.5mm", "Viento: 22km/h",
                "barra: ajustes | acerca de"), telefono.Pantalla());
        }

        [Fact]
        public void Ajustes_guarda_la_ciudad_aunque_hubiera_una_guardada_al_iniciar()
        {
            GuardarCiudad("Monterrey");
            using var feed = new FeedDePrueba(Datos("60", "113"));
            var telefono = new TelefonoConsola("'10:00 a.m.'");

            telefono.Ejecutar("toca ajustes");
            // The settings box shows the city saved before launch, and the bar holds only
            // "volver".
            Assert.EndsWith(Lineas("caja: Monterrey", "(btnGuardar)", "barra: volver"), telefono.Pantalla());
            telefono.Ejecutar("escribe Toluca");
            telefono.Ejecutar("toca btnGuardar");

            Assert.Equal("Toluca", CiudadGuardada());
            Assert.Contains("[mensaje] Ciudad guardada", this.salida.ToString());
        }

        [Fact]
        public void Volver_de_ajustes_pide_el_clima_de_la_caja_y_repone_la_barra()
        {
            GuardarCiudad(null);
            using var feed = new FeedDePrueba(Datos("60", "113"));
            var telefono = new TelefonoConsola("'10:00 a.m.'");

            telefono.Ejecutar("toca ajustes");
            telefono.Ejecutar("escribe Toluca");
            // The city is typed but never saved, yet leaving settings requests its weather.
            telefono.Ejecutar("toca volver");

            Assert.Contains("?q=Toluca&", feed.Peticiones.Single());
            string pantalla = telefono.Pantalla();
            Assert.StartsWith("== Toluca ==", pantalla);
            Assert.DoesNotContain("caja:", pantalla);
            Assert.EndsWith(Lineas("barra: ajustes | acerca de"), pantalla);
        }

        [Fact]
        public void Acerca_de_entra_y_sale()
        {
            GuardarCiudad(null);
            // No listener is set up, since no city is saved and the test only moves between pages.
            var telefono = new TelefonoConsola("'10:00 a.m.'");

            telefono.Ejecutar("toca acerca de");
            Assert.EndsWith(Lineas("(btnSitio)", "barra: volver"), telefono.Pantalla());
            telefono.Ejecutar("toca volver");
            Assert.EndsWith(Lineas("Viento:", "barra: ajustes | acerca de"), telefono.Pantalla());
        }

        [Fact]
        public void El_sitio_del_proveedor_abre_el_navegador_y_atras_vuelve_a_acerca_de()
        {
            GuardarCiudad(null);
            var telefono = new TelefonoConsola("'10:00 a.m.'");
            var eventos = new List<string>();
            // Handlers are added after launch, so only the later events are recorded: the browser
            // deactivates the app, Back from it reactivates the app, and Back from the main page
            // closes it.
            PhoneApplicationService.Current.Deactivated += (s, e) => eventos.Add("Deactivated");
            PhoneApplicationService.Current.Activated += (s, e) => eventos.Add("Activated");
            PhoneApplicationService.Current.Closing += (s, e) => eventos.Add("Closing");

            telefono.Ejecutar("toca acerca de");
            telefono.Ejecutar("toca btnSitio");
            Assert.Contains("[navegador] http://www.worldweatheronline.com/", this.salida.ToString());
            telefono.Ejecutar("atras");
            Assert.EndsWith(Lineas("(btnSitio)", "barra: volver"), telefono.Pantalla());
            telefono.Ejecutar("toca volver");
            telefono.Ejecutar("atras");

            Assert.Equal(new[] { "Deactivated", "Activated", "Closing" }, eventos);
            Assert.False(telefono.Encendido);
        }

        [Fact]
        public void Un_error_de_red_se_avisa_y_deja_la_pantalla_como_estaba()
        {
            GuardarCiudad(null);
            // Start then Stop yields a loopback port with nothing listening, so any request
            // through this proxy fails to connect.
            var cerrado = new TcpListener(IPAddress.Loopback, 0);
            cerrado.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)cerrado.LocalEndpoint).Port);
            cerrado.Stop();
            var telefono = new TelefonoConsola("'10:00 a.m.'");
            string antes = telefono.Pantalla();

            telefono.Ejecutar("toca ajustes");
            // Leaving settings without typing a city still sends a request; its failure is
            // reported as a message and leaves the screen as it was.
            telefono.Ejecutar("toca volver");

            Assert.Contains("[mensaje] Hubo un error: ", this.salida.ToString());
            Assert.Equal(antes, telefono.Pantalla());
        }

        /// <summary>
        /// Each row gives the phone's time and the expected background, text color and today's
        /// icon. 8:00 a.m. and 12:00 p.m. expect day; 7:30 a.m., 7:00 p.m. and 12:00 a.m. expect
        /// night. In the last row "pm" differs from the console phone's "p.m." designator, and its
        /// expected screen has the day background, no text color and the night icon.
        /// </summary>
        [Theory]
        [InlineData("'12:00 p.m.'", "fondoDia.jpg, texto #FF000000", "sol.png")]
        [InlineData("'7:00 p.m.'", "fondoNoche.jpg, texto #FFFFFFFF", "luna.png")]
        [InlineData("'7:30 a.m.'", "fondoNoche.jpg, texto #FFFFFFFF", "luna.png")]
        [InlineData("'8:00 a.m.'", "fondoDia.jpg, texto #FF000000", "sol.png")]
        [InlineData("'12:00 a.m.'", "fondoNoche.jpg, texto #FFFFFFFF", "luna.png")]
        [InlineData("'9:00 pm'", "fondoDia.jpg, texto ", "luna.png")]
        public void El_fondo_el_color_y_el_icono_siguen_la_hora(string hora, string fondoYTexto, string icono)
        {
            GuardarCiudad("Monterrey");
            using var feed = new FeedDePrueba(Datos("60", "113"));
            var telefono = new TelefonoConsola(hora);

            Assert.StartsWith(Lineas("== Monterrey == fondo /Imagenes/" + fondoYTexto, "[hoy]", "imagen Imagenes/" + icono), telefono.Pantalla());
        }

        [Fact]
        public void Una_lectura_vacia_da_NA_y_un_codigo_desconocido_no_da_icono_ni_descripcion()
        {
            GuardarCiudad("Monterrey");
            using var feed = new FeedDePrueba(Datos("", "999"));
            var telefono = new TelefonoConsola("'10:00 a.m.'");

            // Empty humidity prints "N/A", and code 999 produces neither an image line nor a
            // description line before "[mañana]".
            Assert.Contains(Lineas("[hoy]", "24° C 75° F", "Humedad: N/A %", "Viento: 15 km/h", "[mañana]"), telefono.Pantalla());
        }

        [Fact]
        public void Cada_imagen_nombrada_esta_en_Imagenes()
        {
            // The path is relative to the working directory, so the table and the Imagenes folder
            // must sit beside the test output.
            XDocument tabla = XDocument.Load("Recursos/codigosClima.xml");
            IEnumerable<string> iconos = tabla.Descendants("icono_dia").Concat(tabla.Descendants("icono_noche")).Select(e => e.Value);

            // The table holds 48 conditions. Each icon it names, plus the five images the app uses
            // directly, must exist under Imagenes.
            Assert.Equal(48, tabla.Descendants("condicion").Count());
            foreach (string imagen in iconos.Concat(new[] { "configuracion.png", "acerca.png", "volver.png", "fondoDia.jpg", "fondoNoche.jpg" }))
                Assert.True(File.Exists("Imagenes/" + imagen), imagen);
        }
    }
}
