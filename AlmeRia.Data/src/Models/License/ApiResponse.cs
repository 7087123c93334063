/*
 * Response whose single field is read from the JSON key paymentLinkUrl.
 */
using Newtonsoft.Json;

namespace AlmeRia.Data.Models.License;

public class ApiResponse
{
    [JsonProperty("paymentLinkUrl")]
    public string PaymentLinkUrl { get; set; }
}
