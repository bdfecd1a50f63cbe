using WP7CordovaClassLib.Cordova;
using WP7CordovaClassLib.Cordova.Commands;
using WP7CordovaClassLib.Cordova.JSON;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace Cordova.Extension.Commands 
{
	/// <summary>
	/// Shows a popup dialog with a title, a scrollable message and a row of buttons, and returns
	/// the pressed button's index.
	/// </summary>
	public class WLCustomDialog : BaseCommand
	{
        /// <summary>
        /// Height of the message area; longer text scrolls.
        /// </summary>
        private static readonly int MAX_MSG_HEIGHT = 500;
        private Popup popup = new Popup();

        // Private Class type that's used to hold the index of the button that was eventually pressed.
        internal class CustomDialogButton: Button 
        {
            public int Index { get; set; }
            public CustomDialogButton(int index, string text){
                Index = index;
                Content = text;
            }
        }

        // Panel for which the buttons are placed on inside the Dialog
        internal class ButtonPanel: Panel  
        {
            protected override Size ArrangeOverride(Size finalSize)
            { 
                finalSize = base.ArrangeOverride(finalSize);

                Size maxSize = new Size(0,0);
                double offset = 0;

                foreach (Button child in Children)
                {  
                    Size sz = child.DesiredSize;
                    Rect finalPos = new Rect(offset, 0, sz.Width, sz.Height);
                    child.Arrange(finalPos);

                    // Each child starts where the previous one ended, so widths add up.
                    offset += sz.Width;
                    maxSize.Width += sz.Width;
                    maxSize.Height = Math.Max(maxSize.Height, sz.Height);
                }

                // Never reports smaller than the size it was given.
                return new Size(Math.Max(maxSize.Width, finalSize.Width), 
                                Math.Max(maxSize.Height, finalSize.Height));
            }


            protected override Size MeasureOverride(Size availableSize)
            {
                Size panelSize = new Size(0, 0);

                // Measure all children
                foreach (Button child in Children)
                {
                    child.Measure(availableSize);
                    panelSize.Width += child.DesiredSize.Width;
                    panelSize.Height = Math.Max(panelSize.Height, child.DesiredSize.Height);
                }
                
                // Try to allocate buttons with the width they want. If they aren't going to be able to fit then divide the space equally
                double minWidth = panelSize.Height * 2;
                double bigButtonsCount = 0;     // count of buttons takes up a full row without any other button on the same row
                double reservedSpace = availableSize.Width;   // Width that's reserved for buttons that want small space

                foreach (Button child in Children)
                {
                    if (child.DesiredSize.Width > minWidth)
                    {
                        bigButtonsCount++;
                    }
                    else
                    {
                        reservedSpace -= child.DesiredSize.Width;
                    }
                }

                // Shrinks only when the row overflows, some big buttons exist and room is left
                // after the small ones. With 480 available, small buttons of 100 and two big ones,
                // each big button gets (480-100)/2 = 190.
                if (panelSize.Width > availableSize.Width && 
                    bigButtonsCount > 0 && 
                    reservedSpace > 0)
                {
                    double newBigButtonWidth = reservedSpace / bigButtonsCount;

                    foreach (Button child in Children)
                    {
                        if (child.DesiredSize.Width > minWidth)
                        {
                            child.Width = newBigButtonWidth;
                        }
                    }
                }

                // No need to set the width as we'll always use all of it. 
                return new Size(Math.Min(panelSize.Width, availableSize.Width), panelSize.Height);
            }
        };

        public void showDialog(string options)  {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                show(options);
            });
        }

        private void show(string options)
		{
            string[] args = JsonHelper.Deserialize<string[]>(options);  
            // Args are [message, title, comma-separated buttons], in that order, not the order in
            // the log text.
            if (args.Length != 3) {
                Console.Error.WriteLine("Dialog should have 3 parmas (title,msg,buttons)");
                DispatchCommandResult(new PluginResult(PluginResult.Status.ERROR));
                return;
            }
            
            string title = args[1];
			string msg = args[0];
			string[] buttons = args[2].Split(',');
            
            double width = Application.Current.Host.Content.ActualWidth;	
            double maxHeight = Application.Current.Host.Content.ActualHeight;
			
            StackPanel panel = new StackPanel();
			panel.Orientation = Orientation.Vertical ;
			
            StackPanel panelTitle = new StackPanel();
			panelTitle.Orientation = Orientation.Vertical ;
			
            Brush backgroundBrush = new SolidColorBrush(((SolidColorBrush)Application.Current.Resources["PhoneBackgroundBrush"]).Color);
            // Sets the opacity on a copy, so the theme's shared brush keeps its own.
            backgroundBrush.Opacity = 0.85;
            
			panelTitle.Background = backgroundBrush; 
			panelTitle.Width = width; 
			
			panelTitle.Children.Add(createTextBlock(title, true));
			
			StackPanel panelMsg = new StackPanel();
			ScrollViewer scrollViewer = new ScrollViewer();
			scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
			
			TextBlock msgBlock = createTextBlock(msg, false);
			scrollViewer.Content = msgBlock;
			panelMsg.MaxHeight = MAX_MSG_HEIGHT;
			panelMsg.Orientation = Orientation.Vertical;
			panelMsg.Background = backgroundBrush;
			panelMsg.Width = width;	
			panelMsg.Children.Add(scrollViewer);
			
            ButtonPanel closePanel = new ButtonPanel();
			closePanel.HorizontalAlignment = HorizontalAlignment.Center;
			
			StackPanel buttonPanel = new StackPanel();
			buttonPanel.Background = backgroundBrush;
			buttonPanel.Children.Add(closePanel);
			buttonPanel.Width = width;
			
            for (int i = 0; i < buttons.Length; i++)
            {
                // Only the part before the first ':' is shown as the label.
                string [] button = buttons[i].Split(':'); 
                CustomDialogButton close = new CustomDialogButton(i, button[0]);
				close.Click += new RoutedEventHandler(button_Click);
				closePanel.Children.Add(close);
            }

			StackPanel filler = new StackPanel();
			filler.Background = (Brush)Application.Current.Resources["TransparentBrush"];
			filler.Width = width;
			
	        panel.Children.Add(panelTitle);
	        panel.Children.Add(panelMsg);
	        panel.Children.Add(buttonPanel);
			// ActualHeight is still 0 before layout, so the filler takes the full host height.
			filler.Height = maxHeight - panel.ActualHeight;
			panel.Children.Add(filler);  // Filler not visible to user, otherwise the size of these elements would be determined by their 
			                             // on content's size and we want a scrollviewer with a max size.
            
			popup.Child = null;
            popup.Child = panel;
            popup.VerticalOffset = 25; 
            popup.HorizontalOffset = 0;
            popup.IsOpen = true;
            
			scrollViewer.MaxHeight = MAX_MSG_HEIGHT + 100;  // For some reasons the 100 additional pixels are required, otherwise the scrollviewer might show a scrollbar without any reason.
			panelMsg.UpdateLayout();
			// Measures the laid-out message, then turns scrolling on only when it is taller than
			// MAX_MSG_HEIGHT.
			scrollViewer.VerticalScrollBarVisibility = (panelMsg.RenderSize.Height > MAX_MSG_HEIGHT) ? ScrollBarVisibility.Auto : ScrollBarVisibility.Disabled;
			
    	}	
		
		private TextBlock createTextBlock(string text, bool isTitle) {
			TextBlock textBlock = new TextBlock();
			textBlock.Foreground = (Brush)Application.Current.Resources["PhoneForegroundBrush"];
			
			if (isTitle) {
				textBlock.Style = (Style)Application.Current.Resources["PhoneTextTitle2Style"];
				textBlock.FontWeight = FontWeights.ExtraBold;				
			} else {
				textBlock.Style = (Style)Application.Current.Resources["PhoneTextTitle3Style"];
			}

			textBlock.Text = text;
			textBlock.TextWrapping = TextWrapping.Wrap;
			textBlock.LineStackingStrategy = LineStackingStrategy.MaxHeight;
			
			return textBlock;
		}

		void button_Click(object sender, RoutedEventArgs e)
        {
            // The index is the button's position in the comma list, starting at 0.
            CustomDialogButton button = e.OriginalSource as CustomDialogButton;
            popup.IsOpen = false;
			DispatchCommandResult(new PluginResult(PluginResult.Status.OK, button.Index));
		} 

	}
}
