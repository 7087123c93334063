// Stand-in for the outside services of AlmeRia, which can't be had here: JIRA's REST API, Xray's
// authentication and Cucumber export, the licence server (which always refuses), the payment (which
// stays pending), the update server and the site's sign-in. It listens on 127.0.0.1 only and
// serves what its data file (standin-data.json) holds.
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlmeRia.StandIn
{
    public class StandInServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly JObject _data;
        private readonly HashSet<string> _xrayTokens = new HashSet<string>();

        public string BaseUrl { get; }

        public StandInServer(int port, string dataFile)
        {
            BaseUrl = $"http://127.0.0.1:{port}";
            _listener.Prefixes.Add(BaseUrl + "/");
            _data = JObject.Parse(File.ReadAllText(dataFile));
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await _listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    _ = Task.Run(() => Handle(context));
                }
            });
        }

        public void Dispose() => _listener.Close();

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.TrimEnd('/');
            try
            {
                var (status, contentType, body) = Route(request.HttpMethod, path, request);
                Console.WriteLine($"{request.HttpMethod} {request.Url.PathAndQuery} -> {status}");
                context.Response.StatusCode = status;
                context.Response.ContentType = contentType;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception ex)
            {
                context.Response.StatusCode = 500;
                var body = Encoding.UTF8.GetBytes(ex.Message);
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }

        private (int, string, byte[]) Route(string method, string path, HttpListenerRequest request)
        {
            switch (method + " " + path)
            {
                case "GET /jira/rest/api/2/project":
                    return JiraUser(request) ? Json(200, _data["jira"]["projects"].Select(p => new { key = p["key"], name = p["name"] })) : Json(401, new { errorMessages = new[] { "Unauthorized" } });
                case "GET /jira/rest/api/2/search":
                    return JiraUser(request) ? JiraSearch(request) : Json(401, new { errorMessages = new[] { "Unauthorized" } });
                case "POST /xray/api/v2/authenticate":
                    return XrayAuthenticate(JObject.Parse(ReadBody(request)));
                case "GET /xray/api/v2/export/cucumber":
                    return _xrayTokens.Contains((request.Headers["Authorization"] ?? "").Replace("Bearer ", "")) ? XrayExport(request.QueryString["keys"]) : Json(401, new { error = "Authentication failed. Invalid token." });
                case "POST /license/FileUploads":
                    // The request file is encrypted for the real licence server; it is never decrypted here.
                    ReadBody(request);
                    return Json(200, new { paymentLinkUrl = $"{BaseUrl}/payment/{Guid.NewGuid():N}" });
                case "GET /update/latest":
                    var update = _data["update"];
                    return request.Headers["X-Api-Key"] == (string)update["apiKey"]
                        ? Json(200, new { version = update["version"], downloadUrl = BaseUrl + update["downloadPath"] })
                        : Json(401, new { error = "Invalid API key" });
                case "POST /site/login":
                    var login = JObject.Parse(ReadBody(request));
                    return _data["site"]["users"].Any(u => (string)u["username"] == (string)login["username"] && (string)u["password"] == (string)login["password"])
                        ? Json(200, new { success = true })
                        : Json(401, new { success = false, message = "Usuário ou senha inválidos" });
            }

            if (method == "GET" && path.StartsWith("/license/LicenseData/"))
                return Json(403, new { code = "INVALID_LICENSE", reason = "Signature of license file is not valid" });
            if (method == "GET" && (path.StartsWith("/license/LicenseCheck/") || path.StartsWith("/license/DownloadLicense/")))
                return Json(404, new { message = "License not generated yet" });
            if (method == "GET" && path.StartsWith("/payment/"))
                return Page("Pagamento pendente", "O pagamento desta compra ainda não foi confirmado.");
            if (method == "GET" && (path.Contains("/help/") || path == (string)_data["update"]["downloadPath"]))
                return Page("AlmeRia", "Página de exemplo do serviço: " + path);
            return Json(404, new { error = "Not found: " + path });
        }

        private bool JiraUser(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"] ?? "";
            if (!header.StartsWith("Basic "))
                return false;
            var credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6)));
            return _data["jira"]["users"].Any(u => credentials == (string)u["email"] + ":" + (string)u["token"]);
        }

        /// <summary>
        /// Filters the issues by each `field = "value"` clause of the JQL (project, issuetype,
        /// "Test Type"), then pages them by startAt and maxResults.
        /// </summary>
        private (int, string, byte[]) JiraSearch(HttpListenerRequest request)
        {
            // Only clauses of the form field = "value", with the value in double quotes, are read,
            // and all of them must hold; JIRA parses full JQL, with unquoted values, OR, ORDER BY
            // and other fields.
            var clauses = Regex.Matches(request.QueryString["jql"] ?? "", "(?:\"([^\"]+)\"|(\\w+))\\s*=\\s*\"([^\"]*)\"").Cast<Match>()
                               .Select(m => (Field: (m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToLower(), Value: m.Groups[3].Value));
            var projects = _data["jira"]["projects"];
            var issues = _data["jira"]["issues"].Where(issue => clauses.All(clause =>
            {
                switch (clause.Field)
                {
                    case "project":
                        return projects.Any(p => (string)p["key"] == (string)issue["project"] &&
                                                 (string.Equals((string)p["key"], clause.Value, StringComparison.OrdinalIgnoreCase) || string.Equals((string)p["name"], clause.Value, StringComparison.OrdinalIgnoreCase)));
                    case "issuetype":
                        return string.Equals((string)issue["issuetype"], clause.Value, StringComparison.OrdinalIgnoreCase);
                    case "test type":
                        return string.Equals((string)issue["testType"], clause.Value, StringComparison.OrdinalIgnoreCase);
                    default:
                        // Any other field matches no issue in this stub, so a single unknown
                        // clause empties the result.
                        return false;
                }
            })).ToList();
            var startAt = int.TryParse(request.QueryString["startAt"], out var start) ? start : 0;
            var maxResults = int.TryParse(request.QueryString["maxResults"], out var max) ? max : 50;
            // Issues carry only key and summary, whatever fields the request lists; JIRA returns
            // the fields named by its fields parameter.
            return Json(200, new
            {
                startAt,
                maxResults,
                total = issues.Count,
                issues = issues.Skip(startAt).Take(maxResults).Select(issue => new { key = issue["key"], fields = new { summary = issue["summary"] } })
            });
        }

        private (int, string, byte[]) XrayAuthenticate(JObject credentials)
        {
            if (!_data["xray"]["clients"].Any(c => (string)c["clientId"] == (string)credentials["client_id"] && (string)c["clientSecret"] == (string)credentials["client_secret"]))
                return Json(401, new { error = "Authentication failed. Invalid client credentials!" });
            // Tokens in this stub never expire, unlike Xray's, which expire after a time.
            var token = Guid.NewGuid().ToString("N");
            lock (_xrayTokens)
                _xrayTokens.Add(token);
            return Json(200, token);
        }

        /// <summary>
        /// A zip holding one &lt;key&gt;.feature file per Cucumber test asked for.
        /// </summary>
        private (int, string, byte[]) XrayExport(string keys)
        {
            var asked = (keys ?? "").Split(';').Select(k => k.Trim()).ToList();
            var issues = _data["jira"]["issues"].Where(issue => asked.Contains((string)issue["key"]) && issue["feature"] != null).ToList();
            if (issues.Count == 0)
                return Json(404, new { error = "No tests found for keys " + keys });

            using var zipStream = new MemoryStream();
            using (var zip = new ZipArchive(zipStream, ZipArchiveMode.Create))
            {
                foreach (var issue in issues)
                {
                    using var writer = new StreamWriter(zip.CreateEntry(issue["key"] + ".feature").Open(), new UTF8Encoding(false));
                    writer.Write((string)issue["feature"]);
                }
            }
            return (200, "application/zip", zipStream.ToArray());
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            using var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8);
            return reader.ReadToEnd();
        }

        private static (int, string, byte[]) Json(int status, object body) =>
            (status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body)));

        private static (int, string, byte[]) Page(string title, string text) =>
            (200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{title}</title></head><body><h1>{title}</h1><p>{text}</p></body></html>"));
    }
}
