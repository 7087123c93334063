namespace AlmeRia.App.Integrations.Jira
{
    /// <summary>
    /// Reads JIRA's projects and the Cucumber tests of a project through the REST client.
    /// </summary>
    public class JiraService
    {
        /// <summary>
        /// Makes the REST client and reads the projects; false on any failure or when the
        /// credentials see no project.
        /// </summary>
        public bool ConnectJira(string projectLink, string email, string accessKey)
        {
            try
            {
                var jira = Atlassian.Jira.Jira.CreateRestClient(projectLink, email, accessKey);
                return GetProjects(jira).Any();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        public IEnumerable<Atlassian.Jira.Project> GetProjects(Atlassian.Jira.Jira jira)
        {
            return jira.Projects.GetProjectsAsync().Result;
        }

        /// <summary>
        /// One item per Cucumber test of the project, as "&lt;issue key&gt; | &lt;summary&gt;";
        /// startAt and maxItems select the page.
        /// </summary>
        public List<string> LoadJiraIssuesScenarios(Atlassian.Jira.Jira jira, string projectName, int startAt, int maxItems)
        {
            var jql = $"project = \"{projectName}\" AND issuetype = \"Test\" AND \"Test Type\" = \"Cucumber\"";
            return jira.Issues.GetIssuesFromJqlAsync(jql, maxItems, startAt).Result
                       .Select(issue => $"{issue.Key} | {issue.Summary}")
                       .ToList();
        }
    }
}
