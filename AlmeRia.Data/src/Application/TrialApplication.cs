/*
 * Manages trial usage records per machine id through ITrialUsageStore. Saving updates an existing
 * record's scenario count and creation time or stores a new one; reads fall back to a limit of 5
 * scenarios and a count of 0 when no record exists.
 */
using AlmeRia.Data.Hardware.Services;
using AlmeRia.Data.Infrastructure.Licensing;
using AlmeRia.Data.Models.License;

namespace AlmeRia.Data.Application
{
    public class TrialApplication : ITrialApplication
    {
        private readonly ITrialUsageStore _trialUsageStore;

        public TrialApplication(ITrialUsageStore trialUsageStore)
        {
            _trialUsageStore = trialUsageStore;
        }

        public TrialUsage? GetTrialUsageByMachineId(string machineId)
        {
            return _trialUsageStore.GetTrialUsage(machineId);
        }

        /// <summary>
        /// For an existing record only ScenariosCreated and CreatedAt are copied, so its other
        /// stored fields, such as MaxScenarios, are kept.
        /// </summary>
        public void SaveTrialUsage(TrialUsage trialUsage)
        {
            var existing = _trialUsageStore.GetTrialUsage(trialUsage.MachineId);
            if (existing != null)
            {
                existing.ScenariosCreated = trialUsage.ScenariosCreated;
                existing.CreatedAt = trialUsage.CreatedAt;
                _trialUsageStore.SaveTrialUsage(existing);
            }
            else
            {
                _trialUsageStore.SaveTrialUsage(trialUsage);
            }
        }

        public int GetMaxScenariosForMachine(string machineId)
        {
            // A machine with no stored record gets a limit of 5.
            return _trialUsageStore.GetTrialUsage(machineId)?.MaxScenarios ?? 5;
        }

        public int GetScenariosCount()
        {
            // Reads the count for the current machine's id, not a passed-in one.
            var machineId = MachineInfo.GetMachineId();
            var trial = _trialUsageStore.GetTrialUsage(machineId);
            return trial?.ScenariosCreated ?? 0;
        }
    }
}
