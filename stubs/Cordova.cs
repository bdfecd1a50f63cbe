// Stand-in for the Cordova class library for Windows Phone 7: the commands' base class, their
// results, JSON parsing and the view that holds the page's browser. Written from the commands'
// calls alone.
using System;
using System.Text.Json;
using Microsoft.Phone.Controls;
using System.Windows;

namespace WP7CordovaClassLib
{
    /// <summary>
    /// The view that shows the app's pages in a browser.
    /// </summary>
    public class CordovaView : FrameworkElement
    {
        public WebBrowser Browser { get; } = new WebBrowser();
    }
}

namespace WP7CordovaClassLib.Cordova
{
    /// <summary>
    /// A command's answer to the page: a status and, where there is one, a message as JSON text.
    /// </summary>
    public class PluginResult : EventArgs
    {
        public enum Status { NO_RESULT, OK, ERROR }

        public Status Result { get; }
        public string Message { get; }

        public PluginResult(Status status)
        {
            Result = status;
        }

        public PluginResult(Status status, object message) : this(status)
        {
            Message = JsonSerializer.Serialize(message);
        }
    }
}

namespace WP7CordovaClassLib.Cordova.Commands
{
    /// <summary>
    /// Base of every plug-in command; the host subscribes to CommandResult to pass results on.
    /// </summary>
    public abstract class BaseCommand
    {
        public event EventHandler<PluginResult> CommandResult;

        public void DispatchCommandResult()
        {
            DispatchCommandResult(new PluginResult(PluginResult.Status.NO_RESULT));
        }

        public void DispatchCommandResult(PluginResult result)
        {
            CommandResult?.Invoke(this, result);
        }
    }
}

namespace WP7CordovaClassLib.Cordova.JSON
{
    public static class JsonHelper
    {
        public static T Deserialize<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json);
        }
    }
}
