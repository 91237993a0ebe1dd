/*
 * Produce random sample data for tests: a company name from a fixed list, an e-mail address built
 * from a fresh GUID, and an application title with a prefix in the current culture's language.
 * Each call creates its own Random.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnitTestProject
{
    public class UnitTestAddApplications
    {
        public static string GetCompany()
        {

            List<string> list = [
                "spectrumK",
                "codecentric AG",
                "Dotzilla GmbH & Co. KG",
                "costdata GmbH",
                "Avocis",
                "menovo",
                "JH Software",
                "Diktio",
                "Mediatys",
                "cundus",
                "VentureONE"
            ];

            Random rnd = new();
            // Next(Count) returns 0 to Count-1, so the index is always in range.
            return list[rnd.Next(list.Count)];
        }

        public static string GetEMail()
        {
            Guid myGuid = Guid.NewGuid();
            // Removing the dashes leaves 32 hex characters.
            string myGuidString = myGuid.ToString().Replace("-", string.Empty);

            // The first 8 characters, indexes 0 to 7, form the local part.
            string mail = myGuidString[..8] + "@";
            // Takes 14 characters starting at index 9 for the domain, so index 8 appears in
            // neither part.
            ReadOnlySpan<char> mailServer = myGuidString.AsSpan(9, 14);
            string mailServerTLD = "." + "ghsg";

            return mail + mailServer.ToString() + mailServerTLD;
        }


        public static string GetAppTitles()
        {
            string appCulture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            string title = string.Empty;

            List<string> appTitle = new() {
                "Programmer",
                "Developer",
                "Senior Developer",
                "Software Tester",
                "Web Developer"
            };

            // Only de, en and it get a prefix. Any other language, for example fr, leaves title
            // empty, so only the job title is returned.
            switch (appCulture)
            {
                case "de":
                    title = "Bewerbung als ";
                    break;
                case "en":
                    title = "Application as ";
                    break;
                case "it":
                    title = "Applicatione como ";
                    break;
            }
            Random rnd = new();

            return title + appTitle[rnd.Next(appTitle.Count)];
        }
    }
}
