/*
 * Supplies a fixed list of job exchange sites built in code, each tagged with a domain code, and
 * filters it by the domain that matches the current culture. Each call rebuilds the list, so
 * nothing is cached or persisted, and the public constructor holds no state.
 */
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.Common
{
	public class JobExchangeRepository
	{
        public JobExchangeRepository()
		{
		}

        public static IEnumerable<JobsExchange> FilterJobExchangesCollection()
        {
			var jobsEx = GetJobExchangesCollection();
            string domain;
            // Only German for Germany, Austria and Switzerland maps to a country domain; every
            // other culture, including it-CH and fr-CH, falls back to "com".
            switch (System.Globalization.CultureInfo.CurrentCulture.Name)
            {
                case "de-DE":
                    domain = "de";
                    break;
                case "de-AT":
                    domain = "at";
                    break;
                case "de-CH":
                    domain = "ch";
                    break;
                default:
                    domain = "com";
                    break;
            }

            // Filtering compares Domain exactly and sorts by Name: de-DE yields 17 entries, de-AT
            // and de-CH 10 each, and any other culture the 4 "com" entries. The same site name
            // appears under several domains with different Ids, so Ids are unique here but names
            // are not.
            return jobsEx.Where(je => je.Domain == domain).OrderBy(je => je.Name).AsEnumerable();
        }

        private static List<JobsExchange> GetJobExchangesCollection()
        {
            // Ids jump from 17 to 25; nothing in this class reads Id, so the gap has no effect on
            // filtering.
            return [
                new() { Id = 1, Name = "stepstone.de", Domain = "de" },
                new() { Id = 2, Name = "monster.de", Domain = "de" },
                new() { Id = 3, Name = "indeed.de", Domain = "de" },
                new() { Id = 4, Name = "xing.com", Domain = "de" },
                new() { Id = 5, Name = "linkedin.com", Domain = "de" },
                new() { Id = 6, Name = "stellenanzeigen.de", Domain = "de" },
                new() { Id = 7, Name = "jobvector.de", Domain = "de" },
                new() { Id = 8, Name = "meinestadt.de", Domain = "de" },
                new() { Id = 9, Name = "kimeta.de", Domain = "de" },
                new() { Id = 10, Name = "jobware.de", Domain = "de" },
                new() { Id = 11, Name = "talent.com", Domain = "de" },
                new() { Id = 12, Name = "heise.de", Domain = "de" },
                new() { Id = 13, Name = "salesjob.de", Domain = "de" },
                new() { Id = 14, Name = "jobbörse.de", Domain = "de" },
                new() { Id = 15, Name = "kalaydo.de", Domain = "de" },
                new() { Id = 16, Name = "gigajob.com", Domain = "de" },
                new() { Id = 17, Name = "jobscout24.de", Domain = "de" },
                new() { Id = 25, Name = "monster.at", Domain = "at" },
                new() { Id = 26, Name = "karriere.at", Domain = "at" },
                new() { Id = 27, Name = "gigajob.com", Domain = "at" },
                new() { Id = 28, Name = "meinjob.at", Domain = "at" },
                new() { Id = 29, Name = "jobbox.at", Domain = "at" },
                new() { Id = 30, Name = "stepstone.at", Domain = "at" },
                new() { Id = 31, Name = "talent.com", Domain = "at" },
                new() { Id = 32, Name = "xing.com", Domain = "at" },
                new() { Id = 33, Name = "linkedin.com", Domain = "at" },
                new() { Id = 34, Name = "monster.com", Domain = "at" },
                new() { Id = 35, Name = "jobs.ch", Domain = "ch" },
                new() { Id = 36, Name = "jobagent.ch", Domain = "ch" },
                new() { Id = 37, Name = "jobscout24.ch", Domain = "ch" },
                new() { Id = 38, Name = "monster.ch", Domain = "ch" },
                new() { Id = 39, Name = "jobwinner.ch", Domain = "ch" },
                new() { Id = 40, Name = "jobmarket.ch", Domain = "ch" },
                new() { Id = 41, Name = "talent.com", Domain = "ch" },
                new() { Id = 42, Name = "xing.com", Domain = "ch" },
                new() { Id = 43, Name = "linkedin.com", Domain = "ch" },
                new() { Id = 44, Name = "monster.com", Domain = "ch" },
                new() { Id = 45, Name = "xing.com", Domain = "com" },
                new() { Id = 46, Name = "linkedin.com", Domain = "com" },
                new() { Id = 47, Name = "monster.com", Domain = "com" },
                new() { Id = 48, Name = "talent.com", Domain = "com" }
            ];
		}
    }
}
