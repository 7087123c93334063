/*
 * Saves trial usage and loads it back by machine id, possibly as null.
 */
using AlmeRia.Data.Models.License;

namespace AlmeRia.Data.Infrastructure.Licensing;

public interface ITrialUsageFileStore
{
    void SaveTrialUsage(TrialUsage usage);
    TrialUsage? LoadTrialUsage(string machineId);
}
