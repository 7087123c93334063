/*
 * Error payload fields bound by name; the revocation date stays an unparsed string.
 */
namespace AlmeRia.Data.Models.License;

public class ApiErrorResponse
{
    public string code { get; set; }
    public string reason { get; set; }
    public string revokedDate { get; set; }
}
