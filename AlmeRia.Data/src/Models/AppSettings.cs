namespace AlmeRia.Data.Models;

/// <summary>
/// Represents the application configuration settings, including paths, database connection strings,
/// and environment-specific options. This class serves as a strongly-typed representation of the
/// appsettings.json configuration file.
/// </summary>
public class AppSettings
{
    /// <summary>
    /// Bound from appsettings.json; properties absent from the file stay null.
    /// </summary>
    public string LogPath { get; set; }
    public string LogLevel { get; set; }
    public string ApplicationName { get; set; }
    public string ScreenshotPath { get; set; }
    public string ReportsPath { get; set; }
    public List<Projects> Projects { get; set; }
    public string SiteURL { get; set; }
    public string SiteAccessKeyJIRA { get; set; }
    public string XRayAPI { get; set; }
    public string XRayAPIAccessKey { get; set; }
    /// <summary>
    /// Endpoints.BaseUrl is required by license validation during import.
    /// </summary>
    public EndpointsConfig Endpoints { get; set; }
    public UpdateServerConfig UpdateServerConfig { get; set;} 
    /// <summary>
    /// Optional key for trial usage; null when not configured.
    /// </summary>
    public string? HMCAKeyTrial { get; set; }
}
