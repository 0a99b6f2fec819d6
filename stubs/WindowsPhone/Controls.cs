// Stand-in of the phone platform (Silverlight for Windows Phone), System.Windows.Controls: not
// Microsoft's code, only the members that Clima_WP7 calls, written from its callers.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Brush Foreground { get; set; }
        public Brush Background { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public IList Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        // The touch of the phone's screen.
        internal void Tocar()
        {
            this.Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }
}
