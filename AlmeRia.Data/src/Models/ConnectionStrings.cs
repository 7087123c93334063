namespace AlmeRia.Data.Models;

/// <summary>
/// Model representing the configuration for the application settings.
/// This class is used to map the settings defined in the appsettings.json file.
/// </summary>
public class ConnectionStrings
{ 
    /// <summary>
    /// Bound from the ConnectionStrings section of configuration.
    /// </summary>
    public string MySqlConnectionString { get; set; }
}
