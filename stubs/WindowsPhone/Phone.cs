// Stand-in of the phone platform (Windows Phone 7: navigation, Microsoft.Phone): not Microsoft's
// code, only the members that Clima_WP7 calls, written from its callers. The browser and the
// application bar are printed by the console phone, not drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }
}

namespace Microsoft.Phone.Controls
{
    using Microsoft.Phone.Shell;

    public class PhoneApplicationPage : UserControl
    {
        public IApplicationBar ApplicationBar { get; set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        internal void Mostrar()
        {
            this.OnNavigatedTo(new NavigationEventArgs());
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        // Creates the page whose XAML ("/MainPage.xaml") names it in x:Class.
        public bool Navigate(Uri source)
        {
            Assembly ensamblado = Application.Current.GetType().Assembly;
            string clase = XElement.Load(ensamblado.GetManifestResourceStream(source.OriginalString.TrimStart('/'))).Attribute(XName.Get("Class", CargadorXaml.X)).Value;
            var pagina = (PhoneApplicationPage)Activator.CreateInstance(ensamblado.GetType(clase));
            // Navigation finishes before Navigate returns, keeps no back stack and never raises
            // NavigationFailed; on the phone, Navigate only starts an asynchronous navigation and
            // the frame keeps earlier pages for Back.
            this.Content = pagina;
            this.Navigated?.Invoke(this, new NavigationEventArgs());
            pagina.Mostrar();
            return true;
        }
    }

    public class Panorama : Control
    {
        public object Title { get; set; }
        public IList Items { get; } = new List<object>();
    }

    public class PanoramaItem : ContentControl
    {
        public object Header { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; private set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public PhoneApplicationService()
        {
            Current = this;
        }

        internal void Lanzar() { this.Launching?.Invoke(this, new LaunchingEventArgs()); }
        internal void Cerrar() { this.Closing?.Invoke(this, new ClosingEventArgs()); }
        internal void Activar() { this.Activated?.Invoke(this, new ActivatedEventArgs()); }
        internal void Desactivar() { this.Deactivated?.Invoke(this, new DeactivatedEventArgs()); }
    }

    public interface IApplicationBar
    {
        IList Buttons { get; }
    }

    public class ApplicationBar : IApplicationBar
    {
        public IList Buttons { get; } = new List<object>();
    }

    public class ApplicationBarIconButton
    {
        /// <summary>
        /// The icon Uri is dropped, unlike on the phone, which draws it on the bar; the console
        /// phone finds and prints a button only by its Text.
        /// </summary>
        public ApplicationBarIconButton(Uri iconUri)
        {
        }

        public string Text { get; set; }
        public event EventHandler Click;

        internal void Tocar()
        {
            this.Click?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    using Microsoft.Phone.Shell;

    public class WebBrowserTask
    {
        // True while the browser holds the screen; the Back key returns to the app.
        internal static bool Abierto;

        public Uri Uri { get; set; }

        public void Show()
        {
            Console.WriteLine("[navegador] " + this.Uri);
            Abierto = true;
            PhoneApplicationService.Current.Desactivar();
        }
    }
}
