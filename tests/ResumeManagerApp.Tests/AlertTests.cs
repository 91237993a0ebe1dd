using Fenlemex.Api.Code;
using Syncfusion.Maui.Popup;

namespace ResumeManagerApp.Tests;

/// <summary>Alert (002): its dialogs open as popups styled from Dictionary.xaml, and their footer buttons run the
/// commands they were given.</summary>
public class AlertTests
{
    static IEnumerable<T> Descendants<T>(IVisualTreeElement element)
    {
        foreach (var child in element.GetVisualChildren())
        {
            if (child is T match)
                yield return match;
            foreach (var deeper in Descendants<T>(child))
                yield return deeper;
        }
    }

    static Button Footer(SfPopup popup, string text) => Descendants<Button>(popup).Single(b => b.Text == text);

    [Fact]
    public void WithOneButton_ShowsStyledPopup_AndOkRunsTheDeclineCommand()
    {
        var alert = new Alert();
        var declined = 0;
        alert.WithOneButton(new Command(() => { declined++; alert.Popup.IsOpen = false; }), "Missing data", "Please fill in the salary.", "OK");

        var popup = alert.Popup;
        Assert.True(popup.IsOpen);
        Assert.Same(popup, SfPopup.OpenPopups[^1]);
        Assert.True(popup.PopupStyle.HasShadow);
        Assert.Equal(16, popup.PopupStyle.CornerRadius.TopLeft);
        var labels = Descendants<Label>(popup).ToList();
        Assert.Equal(24, labels.Single(l => l.Text == "Missing data").FontSize);
        Assert.Equal(14, labels.Single(l => l.Text == "Please fill in the salary.").FontSize);
        var ok = Footer(popup, "OK");
        Assert.Equal(Color.FromArgb("#6750A4"), ok.BackgroundColor);

        ok.SendClicked();

        Assert.Equal(1, declined);
        Assert.False(popup.IsOpen);
        Assert.DoesNotContain(popup, SfPopup.OpenPopups);
    }

    [Fact]
    public void WithTwoButtons_DeclineAndAcceptRunTheirOwnCommands()
    {
        var alert = new Alert();
        var calls = new List<string>();
        alert.WithTwoButtons(new Command(() => calls.Add("decline")), new Command(() => calls.Add("accept")),
            "Delete", "Delete this application?", "No", "Yes");

        var popup = alert.Popup;
        Assert.True(popup.IsOpen);
        var no = Footer(popup, "No");
        var yes = Footer(popup, "Yes");
        Assert.Equal(Colors.White, no.BackgroundColor);
        Assert.Equal(Color.FromArgb("#6750A4"), yes.BackgroundColor);

        no.SendClicked();
        yes.SendClicked();

        Assert.Equal(["decline", "accept"], calls);
        popup.Dismiss();
        Assert.DoesNotContain(popup, SfPopup.OpenPopups);
    }
}
