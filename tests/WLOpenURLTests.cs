/*
 * Calls WLOpenURL.open directly, without the host. It expects an absolute URL to reach the browser
 * task as the only printed output, and a NO_RESULT answer through CommandResult.
 */
using System;
using System.IO;
using Cordova.Extension.Commands;
using WP7CordovaClassLib.Cordova;
using Xunit;

public class WLOpenURLTests
{
    [Fact]
    public void OpenShowsTheUrlInTheBrowserAndSendsAResult()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        WLOpenURL command = new WLOpenURL();
        PluginResult result = null;
        command.CommandResult += (sender, e) => result = e;

        command.open("[\"http://example.com/page\"]");

        Assert.Equal("WebBrowserTask: http://example.com/page" + Environment.NewLine, output.ToString());
        Assert.Equal(PluginResult.Status.NO_RESULT, result.Result);
    }
}
