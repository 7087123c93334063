/*
 * Usage record: creation time, scenario count, scenario limit and an optional hash.
 */
namespace AlmeRia.Data.Models.License;

public class RegistryData
{
    public DateTime CreatedAt { get; set; }
    public int ScenariosCreated { get; set; }
    public int MaxScenarios { get; set; }
    public string? Hash { get; set; }

    
}
