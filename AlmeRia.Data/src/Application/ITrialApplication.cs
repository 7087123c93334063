/*
 * Reads and saves trial usage by machine id, where lookup may return null, and reports scenario
 * limits and counts as ints.
 */
using AlmeRia.Data.Models.License;

namespace AlmeRia.Data.Application;

public interface ITrialApplication
{
    TrialUsage? GetTrialUsageByMachineId(string machineId);
    void SaveTrialUsage(TrialUsage trialUsage);
    int GetMaxScenariosForMachine(string machineId);
    int GetScenariosCount();
}
