using AlmeRia.Data.Models.License;

namespace AlmeRia.Data.Infrastructure.Licensing
{
    /// <summary>
    /// Armazena/consulta o estado de uso do período de avaliação
    /// para uma dada máquina (MachineId).
    /// </summary>
    public interface ITrialUsageStore
    {
        /// <summary>
        /// Returns null when the machine has no recorded trial usage.
        /// </summary>
        TrialUsage? GetTrialUsage(string machineId);
        void SaveTrialUsage(TrialUsage trialUsage);
    }
}
