/*
 * Lets page script drive the phone's application bar through Cordova commands that add, update,
 * remove, show, hide, enable and fade icon buttons. The constructor attaches to the current page's
 * bar and creates one if the page has none. Buttons, the skin name and a global enable flag are
 * static, so every instance shares them, and buttons are looked up by id in a dictionary. init
 * must run before addItem or updateItem, because icon paths are built from the skin name. Most UI
 * work is queued on the dispatcher and reports back from there; a button click runs script in the
 * Cordova browser with the button's id.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Phone.Shell;
using Microsoft.Phone.Controls;
using WP7CordovaClassLib;
using WP7CordovaClassLib.Cordova;
using WP7CordovaClassLib.Cordova.Commands;
using WP7CordovaClassLib.Cordova.JSON;
using System.Collections.Generic;

namespace Cordova.Extension.Commands
{
    public class WLApplicationBar : BaseCommand
    {
        // Auxiliary class to hold the needed args from the ApplicationBarIconButton object
        internal class CustomAppBarButton : ApplicationBarIconButton
        {
            /// <summary>
            /// Key in idToItem, and the value passed back to script when the button is clicked.
            /// </summary>
            public string id { get; set; }
            /// <summary>
            /// Enabled state requested by script, kept apart from IsEnabled so the global flag can
            /// be lifted again without losing it.
            /// </summary>
            public bool originalIsEnabled { get; set; }
        }

        private IApplicationBar applicationBar;
        /// <summary>
        /// Null until init runs; concatenating null then gives a path like
        /// "/www//Resources/applicationBar/...".
        /// </summary>
        private static string skinName;
        /// <summary>
        /// Dictionary.Add throws on a duplicate id.
        /// </summary>
        private static Dictionary<string, CustomAppBarButton> idToItem = new Dictionary<string,CustomAppBarButton>();
        /// <summary>
        /// Global switch; a button's effective IsEnabled is originalIsEnabled &amp;&amp;
        /// enableState.
        /// </summary>
        private static bool enableState = true;

        public WLApplicationBar() {
    		// Assumes the root visual is a PhoneApplicationFrame whose content is a
    		// PhoneApplicationPage.
    		PhoneApplicationPage page = (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;
            if (page.ApplicationBar == null){
                page.ApplicationBar = new ApplicationBar();
            }
            applicationBar = page.ApplicationBar;
        }

        public void init(string options)
        {
            // Runs on the calling thread, not through the dispatcher.
            string[] args = JsonHelper.Deserialize<string[]>(options);
            skinName = args[0];
            DispatchCommandResult();
        }

        public void addItem(string options)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                string[] args = JsonHelper.Deserialize<string[]>(options);

                CustomAppBarButton button = new CustomAppBarButton();
                
                button.id  = args[0];
                // Expected args layout: [id, text, icon path, "true" or "false"].
                populateArgsToItem(button, args);

                button.Click += new EventHandler(onButtonClick);
                
                applicationBar.Buttons.Add(button);
                // A duplicate id throws here after the button is already on the bar, so no result
                // is dispatched.
                idToItem.Add(button.id, button);
              
                DispatchCommandResult();
            });
        }
        public void updateItem(string options)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                string[] args = JsonHelper.Deserialize<string[]>(options);
                string id = args[0];

                // The indexer throws KeyNotFoundException for an id that was never added.
                CustomAppBarButton button = idToItem[id];
                populateArgsToItem(button, args);

                DispatchCommandResult();
            });
        }

        private void populateArgsToItem(CustomAppBarButton button, string[] args) {
        
            button.Text = args[1];

            // Example: skin "dark" with "add.png" or "/add.png" both give
            // "/www/dark/Resources/applicationBar/add.png".
            string slash = args[2].StartsWith("/") ? "" : "/";

            string iconUri = "/www/" + skinName + "/Resources/applicationBar" + slash + args[2];
            button.IconUri = new Uri(iconUri, UriKind.Relative);
            
            button.originalIsEnabled = Boolean.Parse(args[3]);
            // Example: args[3] "true" while enableState is false leaves the button disabled until
            // setEnabled(true).
            button.IsEnabled = button.originalIsEnabled && enableState;
        }

        public void removeItem(string options)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                string[] args = JsonHelper.Deserialize<string[]>(options);
                string id = args[0];
                
                applicationBar.Buttons.Remove(idToItem[id]);
                idToItem.Remove(id);
                
                DispatchCommandResult();
            });
        }

        public void removeItems(string options)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                idToItem.Clear();
                applicationBar.Buttons.Clear();
                
                DispatchCommandResult();
            });
        }

        public void setVisible(string options) {
            // Parsed before dispatching so the lambda only captures args; this command dispatches
            // no result.
            string[] args = JsonHelper.Deserialize<string[]>(options);
             
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                bool newVisible = bool.Parse(args[0]);
                applicationBar.IsVisible = newVisible;
            });
        }

        public void isVisible(string options)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                // Lowercased so script receives "true" or "false".
                DispatchCommandResult(new PluginResult(PluginResult.Status.OK, applicationBar.IsVisible.ToString().ToLower()));
            });
        }

        public void setEnabled(string options) {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                string[] args = JsonHelper.Deserialize<string[]>(options);
                bool newEnabled = bool.Parse(args[0]);

                // Each button is reset from its own originalIsEnabled, so buttons that script
                // disabled stay disabled when the flag returns to true.
                if (newEnabled != enableState){
                    enableState = newEnabled;          
                    foreach (CustomAppBarButton button in applicationBar.Buttons){
                        button.IsEnabled = button.originalIsEnabled && enableState;
                    }
                }

                DispatchCommandResult();
            });
        }

        public void isEnabled(string options)
        {
            // Reads the static flag directly, without going through the dispatcher.
            DispatchCommandResult(new PluginResult(PluginResult.Status.OK, enableState.ToString().ToLower()));
            
        }


        /// <summary>
        /// Runs on the UI thread, through the dispatcher, because the bar is a UI object.
        /// </summary>
        public void setOpacity(string options)
        {
            string[] args = JsonHelper.Deserialize<string[]>(options);

            // Double.Parse follows the current culture's decimal separator.
            double opacity = Double.Parse(args[0]);
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                applicationBar.Opacity = opacity;

                DispatchCommandResult();
            });
        }


        private void onButtonClick(object sender, EventArgs e){

            CustomAppBarButton button = (CustomAppBarButton)sender;
            
		    PhoneApplicationPage page = (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;
            // Expects the page's root to be a Grid whose first child is the CordovaView.
            var panel = (Grid)page.Content;
            CordovaView cView = (CordovaView)panel.Children[0];
            // Evaluates script that looks up the item by this button's id and calls its
            // _invokeCallback.
            cView.Browser.InvokeScript("eval", new string[] { "QUARANIA.OptionsMenu.getItem('" + button.id + "')._invokeCallback()" });

        }

    }
}
