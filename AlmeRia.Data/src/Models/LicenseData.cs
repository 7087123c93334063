/*
 * License details: product, client, duration in an unspecified unit, creation and expiration
 * dates, and the bound machine. The parameterless constructor presets Product, while the full
 * constructor sets every field and accepts a null product.
 */
namespace AlmeRia.Data.Models;

public class LicenseData
{
    public string? Product { get; set; } = null!;
    public string? Client { get; set; }
    public int LicenseDuration { get; set; }
    public DateTime CreationDate { get; set; }
    public DateTime ExpirationDate { get; set; }
    public string MachineId { get; set; } = null!;

    //Parameterless constructor
    public LicenseData()
    {
        // Replaces the null! initializer, so an object built this way keeps "AlmeRia" unless
        // Product is later assigned.
        Product = "AlmeRia";
    }

    // Parameterized constructor
    public LicenseData(string? product, string? client, int licenseDuration, DateTime creationDate, DateTime expirationDate, string machineId)
    {
        Product = product;
        Client = client;
        LicenseDuration = licenseDuration;
        CreationDate = creationDate;
        ExpirationDate = expirationDate;
        MachineId = machineId;
    }
}
