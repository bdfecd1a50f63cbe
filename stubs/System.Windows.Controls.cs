// Stand-in for Silverlight for Windows Phone 7 (System.Windows.Controls): the panels and controls
// the commands build. A Button's Tap stands for the user's tap.
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<FrameworkElement> Children { get; } = new List<FrameworkElement>();
        public Brush Background { get; set; }
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Grid : Panel
    {
    }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>
        /// The user taps the button: Click is raised with the button as OriginalSource.
        /// </summary>
        public void Tap()
        {
            Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }
    }

    public class ScrollViewer : ContentControl
    {
        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public Brush Foreground { get; set; }
        public FontWeight FontWeight { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public LineStackingStrategy LineStackingStrategy { get; set; }
    }

    public class ProgressBar : FrameworkElement
    {
        public bool IsIndeterminate { get; set; }
    }

    public enum Orientation { Vertical }
    public enum ScrollBarVisibility { Disabled, Auto }
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>
    /// Shows its Child above the page while IsOpen is true.
    /// </summary>
    public class Popup : FrameworkElement
    {
        internal static readonly List<Popup> Open = new List<Popup>();

        public FrameworkElement Child { get; set; }
        public double HorizontalOffset { get; set; }
        public double VerticalOffset { get; set; }

        public bool IsOpen
        {
            get { return Open.Contains(this); }
            set
            {
                Open.Remove(this);
                if (value)
                {
                    Open.Add(this);
                }
            }
        }
    }

    public static class LayoutInformation
    {
        /// <summary>
        /// The rectangle the element was last arranged in.
        /// </summary>
        public static Rect GetLayoutSlot(FrameworkElement element)
        {
            return element.LayoutSlot;
        }
    }
}
