using WP7CordovaClassLib.Cordova;
using WP7CordovaClassLib.Cordova.Commands;
using WP7CordovaClassLib.Cordova.JSON;
using System.Windows;
using System.Windows.Controls;

namespace Cordova.Extension.Commands 
{
	/// <summary>
	/// Provides native calls to display a busy indicator
	/// </summary>
	public class WLBusyIndicator : BaseCommand
	{
        private ProgressBar pb;
        private System.Windows.Controls.Primitives.Popup popup;

        /// <summary>
        /// Builds a full-width indeterminate bar in a hidden popup; show and hide only toggle
        /// IsOpen.
        /// </summary>
        public WLBusyIndicator()
        {
            double width = Application.Current.Host.Content.ActualWidth;
            double height = Application.Current.Host.Content.ActualHeight;
            
            pb = new ProgressBar();
            pb.IsIndeterminate = true;
            pb.Width = width;
            pb.Height = 43; // min size
            pb.HorizontalAlignment = HorizontalAlignment.Left;
            pb.VerticalAlignment = VerticalAlignment.Top;

            popup = new System.Windows.Controls.Primitives.Popup();
            // Puts the bar's bottom edge at mid-screen, e.g. 800 high gives an offset of 400-43 =
            // 357.
            popup.VerticalOffset = height/2 - pb.Height;      // height/2 will put it in the middle
            popup.HorizontalOffset = 25;
            popup.Width = width;
            popup.Child = pb; 
            popup.IsOpen = false;

            pb.Visibility = Visibility.Visible;
        }

        public void show(string options)
        {
            show(true);
        }

        public void hide(string options)
        {
            show(false);
        }

        /// <summary>
        /// Displays or hides the busy indicator
        /// </summary>
        /// <param name="show">true to show, false to hide</param>
		private void show(bool show)
		{
            // Marshalled to the UI thread because the popup is a UI element; the result is sent
            // afterwards.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                popup.IsOpen = show;
                DispatchCommandResult();
            });
		}

    }
}
