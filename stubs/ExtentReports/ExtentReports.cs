// Stand-in for the ExtentReports library (AventStack.ExtentReports), which NuGet does not serve
// here. It holds only the members the program calls: Gherkin tests and nodes with their logs and
// screenshots, written by Flush as one self-contained HTML file at the reporter's path.
using System.Text;
using System.Xml.Linq;
using AventStack.ExtentReports.Gherkin;
using AventStack.ExtentReports.Gherkin.Model;
using AventStack.ExtentReports.Reporter;

namespace AventStack.ExtentReports
{
    /// <summary>
    /// Only three statuses exist in this stub; the library's Status enum also has others, such as
    /// Info and Warning.
    /// </summary>
    public enum Status { Pass, Skip, Fail }

    public class ExtentReports
    {
        private readonly List<ExtentSparkReporter> _reporters = new List<ExtentSparkReporter>();
        private readonly List<ExtentTest> _tests = new List<ExtentTest>();

        /// <summary>
        /// The language of the keywords given to GherkinKeyword from now on, such as "pt".
        /// </summary>
        public string GherkinDialect
        {
            get => GherkinKeyword.Dialect;
            set => GherkinKeyword.Dialect = value;
        }

        public void AttachReporter(params ExtentSparkReporter[] reporters) => _reporters.AddRange(reporters);

        public ExtentTest CreateTest(GherkinKeyword keyword, string name, string description)
        {
            var test = new ExtentTest(keyword, name, description);
            _tests.Add(test);
            return test;
        }

        public void Flush() => _reporters.ForEach(reporter => reporter.Write(_tests));
    }

    public class ExtentTest
    {
        public Model.Test Model { get; }

        internal ExtentTest(GherkinKeyword keyword, string name, string description)
        {
            Model = new Model.Test { Keyword = keyword.Name, Name = name, Description = description };
        }

        public ExtentTest CreateNode<T>(string name, string description) where T : IGherkinFormatterModel
            => CreateNode(new GherkinKeyword(Activator.CreateInstance<T>().ToString()), name, description);

        public ExtentTest CreateNode(GherkinKeyword keyword, string name, string description)
        {
            var node = new ExtentTest(keyword, name, description);
            Model.Children.Add(node.Model);
            return node;
        }

        public ExtentTest Pass(string details) => Log(Status.Pass, details);
        public ExtentTest Fail(string details) => Log(Status.Fail, details);
        public ExtentTest Skip(string details) => Log(Status.Skip, details);

        public ExtentTest AddScreenCaptureFromBase64String(string base64, string title = null)
        {
            Model.ScreenCaptures.Add((base64, title));
            return this;
        }

        private ExtentTest Log(Status status, string details)
        {
            Model.Logs.Add((status, details));
            Model.EndTime = DateTime.Now;
            return this;
        }
    }
}

namespace AventStack.ExtentReports.Model
{
    public class Test
    {
        public string Keyword { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime StartTime { get; set; } = DateTime.Now;
        public DateTime EndTime { get; set; } = DateTime.Now;
        public List<Test> Children { get; } = new List<Test>();
        public List<(Status Status, string Details)> Logs { get; } = new List<(Status, string)>();
        public List<(string Base64, string Title)> ScreenCaptures { get; } = new List<(string, string)>();

        /// <summary>
        /// The worst status among the test's own logs and its children: Fail over Skip over Pass.
        /// </summary>
        public Status Status => Logs.Select(log => log.Status).Concat(Children.Select(child => child.Status))
                                    .DefaultIfEmpty(Status.Pass).Max();
    }
}

namespace AventStack.ExtentReports.Gherkin
{
    public class GherkinKeyword
    {
        internal static string Dialect { get; set; } = "en";

        private static readonly Dictionary<string, string> Portuguese = new Dictionary<string, string>
        {
            { "Funcionalidade", "Feature" }, { "Cenário", "Scenario" }, { "Esquema do Cenário", "Scenario Outline" },
            { "Dado", "Given" }, { "E", "And" }, { "Quando", "When" }, { "Então", "Then" }, { "Mas", "But" }
        };

        /// <summary>
        /// The English model name of the keyword, such as "Given" for "Dado" in the "pt" dialect.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Only these eight keywords are accepted, by English name or, when Dialect is "pt", by
        /// Portuguese name, and anything else throws; the library reads the keywords of every
        /// Gherkin language.
        /// </summary>
        public GherkinKeyword(string keyword)
        {
            var trimmed = (keyword ?? "").Trim();
            if (Portuguese.ContainsValue(trimmed))
                Name = trimmed;
            else if (Dialect == "pt" && Portuguese.TryGetValue(trimmed, out var name))
                Name = name;
            else
                throw new ArgumentException($"Keyword '{keyword}' is not a Gherkin keyword of dialect '{Dialect}'");
        }
    }
}

namespace AventStack.ExtentReports.Gherkin.Model
{
    public interface IGherkinFormatterModel { }

    /// <summary>
    /// Only four step models exist in this stub; the library also has models such as Feature,
    /// Scenario and But.
    /// </summary>
    public class Given : IGherkinFormatterModel { public override string ToString() => "Given"; }
    public class And : IGherkinFormatterModel { public override string ToString() => "And"; }
    public class When : IGherkinFormatterModel { public override string ToString() => "When"; }
    public class Then : IGherkinFormatterModel { public override string ToString() => "Then"; }
}

namespace AventStack.ExtentReports.Reporter
{
    public class ExtentSparkReporter
    {
        private readonly string _path;
        private string _title = "Relatório";

        public ExtentSparkReporter(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Reads the report's title from the documentTitle (or reportName) element of the XML file.
        /// </summary>
        public void LoadConfig(string path)
        {
            // Only the title is read here; the library's config file also sets other options, such
            // as the theme.
            var config = XDocument.Load(path);
            var title = config.Descendants("documentTitle").Concat(config.Descendants("reportName")).FirstOrDefault();
            if (!string.IsNullOrWhiteSpace(title?.Value))
                _title = title.Value.Trim();
        }

        internal void Write(IEnumerable<ExtentTest> tests)
        {
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>").Append(Encode(_title)).Append("</title><style>")
                .Append("body{font-family:sans-serif;margin:20px}.node{border-left:4px solid #ccc;margin:8px 0 8px 12px;padding:4px 8px}")
                .Append(".pass{border-color:#2e7d32}.fail{border-color:#c62828}.skip{border-color:#f9a825}")
                .Append(".kw{font-weight:bold;margin-right:6px}.st{font-size:small;margin-left:8px}.time,.desc{color:#555;font-size:small}")
                .Append("img{max-width:480px;display:block;margin:4px 0}</style></head><body><h1>")
                .Append(Encode(_title)).Append("</h1>");
            foreach (var test in tests)
                WriteTest(html, test.Model);
            html.Append("</body></html>");

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
            File.WriteAllText(_path, html.ToString(), new UTF8Encoding(false));
        }

        private static void WriteTest(StringBuilder html, Model.Test test)
        {
            var status = test.Status.ToString().ToLower();
            html.Append("<div class=\"node ").Append(status).Append("\"><div><span class=\"kw\">").Append(test.Keyword).Append("</span>")
                .Append(Encode(test.Name)).Append("<span class=\"st\">").Append(status).Append("</span></div>")
                .Append("<div class=\"time\">").Append(test.StartTime.ToString("dd/MM/yyyy HH:mm:ss")).Append(" - ")
                .Append(test.EndTime.ToString("dd/MM/yyyy HH:mm:ss")).Append("</div>");
            if (!string.IsNullOrEmpty(test.Description))
                html.Append("<div class=\"desc\">").Append(Encode(test.Description).Replace("\n", "<br>")).Append("</div>");
            foreach (var log in test.Logs.Where(log => !string.IsNullOrEmpty(log.Details)))
                html.Append("<div class=\"log ").Append(log.Status.ToString().ToLower()).Append("\">").Append(Encode(log.Details)).Append("</div>");
            foreach (var capture in test.ScreenCaptures)
                html.Append("<img alt=\"").Append(Encode(capture.Title)).Append("\" src=\"data:image/jpeg;base64,").Append(capture.Base64).Append("\">");
            test.Children.ForEach(child => WriteTest(html, child));
            html.Append("</div>");
        }

        private static string Encode(string text) =>
            (text ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
    }
}
