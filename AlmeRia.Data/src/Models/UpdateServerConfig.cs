/*
 * Update server address and API key read from configuration.
 */
namespace AlmeRia.Data.Models;

public class UpdateServerConfig
{
    public string ApiKey { get; set; }
    public string Url { get; set; }
}
