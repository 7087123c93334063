using AlmeRia.Data.Application;
using AlmeRia.Data.Hardware.Services;
using Microsoft.Win32;
using AlmeRia.Data.Infrastructure.Configuration;
using AlmeRia.Data.Infrastructure.DataAccess;
using AlmeRia.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlmeRia.Tests;

/// <summary>
/// Points the per-user folders and Mono's LocalMachine registry at a temporary folder, and sets the
/// machine's own trial file aside while a test runs, so that the tests leave the machine's trial,
/// licence and settings as they found them. Its first use must come before any class of the program.
/// </summary>
public static class TestEnvironment
{
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "almeria-tests-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// The trial file of this machine's id, which the program's own scenario count reads and writes;
    /// the tests set it aside and put it back.
    /// </summary>
    private static readonly string MachineUsageFolder;
    private static readonly string MachineUsageSetAside;

    static TestEnvironment()
    {
        Directory.CreateDirectory(Root);
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
        MachineUsageFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "AlmeRia", MachineInfo.GetMachineId());
        MachineUsageSetAside = MachineUsageFolder + ".tests";
    }

    /// <summary>
    /// A fresh trial: the (redirected) registry's keys of the program are removed, through Mono's
    /// API since it keeps them in memory, and this machine's trial file is set aside.
    /// </summary>
    public static void ResetTrial()
    {
        using (var hive = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            hive.DeleteSubKeyTree("Software", false);
        if (Directory.Exists(MachineUsageFolder) && !Directory.Exists(MachineUsageSetAside))
            Directory.Move(MachineUsageFolder, MachineUsageSetAside);
        else if (Directory.Exists(MachineUsageFolder))
            Directory.Delete(MachineUsageFolder, true);
    }

    /// <summary>
    /// Puts this machine's trial file back as it was before ResetTrial.
    /// </summary>
    public static void RestoreTrial()
    {
        if (Directory.Exists(MachineUsageFolder))
            Directory.Delete(MachineUsageFolder, true);
        if (Directory.Exists(MachineUsageSetAside))
            Directory.Move(MachineUsageSetAside, MachineUsageFolder);
    }

    /// <summary>
    /// A copy of the shipped template database as the selected project's SQLite database, with the
    /// settings the program keeps in AppSettingsInfo.
    /// </summary>
    public static Projects NewProject()
    {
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
        AppSettingsInfo.AppSettings = new AppSettings
        {
            Projects = new List<Projects> { project },
            ScreenshotPath = Path.Combine(Root, "Screenshots"),
            ReportsPath = Path.Combine(Root, "Relatorios")
        };
        return project;
    }

    /// <summary>
    /// The data access of the selected project, reached the way the program reaches it: through the
    /// project's SQLite connection string.
    /// </summary>
    public static DataBaseAccess NewDatabase()
    {
        NewProject();
        return new DataBaseAccess(new DbContextOptions<DataBaseAccess>(), new AlmeRiaConfiguration { AppSettings = AppSettingsInfo.AppSettings });
    }

    public static AlmeRiaApplication NewApplication() =>
        new AlmeRiaApplication(NullLogger<AlmeRiaApplication>.Instance, NewDatabase());
}
