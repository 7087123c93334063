using System.IO.Compression;
using System.Net.Http.Headers;
using System.Text;
using AlmeRia.Data.Infrastructure.Configuration;
using Newtonsoft.Json;

namespace AlmeRia.App.Integrations.Jira.Xray
{
    /// <summary>
    /// The lines of one .feature file of Xray's Cucumber export.
    /// </summary>
    public class XRayFeatureFile
    {
        public List<string> ContentDownloaded { get; set; } = new List<string>();
    }

    /// <summary>
    /// Talks to Xray's API at AppSettings.XRayAPI: the token and the Cucumber export.
    /// </summary>
    public class XRayService
    {
        /// <summary>
        /// The token of Xray's authenticate call; "" when the credentials are refused.
        /// </summary>
        public string ConnectXRayToken(string clientId, string clientSecret)
        {
            using var client = new HttpClient();
            var body = JsonConvert.SerializeObject(new { client_id = clientId, client_secret = clientSecret });
            using var response = client.PostAsync(AppSettingsInfo.AppSettings.XRayAPI + "/authenticate",
                new StringContent(body, Encoding.UTF8, "application/json")).Result;
            if (!response.IsSuccessStatusCode)
                return "";
            return JsonConvert.DeserializeObject<string>(response.Content.ReadAsStringAsync().Result) ?? "";
        }

        /// <summary>
        /// One entry per .feature file of the Cucumber export of the given issue key, sent with the
        /// token saved in the selected project. A refused export throws with its status in
        /// Data["ScenarioContentDownload"] ("Unauthorized" for 401).
        /// </summary>
        public List<XRayFeatureFile> GetScenariosByProject(string key)
        {
            var token = AppSettingsInfo.ProjectSelected.Connections.Homolog.Integrations.JIRA.XRay.Token;
            using var client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            using var response = client.GetAsync(AppSettingsInfo.AppSettings.XRayAPI + "/export/cucumber?keys=" + Uri.EscapeDataString(key.Trim())).Result;
            if (!response.IsSuccessStatusCode)
            {
                var exception = new Exception($"Falha ao baixar os cenários de {key.Trim()} do XRay: {response.StatusCode}");
                exception.Data["ScenarioContentDownload"] = response.StatusCode.ToString();
                throw exception;
            }

            using var zip = new ZipArchive(response.Content.ReadAsStreamAsync().Result, ZipArchiveMode.Read);
            return zip.Entries
                      .Where(entry => entry.Name.EndsWith(".feature", StringComparison.OrdinalIgnoreCase))
                      .Select(entry =>
                      {
                          using var reader = new StreamReader(entry.Open(), Encoding.UTF8);
                          return new XRayFeatureFile { ContentDownloaded = reader.ReadToEnd().Split('\n').ToList() };
                      })
                      .ToList();
        }
    }
}
