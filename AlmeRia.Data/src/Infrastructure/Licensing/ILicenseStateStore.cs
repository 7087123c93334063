using AlmeRia.Domain.Entities;

namespace AlmeRia.Data.Infrastructure.Licensing
{
    /// <summary>
    /// Armazena o estado da licença.
    /// </summary>
    public interface ILicenseStateStore
    {
        /// <summary>
        /// Persists the given licence as the current licence state.
        /// </summary>
        void SaveLicenseState(License license);
        /// <summary>
        /// Returns null when no licence state is available to load.
        /// </summary>
        License? LoadLicenseState();
    }
}
