/*
 * Drives the page's application bar as a two-state menu: on the main screen it shows the settings
 * and about buttons, and opening either panel replaces both with that panel's back button. Each
 * click starts a storyboard on the MainPage held in master, and the about path also toggles that
 * page's acercaDe flag. BarraAplicacion must be assigned before IniciarAppBar, and master before
 * any click.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Shell;

namespace Clima_WP7
{
    public class AppBar
    {
        /// <summary>
        /// Internal, unlike the two back buttons, which share one icon but each have their own
        /// handler.
        /// </summary>
        internal ApplicationBarIconButton btnConfiguracion = new ApplicationBarIconButton(new Uri("/Imagenes/configuracion.png", UriKind.Relative));
        internal ApplicationBarIconButton btnAcerca = new ApplicationBarIconButton(new Uri("/Imagenes/acerca.png", UriKind.Relative));
        ApplicationBarIconButton btnVolverConfiguracion = new ApplicationBarIconButton(new Uri("/Imagenes/volver.png", UriKind.Relative));
        ApplicationBarIconButton btnVolverAcerca = new ApplicationBarIconButton(new Uri("/Imagenes/volver.png", UriKind.Relative));

        private IApplicationBar barraAplicacion;

        public IApplicationBar BarraAplicacion
        {
            get { return this.barraAplicacion; }
            set { this.barraAplicacion = value; }
        }

        MainPage paginaPrincipal;
        public MainPage master
        {
            get { return paginaPrincipal; }
            set { paginaPrincipal = value; }
        }

        /// <summary>
        /// Wires all four handlers but adds only settings and about; each back button is added by
        /// the handler that opens its panel.
        /// </summary>
        public void IniciarAppBar()
        {
            this.btnConfiguracion.Text = "ajustes";
            this.btnAcerca.Text = "acerca de";
            this.btnVolverAcerca.Text = "volver";
            this.btnVolverConfiguracion.Text = "volver";
            
            this.btnConfiguracion.Click += new EventHandler(btnConfiguracion_Click);
            this.btnAcerca.Click += new EventHandler(btnAcerca_Click);
            this.btnVolverConfiguracion.Click += new EventHandler(btnVolverConfiguracion_Click);
            this.btnVolverAcerca.Click += new EventHandler(btnVolverAcerca_Click);

            this.barraAplicacion.Buttons.Add(btnConfiguracion);
            this.barraAplicacion.Buttons.Add(btnAcerca);
        }

        // Método para acceder a la opción de 'Ajustes'
        private void btnConfiguracion_Click(object sender, EventArgs e)
        {
            // The animation starts first; afterwards, of the four buttons, the bar holds only this
            // panel's back button.
            master.entraConfiguracion.Begin();

            barraAplicacion.Buttons.Remove(btnAcerca);
            barraAplicacion.Buttons.Remove(btnConfiguracion);
            barraAplicacion.Buttons.Add(btnVolverConfiguracion);
        }

        // Método para acceder a la opción de 'Acerca de'
        private void btnAcerca_Click(object sender, EventArgs e)
        {
            AcercaDe();
        }

        /// <summary>
        /// Public, and also the target of the about button; setting acercaDe true here is undone
        /// only by the about back handler.
        /// </summary>
        public void AcercaDe()
        {
            master.entraAcerca.Begin();
            master.acercaDe = true;

            barraAplicacion.Buttons.Remove(btnAcerca);
            barraAplicacion.Buttons.Remove(btnConfiguracion);
            barraAplicacion.Buttons.Add(btnVolverAcerca);
        }

        // Método para volver a la pantalla principal desde 'Ajustes'
        private void btnVolverConfiguracion_Click(object sender, EventArgs e)
        {
            // Queries first, then animates out; the city comes straight from the settings text
            // box, whether or not it was saved.
            master.ConsultarClima(master.ctrlConfiguracion.txtCiudad.Text);

            master.salirConfiguracion.Begin();

            barraAplicacion.Buttons.Remove(btnVolverConfiguracion);
            // Settings is re-added before about, restoring the order IniciarAppBar uses.
            barraAplicacion.Buttons.Add(btnConfiguracion);
            barraAplicacion.Buttons.Add(btnAcerca);
        }

        // Método para volver a la pantalla principal desde 'Acerca de'
        private void btnVolverAcerca_Click(object sender, EventArgs e)
        {
            master.salirAcerca.Begin();
            master.acercaDe = false;

            barraAplicacion.Buttons.Remove(btnVolverAcerca);
            barraAplicacion.Buttons.Add(btnConfiguracion);
            barraAplicacion.Buttons.Add(btnAcerca);
        }
    }
}
