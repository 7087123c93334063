/*
 * Builds the license folder path as a "License" subfolder of the user data directory.
 */
using AlmeRia.Data.Infrastructure.Configuration;

namespace AlmeRia.Data.Utils;

public static class FileUtils
{
    public static string GetLicenseDirectory()
    {
        return Path.Combine(AppPaths.UserDataDir, "License");
    }
}
