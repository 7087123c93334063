/*
 * Stores a TrialUsage across five HKLM keys per machine id (created date, scenario count, maximum,
 * hash, init marker), each value a DPAPI LocalMachine blob, and mirrors the record through
 * ITrialUsageFileStore. GetTrialUsage returns a record only when the TrialRegistryHelper flag is
 * not "1", both the full registry set and the file exist, the flag value exists, and
 * DecryptAndBuild finds the registry values equal to the file copy with a matching SHA-256 hash.
 * Any disagreement, or a decrypt or parse error, marks the trial completed, after which later
 * reads return null. SaveTrialUsage writes the registry values first and the file last.
 */
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using AlmeRia.Data.Models.License;

namespace AlmeRia.Data.Infrastructure.Licensing
{
    public class TrialUsageRegistryStore : ITrialUsageStore
    {
        #region Constantes de caminho e nomes de valor
        /// <summary>
        /// Each field has its own base path with the machine id appended as a subkey, so one
        /// machine id owns five keys such as BasePathCreatedAt\&lt;machineId&gt;.
        /// </summary>
        private const string BasePathCreatedAt = @"SOFTWARE\{D4C29C4F-A6E3-4C66-B2CE-00F3F9F481F2}";
        private const string BasePathScenarios = @"SOFTWARE\{E945AD82-2D5F-49D8-BC30-5BBCC87D2F1F}";
        private const string BasePathMax = @"SOFTWARE\{FF7EDDEB-82D3-47B9-A82C-1234567890AB}";
        private const string BasePathHash = @"SOFTWARE\{FD8AAEEC-6038-4A12-9F6C-89D2A5AA2C6D}";
        /// <summary>
        /// The init value holds the same creation text as the created-at value; reads only check
        /// that it is present, never its content.
        /// </summary>
        private const string BasePathInit = @"SOFTWARE\{AAAA1111-BBBB-2222-CCCC-3333DDDD4444}\Init";

        // Nomes de valor dentro de cada subchave de MachineId
        private const string ValCreatedAt = "{A47BCF2D-D61F-4C2D-8F0A-70A9E0109A3B}";
        private const string ValScenarios = "{B8E602A8-93D9-4EE0-A1C3-D5D6C0F276B1}";
        private const string ValMax = "{C5F3B2E4-4387-4FF6-8C5B-0987654321CD}";
        private const string ValHash = "{3D7CF1FE-8F5F-42A7-AF73-2C34B9C5B123}";
        private const string ValInit = "{EEEE5555-FFFF-6666-GGGG-7777HHHH8888}";
        #endregion

        /// <summary>
        /// The file copy that GetTrialUsage compares against and SaveTrialUsage writes after the
        /// registry.
        /// </summary>
        private readonly ITrialUsageFileStore _fileStore;

        public TrialUsageRegistryStore(ITrialUsageFileStore fileStore)
        {
            _fileStore = fileStore;
        }

        public TrialUsage? GetTrialUsage(string machineId)
        {
            if (string.IsNullOrWhiteSpace(machineId))
                throw new ArgumentNullException(nameof(machineId));

            var hive = RegistryKey.OpenBaseKey(
                           RegistryHive.LocalMachine,
                           RegistryView.Registry64);

            // Each read yields null when its subkey or value is absent or not binary.
            var rawCreated = ReadValue(hive, BasePathCreatedAt, machineId, ValCreatedAt);
            var rawScen = ReadValue(hive, BasePathScenarios, machineId, ValScenarios);
            var rawMax = ReadValue(hive, BasePathMax, machineId, ValMax);
            var rawHash = ReadValue(hive, BasePathHash, machineId, ValHash);
            var rawInit = ReadValue(hive, BasePathInit, machineId, ValInit);

            // Loaded before the flag check, so a file that fails to decrypt or parse throws
            // InvalidOperationException out of this method even when the trial is already
            // completed.
            var fileUsage = _fileStore.LoadTrialUsage(machineId);

            bool regExists = rawCreated != null
                          && rawScen != null
                          && rawMax != null
                          && rawHash != null
                          && rawInit != null;
            bool fileExists = fileUsage != null;

            // A completed flag takes precedence over every other check.
            if (TrialRegistryHelper.IsTrialCompleted())
                return null;

            // Neither copy present means no trial has started yet, and the flag is left alone.
            if (!regExists && !fileExists)
                return null;

            // Only one copy present closes the trial; a registry set with some of the five values
            // missing counts as absent here.
            if (regExists != fileExists)
            {
                TrialRegistryHelper.SetTrialCompleted();
                return null;
            }

            // SaveTrialUsage creates the flag before any data, so data without a flag value is
            // treated the same as a mismatch.
            if (!TrialRegistryHelper.FlagExists())
            {
                TrialRegistryHelper.SetTrialCompleted();
                return null;
            }

            // All five raw values and the file record are non-null at this point, which the
            // null-forgiving operators rely on.
            return DecryptAndBuild(machineId, rawCreated!, rawScen!, rawMax!, rawHash!, fileUsage!);
        }

        public void SaveTrialUsage(TrialUsage usage)
        {
            if (usage == null || string.IsNullOrEmpty(usage.MachineId))
                throw new ArgumentNullException(nameof(usage));

            // Creates the flag as "0" first, so the FlagExists check in GetTrialUsage passes for
            // data written by this method.
            TrialRegistryHelper.EnsureFlagInitialized();

            var hive = RegistryKey.OpenBaseKey(
                          RegistryHive.LocalMachine,
                          RegistryView.Registry64);

            // The UTC conversion is written back into the caller's object, so the file copy and
            // the caller both see it; the "O" text keeps full tick precision and the Utc kind, so
            // the parse in DecryptAndBuild yields an equal DateTime.
            usage.CreatedAt = usage.CreatedAt.ToUniversalTime();
            var createdStr = usage.CreatedAt.ToString("O", CultureInfo.InvariantCulture);
            SaveValue(hive, BasePathCreatedAt, usage.MachineId, ValCreatedAt, createdStr);
            SaveValue(hive, BasePathScenarios, usage.MachineId, ValScenarios, usage.ScenariosCreated.ToString());
            SaveValue(hive, BasePathMax, usage.MachineId, ValMax, usage.MaxScenarios.ToString());

            // Hash is taken over the values just written, matching what DecryptAndBuild recomputes
            // from the parsed strings.
            var hash = ComputeTrialUsageHash(usage);
            SaveValue(hive, BasePathHash, usage.MachineId, ValHash, hash);
            SaveValue(hive, BasePathInit, usage.MachineId, ValInit, createdStr);

            // Written last; if this throws, the registry set exists without the file and the next
            // GetTrialUsage closes the trial.
            _fileStore.SaveTrialUsage(usage);
        }

        #region Helpers de baixo nível
        /// <summary>
        /// Returns null for a missing subkey or a value that is not a byte array.
        /// </summary>
        private static byte[]? ReadValue(RegistryKey hive, string path, string machineId, string name)
        {
            using var key = hive.OpenSubKey(path + @"\" + machineId, false);
            return key?.GetValue(name) as byte[];
        }

        /// <summary>
        /// CreateSubKey opens the key when it already exists, so repeated saves overwrite each
        /// value in place.
        /// </summary>
        private static void SaveValue(RegistryKey hive, string path, string machineId, string name, string plain)
        {
            using var key = hive.CreateSubKey(path + @"\" + machineId, true)!;
            var enc = ProtectedData.Protect(Encoding.UTF8.GetBytes(plain),
                                           null,
                                           DataProtectionScope.LocalMachine);
            key.SetValue(name, enc, RegistryValueKind.Binary);
        }

        private TrialUsage? DecryptAndBuild(
            string machineId,
            byte[] encCreated,
            byte[] encScen,
            byte[] encMax,
            byte[] encHash,
            TrialUsage fileUsage)
        {
            try
            {
                // A failed Unprotect on any of the four values falls to the catch below and closes
                // the trial.
                var dec = new[]
                {
                    ProtectedData.Unprotect(encCreated, null, DataProtectionScope.LocalMachine),
                    ProtectedData.Unprotect(encScen,    null, DataProtectionScope.LocalMachine),
                    ProtectedData.Unprotect(encMax,     null, DataProtectionScope.LocalMachine),
                    ProtectedData.Unprotect(encHash,    null, DataProtectionScope.LocalMachine)
                };

                var createdAt = DateTime.ParseExact(
                                   Encoding.UTF8.GetString(dec[0]),
                                   "O", CultureInfo.InvariantCulture,
                                   DateTimeStyles.RoundtripKind);
                var scenarios = int.Parse(Encoding.UTF8.GetString(dec[1]));
                var maxScen = int.Parse(Encoding.UTF8.GetString(dec[2]));
                var savedHash = Encoding.UTF8.GetString(dec[3]);

                // The file copy must match field by field; DateTime equality compares ticks and
                // ignores Kind.
                if (fileUsage.CreatedAt != createdAt ||
                    fileUsage.ScenariosCreated != scenarios ||
                    fileUsage.MaxScenarios != maxScen)
                {
                    TrialRegistryHelper.SetTrialCompleted();
                    return null;
                }

                // Recomputed over the parsed values; for machine id M1 with 3 scenarios and a
                // maximum of 10 the hashed text is "M1|<created in round-trip form>|3|10".
                var expectedHash = ComputeTrialUsageHash(new TrialUsage
                {
                    MachineId = machineId,
                    CreatedAt = createdAt,
                    ScenariosCreated = scenarios,
                    MaxScenarios = maxScen
                });
                // Compared without regard to case, although ComputeTrialUsageHash itself emits
                // lowercase hex.
                if (!string.Equals(savedHash, expectedHash, StringComparison.OrdinalIgnoreCase))
                {
                    TrialRegistryHelper.SetTrialCompleted();
                    return null;
                }

                return new TrialUsage
                {
                    MachineId = machineId,
                    CreatedAt = createdAt,
                    ScenariosCreated = scenarios,
                    MaxScenarios = maxScen
                };
            }
            catch
            {
                // Catches every exception, including parse errors, and closes the trial instead of
                // throwing.
                TrialRegistryHelper.SetTrialCompleted();
                return null;
            }
        }

        /// <summary>
        /// Joins machine id, round-trip creation time, count and maximum with "|" and returns the
        /// SHA-256 digest as 64 lowercase hex characters.
        /// </summary>
        private string ComputeTrialUsageHash(TrialUsage u)
        {
            var raw = $"{u.MachineId}|{u.CreatedAt:o}|{u.ScenariosCreated}|{u.MaxScenarios}";
            using var sha = SHA256.Create();
            var bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(raw));
            // BitConverter gives dash-separated uppercase pairs such as "AB-CD"; removing dashes
            // and lowering yields plain hex.
            return BitConverter.ToString(bytes)
                               .Replace("-", "")
                               .ToLowerInvariant();
        }
        #endregion
    }
}
