/*
 * XRay client credentials and a token, nested under JIRA settings.
 */
namespace AlmeRia.Data.Models;

public class XRay
{
    public string ClientId { get; set; }
    public string ClientSecret { get; set; }
    public string Token { get; set; }
}
