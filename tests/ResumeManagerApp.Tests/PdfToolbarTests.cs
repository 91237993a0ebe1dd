using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.PdfViewer;
using Syncfusion.Maui.Sliders;

namespace ResumeManagerApp.Tests;

/// <summary>The PDF viewer's toolbars, palettes and dialogs, driven by taps on their items.</summary>
public class PdfToolbarTests
{
    /// <summary>A viewer with its toolbars, showing a three-page document.</summary>
    static CalvaRo OpenViewer(bool isDesktop)
    {
        // No synchronization context: the viewer's dispatcher runs its work at once, as the host's pump would.
        SynchronizationContext.SetSynchronizationContext(null);
        var viewer = new CalvaRo();
        viewer.InitializeToolbars(isDesktop);
        viewer.DocumentSource = new MemoryStream(PdfViewerTests.MakePdf("Dear Sir, beta test", "Beta version", "A BETA release"));
        return viewer;
    }

    static Toolbar Toolbar(CalvaRo viewer, string name) => viewer.Toolbars.GetByName(name) ?? throw new InvalidOperationException(name);

    static View Item(Toolbar toolbar, string name)
    {
        var bar = toolbar.ScrollableToolbar;
        return bar.LeadingItems.Concat(bar.Items).Concat(bar.TrailingItems).Single(i => i.Name == name).View;
    }

    /// <summary>Taps a view as a finger does: its tap gesture.</summary>
    static void Tap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);

    static void Tap(Toolbar toolbar, string item) => Tap(Item(toolbar, item));

    static void Enter(Entry entry, string text)
    {
        entry.Text = text;
        entry.SendCompleted();
    }

    [Fact]
    public void PageEntryGoesToThePageAndAnOutOfRangePageShowsTheErrorDialog()
    {
        var viewer = OpenViewer(isDesktop: true);
        var pageEntry = (Entry)((SfTextInputLayout)Item(Toolbar(viewer, "PrimaryToolbar"), "Page number entry")).Content;

        Enter(pageEntry, "3");
        Assert.Equal(3, viewer.PageNumber);
        Tap(Toolbar(viewer, "PrimaryToolbar"), "Previous page");
        Assert.Equal(2, viewer.PageNumber);

        Enter(pageEntry, "9");
        Assert.Equal(2, viewer.PageNumber);
        Assert.Equal("2", pageEntry.Text);
        var dialog = viewer.Children.OfType<MessageDialog>().Single();
        Assert.True(dialog.IsVisible);
        Assert.Equal("Invalid page number", dialog.Description);
        Descendants(dialog).OfType<Button>().Single(b => b.Text == "OK").SendClicked();
        Assert.DoesNotContain(dialog, viewer.Children);
    }

    [Fact]
    public void PageSettingsMenuSwitchesThePageLayoutModeKeepingThePage()
    {
        var viewer = OpenViewer(isDesktop: false);
        viewer.GoToPage(2);

        Tap(Toolbar(viewer, "TopToolbar"), "PageSettings");
        Tap(Toolbar(viewer, "PageSettingsToolbar"), "PageByPage");
        Assert.Equal(PageLayoutMode.Single, viewer.PageLayoutMode);
        Assert.False(viewer.PageSettingsLayoutViewMobile!.IsVisible);
        Assert.Contains(viewer.SinglePageViewContainer, viewer.ScrollViewGridMobile!.Children);
        Assert.DoesNotContain(viewer.ScrollView, viewer.ScrollViewGridMobile.Children);
        viewer.GoToPage(3);
        Assert.Equal(3, viewer.SinglePageViewContainer!.Pages[1]!.PresentedContent!.PageNumber);

        Tap(Toolbar(viewer, "TopToolbar"), "PageSettings");
        Tap(Toolbar(viewer, "PageSettingsToolbar"), "ContinuousPage");
        Assert.Equal(PageLayoutMode.Continuous, viewer.PageLayoutMode);
        Assert.Contains(viewer.ScrollView, viewer.ScrollViewGridMobile.Children);
        Assert.Equal(3, viewer.PageNumber);

        Tap(Toolbar(viewer, "TopToolbar"), "PageSettings");
        Tap(Toolbar(viewer, "PageSettingsToolbar"), "PageByPage");
        viewer.DocumentSource = new MemoryStream(PdfViewerTests.MakePdf("another", "document"));
        Assert.Equal(1, viewer.SinglePageViewContainer.Pages[1]!.PresentedContent!.PageNumber);
    }

    [Fact]
    public void SearchToolbarFindsMatchesGoesThroughThemAndHonoursMatchCase()
    {
        var viewer = OpenViewer(isDesktop: false);
        Tap(Toolbar(viewer, "TopToolbar"), "Search");
        var search = Toolbar(viewer, "SearchToolbar");
        var entry = (Entry)Item(search, "SearchEntry");

        Enter(entry, "beta");
        Assert.True(Item(search, "NextSearch").IsVisible);
        Assert.Equal(1, viewer.PageNumber);
        Tap(search, "NextSearch");
        Assert.Equal(2, viewer.PageNumber);
        Tap(search, "NextSearch");
        Assert.Equal(3, viewer.PageNumber);
        Tap(search, "PreviousSearch");
        Assert.Equal(2, viewer.PageNumber);

        Tap(search, "MoreOption");
        ((Layout)viewer.MatchCaseToolbarLayoutMobile!.Content).Children.OfType<SfCheckBox>().Single().IsChecked = true;
        Assert.Equal(1, viewer.PageNumber);
        Tap(search, "NextSearch");
        Assert.Equal(1, viewer.PageNumber);
    }

    [Fact]
    public void SearchToolbarStopsTheBusyIndicatorWhenNothingMatches()
    {
        var viewer = OpenViewer(isDesktop: false);
        Tap(Toolbar(viewer, "TopToolbar"), "Search");
        var search = Toolbar(viewer, "SearchToolbar");

        Enter((Entry)Item(search, "SearchEntry"), "gamma");

        var busyIndicator = (ActivityIndicator)Item(search, "SearchBusyIndicator");
        Assert.False(busyIndicator.IsRunning);
        Assert.False(busyIndicator.IsVisible);
    }

    [Fact]
    public void SearchDialogFindsMatchesGoesThroughThemAndHonoursMatchCase()
    {
        var viewer = OpenViewer(isDesktop: true);
        Tap(Toolbar(viewer, "PrimaryToolbar"), "Search");
        var dialog = viewer.SearchDialog!;
        Assert.True(dialog.IsVisible);

        Enter(dialog.TextEntry, "beta");
        Assert.Equal("1 / 3", dialog.SearchCount.Text);
        dialog.GoToNextMatchCommand.Execute(null);
        Assert.Equal("2 / 3", dialog.SearchCount.Text);
        Assert.Equal(2, viewer.PageNumber);
        dialog.GoToPreviousMatchCommand.Execute(null);
        Assert.Equal(1, viewer.PageNumber);
        dialog.GoToPreviousMatchCommand.Execute(null);
        Assert.Equal("3 / 3", dialog.SearchCount.Text);
        Assert.Equal(3, viewer.PageNumber);

        Descendants(dialog).OfType<SfCheckBox>().Single().IsChecked = true;
        Assert.True(dialog.IsMatchCase);
        Assert.Equal("1 / 1", dialog.SearchCount.Text);
    }

    [Fact]
    public void FreeTextToolSetsItsColourOpacityTextSizeAndThicknessThroughThePaletteAndTheSlider()
    {
        var viewer = OpenViewer(isDesktop: false);
        Tap(Toolbar(viewer, "BottomToolbar"), "FreeText");
        Assert.Equal(AnnotationMode.FreeText, viewer.AnnotationMode);
        var editToolbar = viewer.FreeTextEditToolbarViewMobile!;
        Assert.True(editToolbar.ScrollableToolbar.IsVisible);
        Assert.False(viewer.BottomToolbarViewMobile!.ScrollableToolbar.IsVisible);
        var settings = viewer.AnnotationSettings.FreeText;

        Tap(editToolbar, "Color");
        var palette = viewer.FreeTextColorPalette!;
        Assert.True(palette.IsVisible);
        Tap(Descendants(palette).OfType<Frame>().First(f => f.BackgroundColor.Equals(Color.FromArgb("#1108FF"))));
        Assert.Equal(Color.FromArgb("#1108FF"), settings.Color);
        Assert.False(palette.IsVisible);

        Tap(editToolbar, "Color");
        Descendants(palette).OfType<SfSlider>().Single().Value = 0.5;
        Assert.Equal(Color.FromArgb("#1108FF").WithAlpha(0.5f), settings.Color);

        Tap(editToolbar, "TextSize");
        var slider = Descendants(viewer.SliderToolbarViewMobile!.FixedToolbarView).OfType<SfSlider>().Single();
        Assert.Equal(settings.FontSize, slider.Value);
        slider.Drag(14);
        Assert.Equal(14f, settings.FontSize);

        Tap(editToolbar, "Thickness");
        Assert.Equal(settings.BorderWidth, slider.Value);
        slider.Drag(5);
        Assert.Equal(5f, settings.BorderWidth);
    }

    static IEnumerable<Element> Descendants(Element element) =>
        element.LogicalChildren.SelectMany(child => Descendants(child).Prepend(child));
}
