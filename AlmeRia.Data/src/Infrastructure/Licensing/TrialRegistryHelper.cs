/*
 * Keeps a one-value trial flag in the same HKLM key as the stored license, protected with
 * machine-scoped DPAPI: the text "0" means the trial is still open and "1" means it is over.
 * EnsureFlagInitialized writes "0" only when no value exists, SetTrialCompleted overwrites with
 * "1" unconditionally, and IsTrialCompleted and FlagExists only read. TrialUsageRegistryStore
 * calls these to initialize the flag on save and to close the trial when its checks fail.
 */
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Text;

namespace AlmeRia.Data.Infrastructure.Licensing
{
    /// <summary>
    /// All members are static and open the registry on each call; nothing is cached between calls.
    /// </summary>
    public class TrialRegistryHelper
    {
        private const string RegistryBasePath = @"Software\{7EA69B4F-1A49-4DAF-98B1-2C214E3EA3EC}";
        private const string ObfTrialFlagName = "{C5EFD5D2-7F1F-4D8E-B069-0E6D8454146E}";

        /// <summary>
        /// Cria o registro com valor “0” (ainda não consumido) se ele não existir.
        /// </summary>
        public static void EnsureFlagInitialized()
        {
            using var hive = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            using var key = hive.CreateSubKey(RegistryBasePath, true)!;
            // An existing value is left untouched, so a flag already set to "1" is never reset to
            // "0" here.
            if (key.GetValue(ObfTrialFlagName) is null)
            {
                var encrypted = ProtectedData.Protect(Encoding.UTF8.GetBytes("0"), null, DataProtectionScope.LocalMachine);
                key.SetValue(ObfTrialFlagName, encrypted, RegistryValueKind.Binary);
            }
        }

        public static void SetTrialCompleted()
        {
            using var hive = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            using var key = hive.CreateSubKey(RegistryBasePath, true)!;

            var encrypted = ProtectedData.Protect(Encoding.UTF8.GetBytes("1"), null, DataProtectionScope.LocalMachine);
            key.SetValue(ObfTrialFlagName, encrypted, RegistryValueKind.Binary);
        }

        public static bool IsTrialCompleted()
        {
            using var hive = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            using var key = hive.OpenSubKey(RegistryBasePath, false);
            // A missing key or value reads as not completed; FlagExists is what tells this case
            // apart from a stored "0".
            if (key?.GetValue(ObfTrialFlagName) is not byte[] encryptedBytes)
                return false;

            try
            {
                var decrypted = ProtectedData.Unprotect(encryptedBytes, null, DataProtectionScope.LocalMachine);
                var valueStr = Encoding.UTF8.GetString(decrypted);
                // Any decrypted text other than exactly "1", including "0", counts as still open.
                return valueStr == "1";
            }
            catch (CryptographicException)
            {
                // Bytes that fail to decrypt, such as a value copied from another machine, are
                // treated as a finished trial.
                return true;
            }
        }

        public static bool FlagExists()
        {
            using var hive = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            using var key = hive.OpenSubKey(RegistryBasePath, false);
            // Checks presence only, for a value of any kind, without decrypting it.
            return key?.GetValue(ObfTrialFlagName) is not null;
        }
    }
}
