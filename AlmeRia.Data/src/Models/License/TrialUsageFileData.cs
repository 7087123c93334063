/*
 * Trial usage counters without the machine id and HMAC that TrialUsage carries.
 */
namespace AlmeRia.Data.Models.License;

public class TrialUsageFileData
{
    public DateTime CreatedAt { get; set; }
    public int ScenariosCreated { get; set; }
    public int MaxScenarios { get; set; }
}
