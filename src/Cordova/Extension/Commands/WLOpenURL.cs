/*
 * Opens a URL sent from script in the phone's web browser: open takes the first element of the
 * JSON string array, shows it with a WebBrowserTask and then reports success.
 */
using System;
using WP7CordovaClassLib.Cordova;
using WP7CordovaClassLib.Cordova.Commands;
using WP7CordovaClassLib.Cordova.JSON;
using Microsoft.Phone.Tasks;

namespace Cordova.Extension.Commands
{
    public class WLOpenURL : BaseCommand
    {
        public WLOpenURL()
        {
            // for future use
        }

        public void open(string options)
        {
            string[] args = JsonHelper.Deserialize<string[]>(options);
            string url = args[0];

            // new Uri throws UriFormatException for a malformed or relative string, and then no
            // result is dispatched.
            WebBrowserTask webBrowserTask = new WebBrowserTask { Uri = new Uri(url) };
            webBrowserTask.Show();

            DispatchCommandResult();			
            
        }
    }
}
