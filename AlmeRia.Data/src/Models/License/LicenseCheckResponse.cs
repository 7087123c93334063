/*
 * License-check reply whose only field maps the JSON key packagePath.
 */
using Newtonsoft.Json;

namespace AlmeRia.Data.Models.License;

public class LicenseCheckResponse
{
    [JsonProperty("packagePath")]
    public string PackagePath { get; set; }
    
    
}
