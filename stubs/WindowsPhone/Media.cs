// Stand-in of the phone platform (Silverlight for Windows Phone), System.Windows.Media: not
// Microsoft's code, only the members that Clima_WP7 calls, written from its callers. Nothing is
// drawn; an animation jumps to its end value when it begins.
using System.Collections;
using System.Collections.Generic;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public override string ToString()
        {
            return "#" + this.A.ToString("X2") + this.R.ToString("X2") + this.G.ToString("X2") + this.B.ToString("X2");
        }
    }

    public static class Colors
    {
        public static Color White { get { return new Color { A = 255, R = 255, G = 255, B = 255 }; } }
        public static Color Black { get { return new Color { A = 255 }; } }
    }

    public abstract class Brush : DependencyObject
    {
    }

    public class SolidColorBrush : Brush
    {
        /// <summary>
        /// Only this constructor exists; Silverlight's SolidColorBrush also has a parameterless
        /// one, so a SolidColorBrush written as a XAML element cannot be created by this stub's
        /// loader.
        /// </summary>
        public SolidColorBrush(Color color)
        {
            this.Color = color;
        }

        public Color Color { get; set; }
    }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
    }

    public abstract class ImageSource : DependencyObject
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            this.UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public abstract class Timeline : DependencyObject
    {
        internal string NombreDestino;
        internal string PropiedadDestino;

        internal abstract object ValorFinal { get; }
    }

    public class Storyboard : Timeline
    {
        public IList Children { get; } = new List<Timeline>();

        internal override object ValorFinal { get { return null; } }

        public static void SetTargetName(Timeline element, string name)
        {
            element.NombreDestino = name;
        }

        // "(UIElement.Opacity)" names the property Opacity.
        public static void SetTargetProperty(Timeline element, string path)
        {
            // Takes a string where the platform's SetTargetProperty takes a PropertyPath, and
            // keeps only the second dotted part.
            element.PropiedadDestino = path.Trim('(', ')').Split('.')[1];
        }

        public void Begin()
        {
            foreach (Timeline animacion in this.Children)
            {
                object destino = this.Ambito[animacion.NombreDestino];
                destino.GetType().GetProperty(animacion.PropiedadDestino).SetValue(destino, animacion.ValorFinal);
            }
        }
    }

    public class DoubleAnimation : Timeline
    {
        public double? To { get; set; }

        internal override object ValorFinal { get { return this.To; } }
    }

    public class ObjectAnimationUsingKeyFrames : Timeline
    {
        public IList KeyFrames { get; } = new List<DiscreteObjectKeyFrame>();

        internal override object ValorFinal { get { return ((DiscreteObjectKeyFrame)this.KeyFrames[this.KeyFrames.Count - 1]).Value; } }
    }

    public class DiscreteObjectKeyFrame : DependencyObject
    {
        public object Value { get; set; }
    }
}
