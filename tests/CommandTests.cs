/*
 * Drives the commands through Host.Run as text lines and checks the captured standard output:
 * result lines, the app bar dump, popup contents and script calls. Each test gets a fresh Host and
 * writer. The constructor first clears and re-enables the app bar and inits it with the skin
 * "skin", so state left by an earlier test does not leak in. The last test measures the dialog's
 * button row directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Cordova.Extension.Commands;
using Example;
using Xunit;

// The tests share Application.Current, the app bar's static id map and standard output.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the example's host, as the page's calls reach it; reads what the host prints.
/// </summary>
public class CommandTests
{
    private readonly StringWriter output = new StringWriter();
    private readonly Host host;

    public CommandTests()
    {
        // Set before the Host is made, so everything it and the commands print goes to this
        // writer.
        Console.SetOut(output);
        host = new Host();
        host.Run("WLApplicationBar removeItems");
        host.Run("WLApplicationBar setEnabled [\"true\"]");
        host.Run("WLApplicationBar init [\"skin\"]");
    }

    private string Run(string line)
    {
        // Cleared first, so each call returns only this line's results and screen.
        output.GetStringBuilder().Clear();
        host.Run(line);
        return output.ToString();
    }

    [Fact]
    public void BarButtonsAreAddedUpdatedAndRemoved()
    {
        // addItem takes id, label, icon and enabled; the icon path is expected under the skin set
        // in the constructor.
        Run("WLApplicationBar addItem [\"a\",\"Save\",\"save.png\",\"true\"]");
        string screen = Run("WLApplicationBar addItem [\"b\",\"Help\",\"help.png\",\"true\"]");
        Assert.Contains("WLApplicationBar: NO_RESULT", screen);
        Assert.Contains("[Save] /www/skin/Resources/applicationBar/save.png enabled", screen);
        Assert.Contains("[Help] /www/skin/Resources/applicationBar/help.png enabled", screen);

        // A leading slash on the icon is expected not to double in the path, and "false" disables
        // the button.
        screen = Run("WLApplicationBar updateItem [\"a\",\"Store\",\"/store.png\",\"false\"]");
        Assert.Contains("[Store] /www/skin/Resources/applicationBar/store.png disabled", screen);

        screen = Run("WLApplicationBar removeItem [\"a\"]");
        Assert.DoesNotContain("[Store]", screen);
        Assert.Contains("[Help]", screen);
        Assert.DoesNotContain("[Help]", Run("WLApplicationBar removeItems"));
    }

    [Fact]
    public void BarIsHiddenAndShown()
    {
        Assert.Contains("app bar: hidden", Run("WLApplicationBar setVisible [\"false\"]"));
        // The message is JSON text, so the string "false" prints with its quotes.
        Assert.Contains("WLApplicationBar: OK \"false\"", Run("WLApplicationBar isVisible"));
        Assert.Contains("app bar: shown", Run("WLApplicationBar setVisible [\"true\"]"));
        Assert.Contains("WLApplicationBar: OK \"true\"", Run("WLApplicationBar isVisible"));
    }

    [Fact]
    public void BarIsDisabled()
    {
        Run("WLApplicationBar addItem [\"a\",\"Save\",\"save.png\",\"true\"]");
        Assert.Contains("save.png disabled", Run("WLApplicationBar setEnabled [\"false\"]"));
        Assert.Contains("WLApplicationBar: OK \"false\"", Run("WLApplicationBar isEnabled"));
    }

    [Fact]
    public void ButtonKeepsItsOwnEnabledStateUnderTheBarSwitch()
    {
        // Each button is expected to keep its own flag. Off stays disabled after the bar is
        // enabled again, and On, added while the bar is off, shows disabled until then.
        Run("WLApplicationBar addItem [\"a\",\"Off\",\"off.png\",\"false\"]");
        Run("WLApplicationBar setEnabled [\"false\"]");
        Assert.Contains("on.png disabled", Run("WLApplicationBar addItem [\"b\",\"On\",\"on.png\",\"true\"]"));

        string screen = Run("WLApplicationBar setEnabled [\"true\"]");
        Assert.Contains("off.png disabled", screen);
        Assert.Contains("on.png enabled", screen);
    }

    [Fact]
    public void BarOpacityIsSet()
    {
        Assert.Contains("app bar: shown, opacity 0.5", Run("WLApplicationBar setOpacity [\"0.5\"]"));
    }

    [Fact]
    public void TappedBarButtonRunsThePageCallbackForItsId()
    {
        Run("WLApplicationBar addItem [\"a\",\"Save\",\"save.png\",\"true\"]");
        // The tap is expected to make the page run, through eval, the callback of item 'a'.
        Assert.Matches(@"InvokeScript eval: \w+\.OptionsMenu\.getItem\('a'\)\._invokeCallback\(\)", Run("tap Save"));
    }

    [Fact]
    public void BusyBarIsShownAndHidden()
    {
        Assert.Contains("popup: busy bar", Run("WLBusyIndicator show"));
        Assert.DoesNotContain("popup", Run("WLBusyIndicator hide"));
    }

    [Fact]
    public void DialogAnswersTheTappedButtonsIndex()
    {
        Assert.Contains("popup: \"Title\" \"Sure?\" [OK] [Cancel]", Run("WLCustomDialog showDialog [\"Sure?\",\"Title\",\"OK,Cancel\"]"));
        // The dialog's backdrop is translucent; the theme's own brush is left as it was.
        Assert.Equal(0.85, ((Panel)((Panel)VisualTreeHelper.GetOpenPopups().Single().Child).Children[0]).Background.Opacity);
        Assert.Equal(1, ((Brush)Application.Current.Resources["PhoneBackgroundBrush"]).Opacity);

        // Buttons count from zero, so Cancel is 1, and the answer is expected to close the popup.
        string screen = Run("tap Cancel");
        Assert.Contains("WLCustomDialog: OK 1", screen);
        Assert.DoesNotContain("popup", screen);
    }

    [Fact]
    public void DialogShowsLabelsBeforeTheColonAndNeedsThreeValues()
    {
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        // With only two values, the dialog is expected not to open and something is expected on
        // standard error.
        Assert.DoesNotContain("popup", Run("WLCustomDialog showDialog [\"Sure?\",\"Yes:y,No:n\"]"));
        Assert.NotEqual("", errors.ToString());

        Assert.Contains("[Yes] [No]", Run("WLCustomDialog showDialog [\"Sure?\",\"Title\",\"Yes:y,No:n\"]"));
        // Popup.Open is static, so a dialog left open would print a popup line in later tests;
        // tapping No closes it, as the Cancel test expects.
        Run("tap No");
    }

    [Fact]
    public void ExitClosesTheApp()
    {
        // WLExit is expected to raise the Application's Exit event, whose handler in Host prints
        // this and sets Exited.
        Assert.Contains("The app exited.", Run("WLExit exit"));
        Assert.True(host.Exited);
    }

    [Fact]
    public void RelativeUrlIsAnErrorAndOpensNoBrowser()
    {
        string screen = Run("WLOpenURL open [\"relative/page\"]");
        Assert.Contains("error: ", screen);
        Assert.DoesNotContain("WebBrowserTask", screen);
    }

    /// <summary>
    /// Buttons of fixed width and height 50, measured against the 480 by 800 screen.
    /// </summary>
    private static WLCustomDialog.ButtonPanel Row(params double[] widths)
    {
        WLCustomDialog.ButtonPanel row = new WLCustomDialog.ButtonPanel();
        foreach (double width in widths)
        {
            row.Children.Add(new Button { Width = width, Height = 50 });
        }
        row.Measure(new Size(480, 800));
        return row;
    }

    [Fact]
    public void ButtonRowSharesWhatNarrowButtonsLeaveOnlyWhenItOverflows()
    {
        // Narrow is at most twice the row's height of 50.
        WLCustomDialog.ButtonPanel overflowing = Row(100, 300, 400);
        // 100 + 300 + 400 = 800 overflows 480. The 100 button is narrow and keeps its width, and
        // the 380 left is split between the other two, 190 each.
        Assert.Equal(new[] { 100.0, 190, 190 }, overflowing.Children.Select(child => child.Width));

        WLCustomDialog.ButtonPanel fitting = Row(100, 300);
        // 100 + 300 = 400 fits, so the widths stay and the buttons are arranged left to right from
        // x 0.
        fitting.Arrange(new Rect(0, 0, 480, 50));
        Assert.Equal(new[] { 100.0, 300 }, fitting.Children.Select(child => child.Width));
        Assert.Equal(new[] { 0.0, 100 }, fitting.Children.Select(child => LayoutInformation.GetLayoutSlot(child).X));
    }
}
