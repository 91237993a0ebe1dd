/*
 * Keeps job agents as a JSON list in JobExchanges.json under LocalApplicationData. The constructor
 * loads the file into JobAgents; AddJobAgent and DeleteJobAgent change that list and then
 * SaveCollection rewrites the whole file.
 */
using Newtonsoft.Json;
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.Common
{
    public class JobAgentRepository
	{
        public JobAgentRepository() => JobAgents = GetJobAgents();

		public static string PathJobAgents { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "JobExchanges.json"); } }

		public List<JobAgent> JobAgents { get; set; }

		public void SaveCollection()
		{
			if (!File.Exists(PathJobAgents))
			{
				using var fs = File.Create(PathJobAgents);
				fs?.Close();
			}

			var json = JsonConvert.SerializeObject(JobAgents);

			using StreamWriter fsw = new(PathJobAgents, false);
			fsw.Write(json);
			fsw.Flush();
			fsw.Close();
		}

		public void AddJobAgent(JobAgent jobAgent)
		{
			if (jobAgent != null)
			{
				JobAgents.Add(jobAgent);
				SaveCollection();
			}
		}

		public void DeleteJobAgent(int id)
		{
			// Reloading from disk first discards any unsaved in-memory changes; only the first
			// agent with a matching Id is removed, and an unknown Id changes nothing.
			JobAgents = GetJobAgents();
			var jobAgent = JobAgents.Where(ja => ja.Id == id).FirstOrDefault();
			if (jobAgent != null)
			{
                JobAgents.Remove(jobAgent);
				SaveCollection();
            }
		}

		public static List<JobAgent> GetJobAgents()
		{
			// A missing file is created empty, and empty content returns an empty list instead of
			// deserializing.
			if (!File.Exists(PathJobAgents))
			{
				using var fs = File.Create(PathJobAgents);
				fs?.Close();
			}

			var jsonData = File.ReadAllText(PathJobAgents);

			if (!string.IsNullOrEmpty(jsonData))
			{
				return JsonConvert.DeserializeObject<List<JobAgent>>(jsonData)!;
			}
			return [];
		}
	}
}
