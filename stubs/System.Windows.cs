// Stand-in for Silverlight for Windows Phone 7 (System.Windows): the application, its dispatcher
// and the layout types the commands use. There is no renderer: Measure and Arrange only run the
// elements' overrides, UpdateLayout lays nothing out and text has no size.
using System;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>
    /// The running app; the last one created is Current. Its resources hold the phone theme
    /// entries the commands read.
    /// </summary>
    public class Application
    {
        public static Application Current { get; private set; }

        public FrameworkElement RootVisual { get; set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public Dictionary<string, object> Resources { get; } = new Dictionary<string, object>
        {
            { "PhoneBackgroundBrush", new SolidColorBrush(new Color()) },
            { "PhoneForegroundBrush", new Brush() },
            { "TransparentBrush", new Brush() },
            { "PhoneTextTitle2Style", new Style() },
            { "PhoneTextTitle3Style", new Style() }
        };

        public event EventHandler Exit;

        public Application()
        {
            Current = this;
        }

        internal void OnExit()
        {
            Exit?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    /// <summary>
    /// Base of every element: its size settings and the two layout passes.
    /// </summary>
    public class FrameworkElement
    {
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public double MaxHeight { get; set; } = double.PositiveInfinity;
        public double ActualHeight { get { return RenderSize.Height; } }
        public Size DesiredSize { get; private set; }
        public Size RenderSize { get; private set; }
        internal Rect LayoutSlot { get; private set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public Visibility Visibility { get; set; }
        public Style Style { get; set; }

        public void Measure(Size availableSize)
        {
            Size size = MeasureOverride(availableSize);
            DesiredSize = new Size(double.IsNaN(Width) ? size.Width : Width,
                                   double.IsNaN(Height) ? size.Height : Height);
        }

        public void Arrange(Rect finalRect)
        {
            LayoutSlot = finalRect;
            RenderSize = ArrangeOverride(new Size(finalRect.Width, finalRect.Height));
        }

        public void UpdateLayout()
        {
        }

        protected virtual Size MeasureOverride(Size availableSize)
        {
            return new Size(0, 0);
        }

        protected virtual Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }
    }

    public struct Size
    {
        public double Width { get; set; }
        public double Height { get; set; }

        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }
    }

    public struct Rect
    {
        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }

        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    public enum HorizontalAlignment { Left, Center }
    public enum VerticalAlignment { Top }
    public enum Visibility { Visible }
    public enum TextWrapping { Wrap }
    public enum LineStackingStrategy { MaxHeight }

    public struct FontWeight
    {
    }

    public static class FontWeights
    {
        public static FontWeight ExtraBold { get { return new FontWeight(); } }
    }

    public class Style
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; internal set; }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Content Content { get; } = new Content();
    }

    /// <summary>
    /// The phone's screen, in portrait.
    /// </summary>
    public class Content
    {
        public double ActualWidth { get { return 480; } }
        public double ActualHeight { get { return 800; } }
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// The UI thread's queue; here an action runs at once, on the calling thread, which counts as
    /// the UI thread while it runs.
    /// </summary>
    public class Dispatcher
    {
        [ThreadStatic]
        private static bool running;

        public void BeginInvoke(Action action)
        {
            bool outer = running;
            running = true;
            try
            {
                action();
            }
            finally
            {
                running = outer;
            }
        }

        /// <summary>
        /// UI objects may be changed only on the UI thread; elsewhere this throws, as the phone does.
        /// </summary>
        internal static void VerifyAccess()
        {
            if (!running)
            {
                throw new UnauthorizedAccessException("Invalid cross-thread access.");
            }
        }
    }
}

namespace System.Windows.Media
{
    public class Brush
    {
        public double Opacity { get; set; } = 1;
    }

    public class SolidColorBrush : Brush
    {
        public Color Color { get; }

        public SolidColorBrush(Color color)
        {
            Color = color;
        }
    }

    /// <summary>
    /// A color; with no renderer it holds no channels.
    /// </summary>
    public struct Color
    {
    }

    public static class VisualTreeHelper
    {
        /// <summary>
        /// The popups that are open now, in the order they opened.
        /// </summary>
        public static IEnumerable<Popup> GetOpenPopups()
        {
            return Popup.Open.ToArray();
        }
    }
}
