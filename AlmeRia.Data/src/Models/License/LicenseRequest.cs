/*
 * License request data: purchase and machine identifiers, request time, optional buyer details,
 * and the plan duration and price chosen.
 */
namespace AlmeRia.Data.Models.License;

public class LicenseRequest
{
    public string PurchaseId { get; set; }
    public string MachineId { get; set; }
    public DateTime RequestedAt { get; set; }
    public string? UserName { get; set; }
    public string? Company { get; set; }
    public string? CpfCnpj { get; set; }
    public string? Email { get; set; }
    public PlanDuration Duration { get; set; }
    public decimal Price { get; set; }
}
