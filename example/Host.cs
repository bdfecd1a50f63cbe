/*
 * Runs text lines against the plug-in commands and prints what follows from each. A "tap" line
 * looks for a button with that label on the app bar and then in the open popups. Any other line
 * names a command class and a public one-string method, which is invoked through reflection with
 * the JSON array text. Command instances are made on first use, cached, and print their results
 * through their CommandResult event. After every line, unless the Application's Exit event has set
 * Exited, ShowScreen prints the app bar, its buttons and each open popup's contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Cordova.Extension.Commands;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using WP7CordovaClassLib;
using WP7CordovaClassLib.Cordova;
using WP7CordovaClassLib.Cordova.Commands;

namespace Example
{
    /// <summary>
    /// Plays the Cordova app's part: builds its page, hands the page's calls to the commands and
    /// writes their results and what the phone shows to standard output.
    /// </summary>
    public class Host
    {
        private readonly Dictionary<string, BaseCommand> commands = new Dictionary<string, BaseCommand>();

        public PhoneApplicationPage Page { get; } = new PhoneApplicationPage();
        public bool Exited { get; private set; }

        public Host()
        {
            Application app = new Application();
            app.Exit += (sender, e) => { Exited = true; Console.WriteLine("The app exited."); };
            Grid grid = new Grid();
            grid.Children.Add(new CordovaView());
            Page.Content = grid;
            app.RootVisual = new PhoneApplicationFrame { Content = Page };
        }

        /// <summary>
        /// Runs one line, "Service action [JSON array]" or "tap label", then shows the screen.
        /// </summary>
        public void Run(string line)
        {
            // At most three parts, so spaces inside the JSON stay in the third: "WLCustomDialog
            // showDialog [\"a b\"]" splits into the service, the action and the whole array.
            string[] parts = line.Split(' ', 3);
            try
            {
                if (parts[0] == "tap")
                {
                    // The label is everything after "tap ", so "tap Save as" looks for "Save as".
                    Tap(line.Substring(4));
                }
                else
                {
                    BaseCommand command = Command(parts[0]);
                    // Only a public method with exactly one string parameter matches, and the name
                    // is case-sensitive.
                    var action = command.GetType().GetMethod(parts[1], new[] { typeof(string) });
                    if (action == null)
                    {
                        throw new MissingMethodException(parts[0], parts[1]);
                    }
                    // A line without arguments passes an empty array, "[]".
                    action.Invoke(command, new object[] { parts.Length > 2 ? parts[2] : "[]" });
                }
            }
            catch (Exception e)
            {
                // Invoke wraps the action's exception in a TargetInvocationException, so its inner
                // message is shown. Unknown services, missing actions and unmatched taps also land
                // here, and the host keeps reading.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            if (!Exited)
            {
                ShowScreen();
            }
        }

        private BaseCommand Command(string service)
        {
            if (!commands.ContainsKey(service))
            {
                // The name must match a type in the assembly that holds WLExit. With throwOnError
                // set, an unknown name throws before anything is cached. The type needs a public
                // parameterless constructor.
                Type type = typeof(WLExit).Assembly.GetType("Cordova.Extension.Commands." + service, true);
                BaseCommand command = (BaseCommand)Activator.CreateInstance(type);
                // Prints, for example, WLApplicationBar: OK "false" when the message is a JSON
                // string, or only WLApplicationBar: NO_RESULT when there is no message.
                command.CommandResult += (sender, result) =>
                    Console.WriteLine(service + ": " + result.Result + (result.Message == null ? "" : " " + result.Message));
                commands[service] = command;
            }
            return commands[service];
        }

        private void Tap(string label)
        {
            // App bar buttons are searched first. A disabled one with the label still ends the
            // search, since its Tap does nothing.
            foreach (ApplicationBarIconButton button in Bar())
            {
                if (button.Text == label)
                {
                    button.Tap();
                    return;
                }
            }
            foreach (Popup popup in VisualTreeHelper.GetOpenPopups())
            {
                foreach (object element in Elements(popup.Child))
                {
                    if (element is Button button && (string)button.Content == label)
                    {
                        button.Tap();
                        return;
                    }
                }
            }
            throw new ArgumentException("no button " + label);
        }

        private IList Bar()
        {
            // With no app bar, an empty list lets the loops here and in ShowScreen run without a
            // null check.
            return Page.ApplicationBar == null ? new ArrayList() : Page.ApplicationBar.Buttons;
        }

        private void ShowScreen()
        {
            if (Page.ApplicationBar != null)
            {
                Console.WriteLine("  app bar: " + (Page.ApplicationBar.IsVisible ? "shown" : "hidden") + ", opacity " + Page.ApplicationBar.Opacity);
            }
            foreach (ApplicationBarIconButton button in Bar())
            {
                Console.WriteLine("    [" + button.Text + "] " + button.IconUri + (button.IsEnabled ? " enabled" : " disabled"));
            }
            // One line per open popup lists the busy bar, texts in quotes and buttons in brackets,
            // in layout order, for example popup: "Title" "Sure?" [OK] [Cancel].
            foreach (Popup popup in VisualTreeHelper.GetOpenPopups())
            {
                List<string> shown = new List<string>();
                foreach (object element in Elements(popup.Child))
                {
                    if (element is ProgressBar)
                    {
                        shown.Add("busy bar");
                    }
                    else if (element is TextBlock text)
                    {
                        shown.Add("\"" + text.Text + "\"");
                    }
                    else if (element is Button button)
                    {
                        shown.Add("[" + button.Content + "]");
                    }
                }
                Console.WriteLine("  popup: " + string.Join(" ", shown));
            }
        }

        /// <summary>
        /// The element and everything inside it, in the order they are laid out.
        /// </summary>
        private static IEnumerable<object> Elements(object element)
        {
            // Depth-first, each parent before its children: a panel's children in order, then a
            // content control's non-null content. A button's string content is yielded too, but
            // nothing matches it.
            yield return element;
            IEnumerable<object> inside = element is Panel panel ? panel.Children
                : element is ContentControl control && control.Content != null ? new[] { control.Content }
                : new object[0];
            foreach (object child in inside)
            {
                foreach (object descendant in Elements(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
