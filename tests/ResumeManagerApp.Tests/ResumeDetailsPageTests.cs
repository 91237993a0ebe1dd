/*
 * Opens a saved application from the list on a TestPhone and checks its details page. It checks
 * the address label, the browser launches for the firm search, the offer and the route (printed
 * lines captured with MailerTests.Captured), the send button's check of the user's address, and
 * the cover letter delete alert. Descendants walks the visual tree, yielding each match before
 * searching inside it, to find labels and image buttons by text or image source.
 */
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Resx;
using ResumeManagerApp.Code.ViewModels;
using ResumeManagerApp.Code.Views;

namespace ResumeManagerApp.Tests;

/// <summary>An application's details, opened from the list: the firm's address, the firm search, the offer, the route, sending; and
/// the Alert (002) as the cover letter page asks with it.</summary>
public class ResumeDetailsPageTests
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

    [Fact]
    public void DetailsShowTheFirmsAddressAndOpenTheFirmSearchTheOfferAndTheRouteFromTheUserWhileTheRouteIsSwitchedOn()
    {
        using var phone = new TestPhone("de-DE");
        LogicTestData.SaveUser();
        // Route calculation is switched on before the list is shown, so the route button appears
        // on the details page.
        DBUpdate<object>.UpdateUserSettings("CalculateRouteOn", "True");
        LogicTestData.Save(LogicTestData.Application("Acme GmbH", "Berlin"));

        phone.ShowTheSavedApplications();
        // Each of the three taps prints a "[Browser] open" line, and all three are captured
        // together.
        string opened = MailerTests.Captured(() => phone.Run("pick ListViewResumes Acme", "tap \"Acme GmbH\"", "tap www.stepstone.de/...", "tap web_destination.svg"));

        var page = Assert.IsType<ResumeDetailsPage>(phone.CurrentPage);
        // The address label joins street and number, postcode and city, and country with line
        // breaks.
        Assert.Contains(Descendants<Label>(page), l => l.Text == string.Join(Environment.NewLine, "Hauptstraße 5", "10115 Berlin", "Deutschland"));
        // A column span of 1 keeps the company caption in its own column beside its value.
        Assert.Equal(1, Grid.GetColumnSpan(Descendants<Label>(page).First(l => l.Text == AppResource.CheckListResumeCompany))); // beside its value
        Assert.Contains("[Browser] open https://www.google.com/search?q=Acme GmbH", opened);
        Assert.Contains("[Browser] open https://www.stepstone.de/job/42", opened);
        // The route runs from the user's address (from SaveUser) to the firm's, with each part
        // followed by ",+" or "/".
        Assert.Contains("[Browser] open https://www.google.de/maps/dir/Lindenweg,+7,+20095,+Hamburg/Hauptstraße,+5,+10115,+Berlin/", opened);

        // Switching the route setting off and opening the application again must hide the route
        // button.
        phone.Run("back", "go SettingsPage", $"check \"{AppResource.SettingsLblCalcRoute}\" off", "go ResumesPage", "pick ListViewResumes Acme");
        // Only visible buttons count, so a route button that is present but hidden still passes.
        Assert.DoesNotContain(Descendants<ImageButton>(phone.CurrentPage), b => b.IsVisible && b.Source.ToString().Contains("web_destination"));
    }

    [Fact]
    public void SendIsRefusedWhileTheUsersAddressIsIncomplete()
    {
        using var phone = new TestPhone("de-DE");
        // SaveUser is not called, so the user's address is empty when send is tapped.
        LogicTestData.Save(LogicTestData.Application("Acme GmbH", "Berlin"));

        phone.ShowTheSavedApplications();
        string shown = phone.Run("pick ListViewResumes Acme", "tap email_address_editor.svg", "show");

        Assert.Contains(AppResource.ResumeDetailsAlertMessage, shown);
        // The alert keeps the phone on the details page.
        Assert.IsType<ResumeDetailsPage>(phone.CurrentPage);

        phone.Run("tap OK");
        LogicTestData.SaveUser();
        // With the address now saved, the same tap goes on to CoverLetterPage.
        shown = phone.Run("tap email_address_editor.svg", "show");
        Assert.DoesNotContain(AppResource.ResumeDetailsAlertMessage, shown);
        Assert.IsType<CoverLetterPage>(phone.CurrentPage);
    }

    [Fact]
    public void ASavedCoverLetterIsDeletedOnlyWhenTheAlertIsAnsweredYes()
    {
        using var phone = new TestPhone("de-DE");
        LogicTestData.SaveUser();
        LogicTestData.Save(LogicTestData.Application("Acme GmbH", "Berlin"));
        // Wait makes the file exist before the page lists it; it is stored as Entwickler.txt in
        // CoverLettersDirectory.
        VMCoverLetterPage.SaveFile("Entwickler", "Ich entwickle gern.").Wait();
        string file = Path.Combine(VMCoverLetterPage.CoverLettersDirectory, "Entwickler.txt");

        phone.ShowTheSavedApplications();
        string shown = phone.Run("pick ListViewResumes Acme", "tap email_address_editor.svg",
            "pick PickerCoverLetters Entwickler", "tap BtnDeleteCL", "show");
        Assert.IsType<CoverLetterPage>(phone.CurrentPage);
        Assert.Contains(AppResource.CoverLetterPageDeleteCaption, shown);
        Assert.Contains(AppResource.CoverLetterPageDeleteMessage, shown);

        // Answering No closes the alert and keeps the file.
        shown = phone.Run($"tap \"{AppResource.JobOfferAlertNo}\"", "show");
        Assert.DoesNotContain(AppResource.CoverLetterPageDeleteMessage, shown);
        Assert.True(File.Exists(file));

        // Answering Yes closes the alert and deletes the file.
        shown = phone.Run("tap BtnDeleteCL", $"tap \"{AppResource.JobOfferAlertYes}\"", "show");
        Assert.DoesNotContain(AppResource.CoverLetterPageDeleteMessage, shown);
        Assert.False(File.Exists(file));
    }
}
