// Stand-in for the Atlassian.SDK package (namespace Atlassian.Jira), which NuGet does not serve
// here. It holds only what the program calls: a REST client with basic authentication that reads
// the projects (rest/api/2/project) and searches issues by JQL (rest/api/2/search).
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Atlassian.Jira
{
    public class Jira
    {
        private readonly HttpClient _client;

        private Jira(string url, string user, string token)
        {
            _client = new HttpClient { BaseAddress = new Uri(url.TrimEnd('/') + "/") };
            _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + token)));
            Projects = new ProjectService(this);
            Issues = new IssueService(this);
        }

        public ProjectService Projects { get; }
        public IssueService Issues { get; }

        public static Jira CreateRestClient(string url, string username = null, string password = null)
        {
            return new Jira(url, username, password);
        }

        /// <summary>
        /// GETs a path under rest/api/2 and parses the JSON answer; any status but success throws.
        /// </summary>
        internal async Task<JToken> GetAsync(string resource)
        {
            using var response = await _client.GetAsync("rest/api/2/" + resource).ConfigureAwait(false);
            var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                throw new InvalidOperationException($"Response Status Code: {(int)response.StatusCode}. Response Content: {body}");
            return JToken.Parse(body);
        }
    }

    public class Project
    {
        public string Key { get; set; }
        public string Name { get; set; }
    }

    public class Issue
    {
        public string Key { get; set; }
        public string Summary { get; set; }
    }

    public class ProjectService
    {
        private readonly Jira _jira;

        internal ProjectService(Jira jira) => _jira = jira;

        public async Task<IEnumerable<Project>> GetProjectsAsync()
        {
            var projects = await _jira.GetAsync("project").ConfigureAwait(false);
            // Only the key and name are read for each project, while the library's Project class
            // carries further properties.
            return projects.Select(p => new Project { Key = (string)p["key"], Name = (string)p["name"] }).ToList();
        }
    }

    public class IssueService
    {
        private readonly Jira _jira;

        internal IssueService(Jira jira) => _jira = jira;

        public async Task<IEnumerable<Issue>> GetIssuesFromJqlAsync(string jql, int? maxIssues = null, int startAt = 0)
        {
            var query = "search?jql=" + Uri.EscapeDataString(jql) + "&startAt=" + startAt + (maxIssues.HasValue ? "&maxResults=" + maxIssues : "");
            var result = await _jira.GetAsync(query).ConfigureAwait(false);
            // Only the key and summary are read for each issue, while the library's Issue also
            // exposes other fields, such as status and description.
            return result["issues"].Select(i => new Issue { Key = (string)i["key"], Summary = (string)i["fields"]?["summary"] }).ToList();
        }
    }
}
