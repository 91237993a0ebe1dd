using System.Globalization;
using System.Reflection;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Tests;

/// <summary>Starts the app's data afresh the way App does on a first launch, and makes applications to save.</summary>
internal static class LogicTestData
{
    /// <summary>Sets the device language, removes the app's data and runs App's first start steps (CreateDB, DBManager).</summary>
    public static void FirstStart(string culture = "de-DE")
    {
        SetCulture(culture);
        // A new phone's folders may not exist yet. DoNotVerify gives the path either way.
        Directory.CreateDirectory(FileSystem.Current.AppDataDirectory);
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify));
        // The database file is released by any pooled connection before it is deleted.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        File.Delete(DBLayer.DataBaseDirectory);
        File.Delete(ResumeManagerApp.Code.Common.JobAgentRepository.PathJobAgents);
        if (Directory.Exists(DBLayer.DocsDirectory))
        {
            Directory.Delete(DBLayer.DocsDirectory, true);
        }

        // InitDB is private and is reached by reflection. If it is renamed, the null-forgiving
        // call throws.
        typeof(App).GetMethod("InitDB", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, null);
    }

    /// <summary>Sets the device language.</summary>
    public static void SetCulture(string culture)
    {
        // Both are set: CurrentCulture drives dates and numbers, and CurrentUICulture drives the
        // resource texts.
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
    }

    /// <summary>An application not yet saved.</summary>
    public static ResumeDetails Application(string firm, string city, string contactLastName = "Müller", string salutation = "Frau") => new()
    {
        ResumeTitle = "Bewerbung als Entwickler",
        ReferenceNumber = "R-42",
        Site = "stepstone.de",
        Url = "https://www.stepstone.de/job/42",
        FirmName = firm,
        Street = "Hauptstraße",
        HouseNumber = "5",
        PostalCode = "10115",
        City = city,
        Country = "Deutschland",
        Salutation = salutation,
        ContactPersonFirstName = "Anna",
        ContactPersonLastName = contactLastName,
        EMail = "hr@" + firm.Split(' ')[0].ToLowerInvariant() + ".de",
        Salary = "55.000 €",
        DateStart = string.Empty,
    };

    /// <summary>Saves an application with the wizard's insert.</summary>
    public static int Save(ResumeDetails resumeDetails) => DBInsert<object>.InsertResumeDetails(ref resumeDetails);

    /// <summary>Saves an application sent on a given day (through the test-data insert, which dates it 21 days before its start).</summary>
    public static int SaveSentOn(DateTime date, string firm, string city, int stateId = 11)
    {
        ResumeDetails resumeDetails = Application(firm, city);
        // The insert dates an application 21 days before DateStart. For example, sent on 1 January
        // gives a DateStart of 22 January, written in the current culture's short form.
        resumeDetails.DateStart = date.AddDays(21).ToShortDateString();
        int id = DBLayer.InsertResumeDetailsTest(ref resumeDetails);
        // The test-data insert does not take the state, so the state is set afterwards.
        DBUpdate<object>.UpdateResumeState(id, stateId);
        return id;
    }

    /// <summary>Saves the user's address.</summary>
    public static void SaveUser() => DBLayer.SaveUserData(new User
    {
        FirstName = "Max",
        LastName = "Mustermann",
        Street = "Lindenweg",
        HouseNumber = "7",
        PostalCode = "20095",
        City = "Hamburg",
    });
}
