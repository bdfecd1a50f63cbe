/*
 * Declares an empty class whose only constructor takes no arguments and does nothing.
 */
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WPNativeLib
{
    public class Initializer
    {
        public Initializer()
        {
        }
    }
}
