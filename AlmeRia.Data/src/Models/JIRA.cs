/*
 * JIRA settings: credentials, project link, an on/off switch and nested XRay settings.
 */
namespace AlmeRia.Data.Models;

public class JIRA
{
    public string Username { get; set; }
    public string AccessKey { get; set; }
    public string ProjectLink { get; set; }
    public bool Enabled { get; set; }
    public XRay XRay { get; set; }
}
