/*
 * Tests the PDF viewer's toolbars in two ways. Phone tests open the letter on the app's page with
 * ShowLetter, drive it with TestPhone commands and read the "show" dump. Desktop tests build a
 * CalvaRo with desktop toolbars and act on it directly: Item finds a toolbar item by name among
 * the leading, middle and trailing items, Tap raises its tap gesture, and Enter fills an entry and
 * raises Completed. The letter holds "beta" in three casings, one per page, so a search that
 * ignores case finds three matches and a match-case search finds one. Descendants walks logical
 * children to reach buttons and check boxes inside dialogs.
 */
using System.Text.RegularExpressions;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.PdfViewer;

namespace ResumeManagerApp.Tests;

/// <summary>The PDF viewer's toolbars, palettes and dialogs: the phone's through the host's commands on the app's viewer
/// page, the desktop's by taps on their items.</summary>
public class PdfToolbarTests
{
    /// <summary>A three-page letter with "beta" once on each page: "beta", "Beta", "BETA".</summary>
    static byte[] Letter => PdfViewerTests.MakePdf("Dear Sir, beta test", "Beta version", "A BETA release");

    /// <summary>A viewer with its desktop toolbars, which the phone host does not show, showing a three-page letter.</summary>
    static CalvaRo OpenDesktopViewer()
    {
        // No synchronization context: the viewer's dispatcher runs its work at once, as the host's pump would.
        SynchronizationContext.SetSynchronizationContext(null);
        var viewer = new CalvaRo();
        // This builds the desktop toolbars that Toolbar and Item look up by name.
        viewer.InitializeToolbars(isDesktop: true);
        viewer.DocumentSource = new MemoryStream(Letter);
        return viewer;
    }

    /// <summary>Opens the app's viewer on the three-page letter, runs the commands that follow and gives the viewer.</summary>
    static CalvaRo ShowLetter(TestPhone phone, params string[] commands) => PdfViewerTests.Show(phone, Letter, commands);

    /// <summary>The pages the screen shows: all three in the continuous layout, one page by page.</summary>
    static string ShownPages(TestPhone phone) =>
        string.Join(" ", Regex.Matches(phone.Run("show"), @"PdfPageView #(Page\d+)").Select(match => match.Groups[1].Value));

    /// <summary>
    /// This throws with the missing name, so a renamed toolbar fails with a clear message and not
    /// with a null reference.
    /// </summary>
    static Toolbar Toolbar(CalvaRo viewer, string name) => viewer.Toolbars.GetByName(name) ?? throw new InvalidOperationException(name);

    static View Item(Toolbar toolbar, string name)
    {
        var bar = toolbar.ScrollableToolbar;
        // Single fails when no item, or more than one, across the three groups has the name.
        return bar.LeadingItems.Concat(bar.Items).Concat(bar.TrailingItems).Single(i => i.Name == name).View;
    }

    /// <summary>Taps a view as a finger does: its tap gesture.</summary>
    static void Tap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);

    static void Tap(Toolbar toolbar, string item) => Tap(Item(toolbar, item));

    static void Enter(Entry entry, string text)
    {
        entry.Text = text;
        // Setting Text does nothing on its own; SendCompleted raises Completed, as pressing return
        // would, and the viewer acts on that.
        entry.SendCompleted();
    }

    [Fact]
    public void PageEntryGoesToThePageAndAnOutOfRangePageShowsTheErrorDialog()
    {
        var viewer = OpenDesktopViewer();
        // The page entry sits inside an SfTextInputLayout, and its Content is the Entry itself.
        var pageEntry = (Entry)((SfTextInputLayout)Item(Toolbar(viewer, "PrimaryToolbar"), "Page number entry")).Content;

        Enter(pageEntry, "3");
        Assert.Equal(3, viewer.PageNumber);
        Tap(Toolbar(viewer, "PrimaryToolbar"), "Previous page");
        Assert.Equal(2, viewer.PageNumber);

        // Page 9 lies beyond the three pages, so the page stays at 2, the entry is reset to "2"
        // and the error dialog opens.
        Enter(pageEntry, "9");
        Assert.Equal(2, viewer.PageNumber);
        Assert.Equal("2", pageEntry.Text);
        var dialog = viewer.Children.OfType<MessageDialog>().Single();
        Assert.True(dialog.IsVisible);
        Assert.Equal("Invalid page number", dialog.Description);
        // Answering OK removes the dialog from the viewer's children, not just hides it.
        Descendants(dialog).OfType<Button>().Single(b => b.Text == "OK").SendClicked();
        Assert.DoesNotContain(dialog, viewer.Children);
    }

    [Fact]
    public void PageSettingsMenuSwitchesThePageLayoutModeKeepingThePage()
    {
        using var phone = new TestPhone();
        // In page-by-page mode, two NextSearch steps from the match on page 1 reach page 3, so
        // only Page3 is shown.
        var viewer = ShowLetter(phone, "tap PageSettings", "tap PageByPage",
            "tap Search", "type SearchEntry beta", "tap NextSearch", "tap NextSearch", "tap SearchBackIcon");
        Assert.Equal("Page3", ShownPages(phone));

        phone.Run("tap PageSettings", "tap ContinuousPage");
        // In the continuous layout all three pages are shown, and the viewer stays on page 3.
        Assert.Equal(("Page1 Page2 Page3", 3), (ShownPages(phone), viewer.PageNumber));

        phone.Run("tap PageSettings", "tap PageByPage");
        Assert.Equal("Page3", ShownPages(phone));
    }

    [Fact]
    public void AnItemAddedAtTheLastLeadingIndexOfThePageSettingsMenuStandsThere()
    {
        using var phone = new TestPhone();
        var toolbar = Toolbar(ShowLetter(phone, "tap PageSettings"), "PageSettingsToolbar");

        // With ContinuousPage and PageByPage as the leading items, index 1 puts FitWidth between
        // them.
        toolbar.AddItemInToolbar(new Syncfusion.Maui.PdfViewer.ToolbarItem(new Label(), "FitWidth"), 1);

        Assert.Equal(["ContinuousPage", "FitWidth", "PageByPage"], toolbar.ScrollableToolbar.LeadingItems.Select(item => item.Name));
    }

    [Fact]
    public void SearchToolbarFindsMatchesGoesThroughThemAndHonoursMatchCase()
    {
        using var phone = new TestPhone();
        var viewer = ShowLetter(phone, "tap Search", "type SearchEntry beta");
        int PageAfter(string command)
        {
            phone.Run(command);
            return viewer.PageNumber;
        }

        Assert.Equal(1, viewer.PageNumber);
        // The matches are on pages 1, 2 and 3: next, next and previous give pages 2, 3 and 2.
        Assert.Equal((2, 3, 2), (PageAfter("tap NextSearch"), PageAfter("tap NextSearch"), PageAfter("tap PreviousSearch")));

        phone.Run("tap MoreOption");
        // With match case on, only the lower-case "beta" on page 1 matches, so the view goes to
        // page 1, and NextSearch stays there with a single match.
        Assert.Equal((1, 1), (PageAfter("check SfCheckBox on"), PageAfter("tap NextSearch")));

        phone.Run("tap SearchBackIcon");
        // Closing search clears the count, so no "N match" text remains.
        Assert.DoesNotMatch("[1-9] match", phone.Run("show"));
    }

    [Fact]
    public void SearchToolbarStopsTheBusyIndicatorWhenNothingMatches()
    {
        using var phone = new TestPhone();
        ShowLetter(phone, "tap Search", "type SearchEntry gamma");

        string screen = phone.Run("show");
        Assert.Contains("No matches were found.", screen);
        // The busy indicator must be gone once the search ends with no match.
        Assert.DoesNotContain("SearchBusyIndicator", screen);
    }

    [Fact]
    public void SearchDialogFindsMatchesGoesThroughThemAndHonoursMatchCase()
    {
        var viewer = OpenDesktopViewer();
        Tap(Toolbar(viewer, "PrimaryToolbar"), "Search");
        var dialog = viewer.SearchDialog!;
        Assert.True(dialog.IsVisible);

        Enter(dialog.TextEntry, "beta");
        // "beta" matches once on each of the three pages, and the first match is current at once.
        Assert.Equal("1 / 3", dialog.SearchCount.Text);
        dialog.GoToNextMatchCommand.Execute(null);
        Assert.Equal("2 / 3", dialog.SearchCount.Text);
        Assert.Equal(2, viewer.PageNumber);
        dialog.GoToPreviousMatchCommand.Execute(null);
        Assert.Equal(1, viewer.PageNumber);
        // Going back from the first match wraps to the last one, 3 / 3 on page 3.
        dialog.GoToPreviousMatchCommand.Execute(null);
        Assert.Equal("3 / 3", dialog.SearchCount.Text);
        Assert.Equal(3, viewer.PageNumber);

        Descendants(dialog).OfType<SfCheckBox>().Single().IsChecked = true;
        Assert.True(dialog.IsMatchCase);
        // Checking match case reruns the search, leaving only the lower-case match.
        Assert.Equal("1 / 1", dialog.SearchCount.Text);
    }

    [Fact]
    public void FreeTextToolSetsItsColourOpacityTextSizeAndThicknessThroughThePaletteAndTheSlider()
    {
        using var phone = new TestPhone();
        ShowLetter(phone, "tap FreeText", "tap Color", "tap #1108FF", "tap Color", "slide SfSlider 0.5", "tap Color",
            "tap TextSize", "slide SfSlider 14", "tap Thickness", "slide SfSlider 5", "draw Page1 300,500 300,500", "type \"Free text\" Hello", "tap OK");

        // An opacity of 0.5 appears as the alpha byte 7F (127 of 255) before the palette colour's
        // RGB.
        Assert.Contains("FreeText #7F1108FF \"Hello\"", phone.Run("show"));
        // The text size and thickness set before drawing are kept on the annotation and shown
        // again when it is selected.
        Assert.Contains("SfSlider: 14", phone.Run("tap FreeText1", "tap TextSize", "show"));
        Assert.Contains("SfSlider: 5", phone.Run("tap Thickness", "show"));
    }

    [Fact]
    public void APaletteColourKeepsTheOpacityTheSliderShowsForTheSelectedFreeText()
    {
        using var phone = new TestPhone();
        // The opacity is changed on the selected free text before a colour is picked, and picking
        // the colour must keep that 0.5.
        ShowLetter(phone, "tap FreeText", "draw Page1 300,500 300,500", "type \"Free text\" Hello", "tap OK",
            "tap FreeText1", "tap Color", "slide SfSlider 0.5", "tap #1108FF");

        Assert.Contains("FreeText #7F1108FF \"Hello\"", phone.Run("show"));
    }

    /// <summary>
    /// This walks depth-first, giving each child before its own descendants.
    /// </summary>
    static IEnumerable<Element> Descendants(Element element) =>
        element.LogicalChildren.SelectMany(child => Descendants(child).Prepend(child));
}
