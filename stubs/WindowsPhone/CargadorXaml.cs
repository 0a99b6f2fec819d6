// Stand-in of the phone platform's XAML reader and UI thread: not Microsoft's code. Builds the
// element tree of a page's XAML by reflection, and queues the work posted back to the UI thread.
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class CargadorXaml
    {
        internal const string X = "http://schemas.microsoft.com/winfx/2006/xaml";
        const string Presentacion = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        // Where a child element goes when it is not a property element.
        static readonly string[] Contenidos = { "Children", "Items", "KeyFrames", "Content" };

        // Root attributes go on the component; x:Name registers in the component's own names.
        public static void Cargar(object componente, XElement raiz)
        {
            var ambito = new Dictionary<string, object>();
            if (componente is DependencyObject dependiente)
                dependiente.Ambito = ambito;
            Llenar(componente, raiz, componente, ambito);
        }

        static void Llenar(object objeto, XElement elemento, object componente, Dictionary<string, object> ambito)
        {
            foreach (XAttribute atributo in elemento.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (atributo.Name == XName.Get("Name", X))
                {
                    ambito[atributo.Value] = objeto;
                    if (objeto is FrameworkElement elementoConNombre)
                        elementoConNombre.Name = atributo.Value;
                }
                else if (atributo.Name.Namespace != X)
                {
                    Asignar(objeto, atributo, componente);
                }
            }
            foreach (XElement hijo in elemento.Elements())
            {
                string[] partes = hijo.Name.LocalName.Split('.');
                if (partes.Length == 1)
                {
                    object valor = Crear(hijo, componente, ambito);
                    Poner(objeto, objeto.GetType().GetProperty(Contenidos.First(c => objeto.GetType().GetProperty(c) != null)), valor);
                    continue;
                }
                // Owner.Property: its elements set or fill that property; they are created even
                // when the stand-in lacks the property, so their names are registered.
                PropertyInfo propiedad = objeto.GetType().GetProperty(partes[1]);
                foreach (XElement nieto in hijo.Elements())
                {
                    object valor = Crear(nieto, componente, ambito);
                    if (propiedad != null)
                        Poner(objeto, propiedad, valor);
                }
            }
        }

        static void Poner(object objeto, PropertyInfo propiedad, object valor)
        {
            if (propiedad.GetValue(objeto) is IList lista)
                lista.Add(valor);
            else
                propiedad.SetValue(objeto, valor);
        }

        static object Crear(XElement elemento, object componente, Dictionary<string, object> ambito)
        {
            Type tipo = Tipo(elemento.Name.Namespace, elemento.Name.LocalName, componente);
            if (tipo.IsEnum)
                return Enum.Parse(tipo, elemento.Value.Trim());
            object objeto = Activator.CreateInstance(tipo);
            // A UserControl has already taken its own names in its constructor.
            if (objeto is DependencyObject dependiente && dependiente.Ambito == null)
                dependiente.Ambito = ambito;
            Llenar(objeto, elemento, componente, ambito);
            return objeto;
        }

        // An event hooks the component's handler of that name; Owner.Property calls Owner.SetProperty;
        // markup extensions and what the stand-in lacks are skipped.
        static void Asignar(object objeto, XAttribute atributo, object componente)
        {
            string[] partes = atributo.Name.LocalName.Split('.');
            if (partes.Length == 2)
            {
                XNamespace espacio = atributo.Name.Namespace == XNamespace.None ? Presentacion : atributo.Name.Namespace;
                MethodInfo fijar = Tipo(espacio, partes[0], componente)?.GetMethod("Set" + partes[1]);
                fijar?.Invoke(null, new[] { objeto, Convertir(atributo.Value, fijar.GetParameters()[1].ParameterType) });
                return;
            }
            EventInfo evento = objeto.GetType().GetEvent(partes[0]);
            if (evento != null)
            {
                MethodInfo manejador = componente.GetType().GetMethod(atributo.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                evento.AddEventHandler(objeto, Delegate.CreateDelegate(evento.EventHandlerType, componente, manejador));
                return;
            }
            PropertyInfo propiedad = objeto.GetType().GetProperty(partes[0]);
            if (propiedad != null && propiedad.CanWrite && !atributo.Value.StartsWith("{"))
                propiedad.SetValue(objeto, Convertir(atributo.Value, propiedad.PropertyType));
        }

        static object Convertir(string texto, Type tipo)
        {
            tipo = Nullable.GetUnderlyingType(tipo) ?? tipo;
            if (tipo == typeof(string) || tipo == typeof(object))
                return texto;
            if (tipo.IsEnum)
                return Enum.Parse(tipo, texto);
            if (tipo == typeof(ImageSource))
                return new BitmapImage(new Uri(texto, UriKind.RelativeOrAbsolute));
            return Convert.ChangeType(texto, tipo, CultureInfo.InvariantCulture);
        }

        // The presentation namespace is the platform's System.Windows.*; clr-namespace:N is N, in
        // the platform or in the component's assembly.
        static Type Tipo(XNamespace espacio, string nombre, object componente)
        {
            Assembly plataforma = typeof(CargadorXaml).Assembly;
            if (espacio == Presentacion)
                return plataforma.GetExportedTypes().FirstOrDefault(t => t.Name == nombre && t.Namespace.StartsWith("System.Windows"));
            string nombreCompleto = espacio.NamespaceName.Split(';')[0].Replace("clr-namespace:", "") + "." + nombre;
            return plataforma.GetType(nombreCompleto) ?? componente.GetType().Assembly.GetType(nombreCompleto);
        }
    }

    // The phone's UI thread: posted work waits in a queue until the host runs it. Operations
    // started here (a WebClient request) are counted until their completion is posted.
    internal class ContextoUI : SynchronizationContext
    {
        readonly BlockingCollection<Action> cola = new BlockingCollection<Action>();
        int pendientes;

        public static ContextoUI Actual { get { return (ContextoUI)Current; } }

        public override void Post(SendOrPostCallback d, object state)
        {
            this.cola.Add(() => d(state));
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref this.pendientes);
        }

        // Its completion may already have run: an empty work item wakes the host to see the count.
        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref this.pendientes);
            this.cola.Add(() => { });
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        // Runs the queued work until no request is pending.
        public void EjecutarPendientes()
        {
            while (this.cola.Count > 0 || Volatile.Read(ref this.pendientes) > 0)
                this.cola.Take()();
        }
    }
}
