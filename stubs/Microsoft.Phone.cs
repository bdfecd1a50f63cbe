// Stand-in for the Windows Phone 7 platform: its page frame, browser control, application bar,
// browser task and XNA's Game. The phone's own effects are written to standard output; an app bar
// button's Tap stands for the user's tap.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : ContentControl
    {
    }

    public class PhoneApplicationPage : ContentControl
    {
        public IApplicationBar ApplicationBar { get; set; }
    }

    public class WebBrowser : FrameworkElement
    {
        /// <summary>
        /// The page runs the script; here the call is written out and nothing is returned.
        /// </summary>
        public object InvokeScript(string scriptName, params string[] args)
        {
            Console.WriteLine("InvokeScript " + scriptName + ": " + string.Join(", ", args));
            return null;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public interface IApplicationBar
    {
        IList Buttons { get; }
        bool IsVisible { get; set; }
        double Opacity { get; set; }
    }

    /// <summary>
    /// A UI object: its settings change only on the UI thread, through the dispatcher.
    /// </summary>
    public class ApplicationBar : IApplicationBar
    {
        private bool isVisible = true;
        private double opacity = 1;

        public IList Buttons { get; } = new ArrayList();

        public bool IsVisible
        {
            get { return isVisible; }
            set { Dispatcher.VerifyAccess(); isVisible = value; }
        }

        public double Opacity
        {
            get { return opacity; }
            set { Dispatcher.VerifyAccess(); opacity = value; }
        }
    }

    public class ApplicationBarIconButton
    {
        public string Text { get; set; }
        public Uri IconUri { get; set; }
        public bool IsEnabled { get; set; } = true;

        public event EventHandler Click;

        /// <summary>
        /// The user taps the button; a disabled button takes no tap.
        /// </summary>
        public void Tap()
        {
            if (IsEnabled)
            {
                Click?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        /// <summary>
        /// The phone's browser opens the page; here that is written out.
        /// </summary>
        public void Show()
        {
            Console.WriteLine("WebBrowserTask: " + Uri);
        }
    }
}

namespace Microsoft.Xna.Framework
{
    public class Game
    {
        /// <summary>
        /// The phone closes the app: the current Application's Exit event is raised.
        /// </summary>
        public void Exit()
        {
            Application.Current.OnExit();
        }
    }
}
