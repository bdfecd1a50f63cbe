/*
 * Handles the exit command by creating an XNA Game and calling Exit on it.
 */
using Microsoft.Xna.Framework;
using System.Windows;

namespace Cordova.Extension.Commands
{
    public class WLExit : WP7CordovaClassLib.Cordova.Commands.BaseCommand
    {
        public void exit(string options)
        {
            Game game = new Game();
            game.Exit();
        }
    }
}
