using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Clima_WP7
{
    public partial class App : Application
    {
        /// <summary>
        /// Facilita el acceso al marco raíz de la aplicación telefónica.
        /// </summary>
        /// <returns>El marco raíz de la aplicación telefónica.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Constructor de la clase <see cref="App"/>.
        /// </summary>
        public App()
        {
            // Controlador global de excepciones sin capturar.
            UnhandledException += Application_UnhandledException;

            // Inicialización estándar de Silverlight
            InitializeComponent();

            // Inicialización específica del teléfono
            InitializePhoneApplication();

            // Muestra información de generación de perfiles gráficos mientras se depura.
            if (Debugger.IsAttached)
            {
                // Muestra los contadores de tasa de fotogramas actual.
                Current.Host.Settings.EnableFrameRateCounter = true;

                // Impide que la pantalla se atenúe y se bloquee mientras se depura la aplicación.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        // Código para ejecutar cuando la aplicación se inicia (por ejemplo, desde Inicio)
        // Este código no se ejecutará cuando se reactive la aplicación.
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        // Código para ejecutar cuando la aplicación se activa (vuelve al primer plano)
        // Este código no se ejecutará cuando se inicie por primera vez la aplicación.
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        // Código para ejecutar cuando la aplicación se desactiva (se envía a segundo plano)
        // Este código no se ejecutará cuando la aplicación se cierre.
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // Código para ejecutar cuando la aplicación se cierra (por ejemplo, si el usuario presiona Atrás
        // mientras se encuentra en la pantalla principal).
        // Este código no se ejecutará cuando la aplicación se desactive.
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // Código para ejecutar en caso de errores de navegación
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Breaks only when a debugger is attached, so a failed navigation can be inspected
            // where it happened. Nothing else is done with the failure here.
            if (Debugger.IsAttached)
            {
                // Error de navegación; interrumpir en el depurador
                Debugger.Break();
            }
        }

        // Código para ejecutar en errores de Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Same rule as for navigation failures: this handler only breaks into an attached
            // debugger and does nothing else with the exception.
            if (Debugger.IsAttached)
            {
                // Se produjo una excepción no controlada; interrumpir en el depurador
                Debugger.Break();
            }
        }

        #region Inicialización de la aplicación telefónica (no modificar)

        // Evitar la inicialización doble de la aplicación
        private bool phoneApplicationInitialized = false;

        // No agregue código adicional a este método
        private void InitializePhoneApplication()
        {
            // Guard against running twice. A second run would create another frame and attach the
            // Navigated and NavigationFailed handlers again.
            if (phoneApplicationInitialized)
                return;

            // Crear el marco, pero no establecerlo como RootVisual todavía; esto permite que la
            // pantalla de presentación se mantenga activa hasta que la aplicación esté lista para
            // representarse.
            RootFrame = new PhoneApplicationFrame();
            // RootVisual is set only after the first completed navigation, so the splash screen
            // stays up until a page exists. The handler then removes itself, so it runs once.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Control de errores de navegación
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Asegurarse de que no se vuelva a inicializar esto
            phoneApplicationInitialized = true;
        }

        // No agregue código adicional a este método
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Establecer el visual raíz para permitir que la aplicación se represente.
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Quitar este controlador, ya que no es necesario.
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
