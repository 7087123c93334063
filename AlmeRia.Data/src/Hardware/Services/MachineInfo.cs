/*
 * Derives a machine identifier by joining the processor id and the MAC address from
 * HardwareInfoProvider with a hyphen, then hashing the result with SHA-256.
 */
using System.Security.Cryptography;
using System.Text;

using AlmeRia.Data.Hardware.Providers;

namespace AlmeRia.Data.Hardware.Services
{
    public static class MachineInfo
    {
        /// <summary>
        /// Gera o MachineID único baseado no hardware da máquina.
        /// </summary>
        /// <returns>String hashada representando o MachineID.</returns>
        public static string GetMachineId()
        {
            var processorId = HardwareInfoProvider.GetProcessorId();
            var macAddress = HardwareInfoProvider.GetNetworkAdapterMacAddress();

            var combinedId = $"{processorId}-{macAddress}";

            return GenerateHash(combinedId);
        }

        private static string GenerateHash(string input)
        {
            using (var sha256 = SHA256.Create())
            {
                var bytes = Encoding.UTF8.GetBytes(input);
                var hash = sha256.ComputeHash(bytes);
                // BitConverter gives "AB-01-..." pairs; dropping the hyphens and lowering the case
                // yields 64 lowercase hex characters for the 32-byte hash, so the same hardware
                // values always give the same id.
                return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
