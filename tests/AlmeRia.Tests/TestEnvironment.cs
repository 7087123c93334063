using AlmeRia.Data.Application;
using AlmeRia.Data.Infrastructure.Configuration;
using AlmeRia.Data.Infrastructure.DataAccess;
using AlmeRia.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlmeRia.Tests;

/// <summary>
/// Points the per-user folders and Mono's LocalMachine registry at a temporary folder, so that the
/// tests leave the machine's own trial, licence and settings as they found them. Call it before any
/// class of the program is touched.
/// </summary>
public static class TestEnvironment
{
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "almeria-tests-" + Guid.NewGuid().ToString("N"));

    static TestEnvironment()
    {
        Directory.CreateDirectory(Root);
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
    }

    public static void Isolate()
    {
    }

    /// <summary>
    /// A copy of the shipped template database, reached the way the program reaches it: through the
    /// selected project's SQLite connection string.
    /// </summary>
    public static DataBaseAccess NewDatabase()
    {
        Isolate();
        var file = Path.Combine(Root, Guid.NewGuid().ToString("N") + ".sqlite");
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataBase", "almeria-database.sqlite"), file);

        var project = new Projects
        {
            NameProject = "Testes",
            IndexProject = 0,
            Connections = new Connections
            {
                Homolog = new HomologConnect
                {
                    SQLServer = new SQLServer(),
                    SQLite = new SQLite { DatabaseName = "SQLITE", ConnectionString = "data source=" + file },
                    Integrations = new Integrations { JIRA = new JIRA { XRay = new XRay() } }
                }
            }
        };
        AppSettingsInfo.ProjectSelected = project;
        var configuration = new AlmeRiaConfiguration { AppSettings = new AppSettings { Projects = new List<Projects> { project } } };
        return new DataBaseAccess(new DbContextOptions<DataBaseAccess>(), configuration);
    }

    public static AlmeRiaApplication NewApplication() =>
        new AlmeRiaApplication(NullLogger<AlmeRiaApplication>.Instance, NewDatabase());
}
