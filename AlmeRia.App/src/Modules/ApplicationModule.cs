/*
 * Sets up the generic host that Program.Main builds and takes its windows from, with one JSON file
 * as configuration and services in three lifetimes. Singletons (trial, licence, message handlers
 * and one shared HttpClient) live as long as the host. Scoped services (database context,
 * applications and commands) get one instance per scope, and Program opens a single scope for
 * MainScreen. Forms are transient, so each request yields a new window that the caller disposes.
 */
using AlmeRia.App.Commands;
using AlmeRia.App.Services;
using AlmeRia.Data.Application;
using AlmeRia.Data.Hardware.Services;
using AlmeRia.Data.Infrastructure.Configuration;
using AlmeRia.Data.Infrastructure.DataAccess;
using AlmeRia.Data.Infrastructure.Licensing;
using AlmeRia.Data.Licensing.Factories;
using AlmeRia.Data.Licensing.Interfaces;
using AlmeRia.Data.Licensing.Services;
using AlmeRia.Data.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace AlmeRia.App.Modules
{
    /// <summary>
    /// Joins the program's parts: the settings of the user's appsettings.json, the data access of
    /// the selected project, the licence and trial, the commands and the windows.
    /// </summary>
    public static class ApplicationModule
    {
        public static IHostBuilder Load()
        {
            return Host.CreateDefaultBuilder()
                .ConfigureAppConfiguration(configuration =>
                {
                    // Clearing the default sources drops environment variables, command-line
                    // arguments and any other JSON files, so the file at AppPaths.AppSettingsPath
                    // is the only source. Because it is not optional, Build throws when that file
                    // is missing.
                    configuration.Sources.Clear();
                    configuration.AddJsonFile(AppPaths.AppSettingsPath, optional: false, reloadOnChange: false);
                })
                .ConfigureLogging(logging => logging.AddFilter("Microsoft.EntityFrameworkCore", LogLevel.Warning))
                .ConfigureServices((context, services) =>
                {
                    // Binds the AppSettings section for options consumers; this binding is
                    // separate from the static AppSettingsInfo.AppSettings that the factory below
                    // reads.
                    services.Configure<AppSettings>(context.Configuration.GetSection("AppSettings"));
                    // The settings the forms edit; read when a scope is made, after the project is chosen.
                    services.AddScoped<IAlmeRiaConfiguration>(_ => new AlmeRiaConfiguration { AppSettings = AppSettingsInfo.AppSettings });
                    // AddDbContext registers DataBaseAccess as scoped. The next line hands out
                    // that same per-scope instance through IDataBaseAccess, so no second context
                    // is made.
                    services.AddDbContext<DataBaseAccess>();
                    services.AddScoped<IDataBaseAccess>(provider => provider.GetRequiredService<DataBaseAccess>());

                    services.AddScoped<IAlmeRiaApplication, AlmeRiaApplication>();
                    services.AddScoped<IReportApplication, ReportApplication>();
                    services.AddSingleton<ITrialApplication, TrialApplication>();
                    services.AddSingleton<ITrialUsageStore, TrialUsageRegistryStore>();
                    services.AddSingleton<ITrialUsageFileStore, TrialUsageFileStore>();
                    services.AddSingleton<ILicenseStateStore, LicenseStateRegistryStore>();
                    services.AddSingleton<LicenseManager>();
                    services.AddSingleton<IVerifyLicenseFactory, VerifyLicenseFactory>();
                    services.AddSingleton<ILicenseExpiredHandler, FormLicenseExpiredHandler>();
                    services.AddSingleton<ILicenseMessageShow, FormLicenseMessageShow>();
                    services.AddSingleton(new HttpClient());
                    services.AddTransient<RequestFileService>();

                    services.AddScoped<IRepositoryCommand, RepositoryCommand>();
                    services.AddScoped<IScenarioCommand, ScenarioCommand>();

                    services.AddTransient<InitializeConnection>();
                    services.AddTransient<MainScreen>();
                    services.AddTransient<LicenseExpiredForm>();
                    services.AddTransient<LicenseScreen>();
                });
        }
    }
}
