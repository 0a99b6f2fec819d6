// Stand-in of the phone platform (Silverlight for Windows Phone), System.Windows: not Microsoft's
// code, only the members that Clima_WP7 calls, written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Interop;
using System.Xml.Linq;

namespace System.Windows
{
    public class DependencyObject
    {
        // Names registered by the XAML that created this object; FindName and Storyboard look here.
        internal Dictionary<string, object> Ambito;
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1;
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }

        public object FindName(string name)
        {
            object elemento = null;
            if (this.Ambito != null)
                this.Ambito.TryGetValue(name, out elemento);
            return elemento;
        }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
    }

    public class Application
    {
        public static Application Current { get; private set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
        public UIElement RootVisual { get; set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public Application()
        {
            Current = this;
            // The phone's UI thread: completions of WebClient come back on this context.
            SynchronizationContext.SetSynchronizationContext(new ContextoUI());
        }

        // Builds the element tree of the embedded XAML named by resourceLocator
        // ("/Assembly;component/Name.xaml") onto component.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] partes = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            Assembly ensamblado = Assembly.Load(partes[0]);
            CargadorXaml.Cargar(component, XElement.Load(ensamblado.GetManifestResourceStream(partes[1])));
        }
    }

    public static class MessageBox
    {
        public static void Show(string messageBoxText)
        {
            Console.WriteLine("[mensaje] " + messageBoxText);
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}
