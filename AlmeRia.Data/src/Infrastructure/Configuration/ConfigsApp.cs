/*
 * Holds an appsettings.json path built from the process's current working directory.
 */
namespace AlmeRia.Data.Infrastructure.Configuration;
public static class ConfigsApp{
    public static string AppSettingsPath = Directory.GetCurrentDirectory() + "\\appsettings.json";
}
