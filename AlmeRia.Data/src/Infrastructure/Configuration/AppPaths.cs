/*
 * Resolves the per-user almeria folder under local application data. On first use of the class it
 * creates that folder and its DataBase subfolder, then seeds them with the appsettings.json and
 * .sqlite files found beside the executable.
 */
namespace AlmeRia.Data.Infrastructure.Configuration;
public static class AppPaths
{
    public static readonly string UserDataDir;
    public static readonly string AppSettingsPath;
    public static readonly string DatabaseDir;

    /// <summary>
    /// Runs once, before any AppPaths field is first read, so the folders exist by the time a
    /// caller uses a path.
    /// </summary>
    static AppPaths()
    {
        UserDataDir = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "almeria"
        );

        AppSettingsPath = Path.Combine(UserDataDir, "appsettings.json");
        DatabaseDir = Path.Combine(UserDataDir, "DataBase");

        if (!Directory.Exists(UserDataDir))
        {
            Directory.CreateDirectory(UserDataDir);
        }

        if (!Directory.Exists(DatabaseDir))
        {
            Directory.CreateDirectory(DatabaseDir);
        }

        // Copia o appsettings.json se ainda não existir
        var sourceSettings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "appsettings.json");
        // Copies only when the user copy is absent, so settings already edited there are never
        // overwritten.
        if (File.Exists(sourceSettings) && !File.Exists(AppSettingsPath))
        {
            File.Copy(sourceSettings, AppSettingsPath);
        }

        // Copia arquivos .sqlite do diretório fonte DataBase, se houver
        var sourceDb = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataBase");
        if (Directory.Exists(sourceDb))
        {
            foreach (var file in Directory.GetFiles(sourceDb, "*.sqlite"))
            {
                var fileName = Path.GetFileName(file);
                var destPath = Path.Combine(DatabaseDir, fileName);
                // Same rule for each database file: an existing user database is kept and only
                // missing ones are copied.
                if (!File.Exists(destPath))
                {
                    File.Copy(file, destPath);
                }
            }
        }
    }
}
