/*
 * Endpoint settings; LicenseImporter passes BaseUrl to license verification.
 */
namespace AlmeRia.Data.Models;

public class EndpointsConfig
{
    public string BaseUrl { get; set; }
    public string FileUploads { get; set; }
    public string LicenseCheck { get; set; }
    public string DownloadLicense { get; set; }
}
