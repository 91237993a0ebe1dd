/*
 * Checks the popups that the list of applications opens, by reading MopupService's popup stack
 * after ResumesPage appears. Each appearance is brought about by going to SettingsPage and back,
 * or with ShowTheSavedApplications. Rules that depend on an earlier launch use
 * AppStartTests.StartAgainAfter: its steps run on one phone, and the assertions after it check the
 * next start. Elapsed days are simulated by saving applications dated in the past and by
 * back-dating the "AppReviewAsked" preference.
 */
using Mopups.Services;
using ResumeManagerApp.Code.Resx;
using ResumeManagerApp.Code.Views.PopUps;

namespace ResumeManagerApp.Tests;

/// <summary>The popups the list of applications opens when it appears: each when its rule says, and not otherwise.</summary>
public class PopupTests
{
    static IReadOnlyList<Mopups.Pages.PopupPage> Popups => MopupService.Instance.PopupStack;

    [Fact]
    public void FirstStartPopupShowsOnTheFirstStartOnly()
    {
        using var again = AppStartTests.StartAgainAfter(phone =>
        {
            Assert.IsType<DisplayFirstAppStartPopUpPage>(Assert.Single(Popups));
            // Two taps on BtnGoAhead and one on BtnOK step through the first-start popup's pages
            // and close it.
            phone.Run("tap BtnGoAhead", "tap BtnGoAhead", "tap BtnOK");
            Assert.Empty(Popups);
        }, "de-DE");

        Assert.Empty(Popups);
    }

    [Fact]
    public void WeeklyMessageCountsUnsentApplicationsOnSundaysOnceADay()
    {
        using var phone = new TestPhone("de-DE");
        LogicTestData.SaveUser();
        LogicTestData.Save(LogicTestData.Application("Muster GmbH", "Berlin"));
        LogicTestData.Save(LogicTestData.Application("Beispiel AG", "Berlin"));

        // Leaving for SettingsPage and coming back makes the list appear again, which is when the
        // popups are decided.
        phone.Run("back", "go SettingsPage", "go ResumesPage");

        // The weekly popup comes only on a Sunday; the second return on the same day must then
        // show nothing.
        if (DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
        {
            var popup = Assert.IsType<DisplayWeeklyStatisticsPopUpPage>(Assert.Single(Popups));
            // The message names the user from SaveUser and counts the two saved, unsent
            // applications.
            Assert.StartsWith("Max," + Environment.NewLine + "2 Bewerbung(en) noch nicht gesendet.", popup.Message);
            phone.Run("tap BtnOK", "go SettingsPage", "go ResumesPage");
        }

        Assert.Empty(Popups);
    }

    [Fact]
    public void RatingPopupShowsOnceAnApplicationIsOlderThanTheReviewDaysUntilRated()
    {
        using var again = AppStartTests.StartAgainAfter(phone =>
        {
            // An application 29 days old does not bring up the popup; the one 31 days old saved
            // next does.
            LogicTestData.SaveSentOn(DateTime.Now.AddDays(-29), "Neu AG", "Berlin");
            phone.ShowTheSavedApplications();
            Assert.Empty(Popups);

            LogicTestData.SaveSentOn(DateTime.Now.AddDays(-31), "Alt AG", "Berlin");
            phone.Run("go SettingsPage", "go ResumesPage");
            Assert.IsType<AppRatingPopUpPage>(Assert.Single(Popups));
            phone.Run($"tap \"{AppResource.AppReviewButton1}\"", "back");
            // AppReviewAsked is back-dated 31 days, yet the next start shows no popup, because the
            // app was rated.
            Preferences.Default.Set("AppReviewAsked", DateTime.Now.AddDays(-31));
        }, "de-DE");

        Assert.Empty(Popups);
    }

    [Fact]
    public void RatingPopupAnsweredLaterShowsAgainOnAStartAfterTheReviewDaysOnly()
    {
        string dataFolder;
        using (var again = AppStartTests.StartAgainAfter(phone =>
        {
            LogicTestData.SaveSentOn(DateTime.Now.AddDays(-31), "Alt AG", "Berlin");
            phone.ShowTheSavedApplications();
            Assert.IsType<AppRatingPopUpPage>(Assert.Single(Popups));
            // Answering with the second button puts the rating off for later.
            phone.Run($"tap \"{AppResource.AppReviewButton2}\"", "back");
        }))
        {
            // The start right after the answer shows nothing, because the review days have not yet
            // passed.
            Assert.Empty(Popups);
            dataFolder = again.DataFolder;
            Preferences.Default.Set("AppReviewAsked", DateTime.Now.AddDays(-31));
        }

        // A new phone on the same data folder is the later start, once AppReviewAsked is
        // back-dated past the review days.
        using var monthLater = new TestPhone(dataFolder: dataFolder);
        Assert.IsType<AppRatingPopUpPage>(Assert.Single(Popups));
    }
}
