/*
 * Persists a single License object in the 64-bit HKLM registry view as JSON protected with
 * machine-scoped DPAPI, and reads it back. Both methods take the same named system mutex before
 * touching the key, so saves and loads from any process on the machine run one at a time. A save
 * creates the key when it is missing and overwrites the one binary value. A load returns null when
 * the key, the value or read access is missing. A denied write surfaces as
 * InvalidOperationException, so callers need rights to HKLM.
 */
using Microsoft.Win32;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using AlmeRia.Domain.Entities;

namespace AlmeRia.Data.Infrastructure.Licensing
{
    public class LicenseStateRegistryStore : ILicenseStateStore
    {
        /// <summary>
        /// Subkey under HKLM that TrialRegistryHelper also uses for its trial flag, so the license
        /// value and the flag sit side by side.
        /// </summary>
        private const string RegistryBasePath =
           @"Software\{7EA69B4F-1A49-4DAF-98B1-2C214E3EA3EC}";

        /// <summary>
        /// Name of the single binary value that holds the protected license JSON.
        /// </summary>
        private const string ObfLicenseValueName =
            "{DBB77F77-3482-472E-BC76-1D6A1A9F1297}";

        /// <summary>
        /// The Global prefix shares the mutex across sessions on the machine, not only within this
        /// process; it is static, created unowned and held only for the body of each call.
        /// </summary>
        private static readonly Mutex _mutex =
            new Mutex(false, @"Global\AlmeRiaLicenseStateMutex");

        public void SaveLicenseState(License license)
        {
            // Waits without a timeout; the matching release is in finally, so an exception inside
            // still frees the mutex.
            _mutex.WaitOne();
            try
            {
                // Registry64 makes a 32-bit process use the same key a 64-bit process would, not
                // the redirected WOW6432Node view.
                using (var hive = RegistryKey.OpenBaseKey(
                    RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var key = hive.CreateSubKey(RegistryBasePath, writable: true))
                {
                    var json = JsonSerializer.Serialize(license);
                    // LocalMachine scope lets any account on this machine decrypt the value, while
                    // the bytes do not decrypt on another machine.
                    byte[] encryptedBytes = ProtectedData.Protect(
                        Encoding.UTF8.GetBytes(json),
                        optionalEntropy: null,
                        scope: DataProtectionScope.LocalMachine
                    );
                    key.SetValue(ObfLicenseValueName, encryptedBytes, RegistryValueKind.Binary);
                }
            }
            catch (UnauthorizedAccessException uae)
            {
                throw new InvalidOperationException(
                    "Permissão negada ao salvar estado de licença em HKLM. Verifique privilégios de admin",
                    uae
                );
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        public License? LoadLicenseState()
        {
            _mutex.WaitOne();
            try
            {
                using (var hive = RegistryKey.OpenBaseKey(
                    RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var key = hive.OpenSubKey(RegistryBasePath, writable: false))
                {
                    // A missing key (key is null) and an absent or non-binary value both mean no
                    // license is stored.
                    if (key?.GetValue(ObfLicenseValueName) is not byte[] encryptedBytes)
                        return null;

                    // A CryptographicException here or a JsonException below is not caught and
                    // reaches the caller after the mutex is released.
                    byte[] decrypted = ProtectedData.Unprotect(
                        encryptedBytes,
                        optionalEntropy: null,
                        scope: DataProtectionScope.LocalMachine
                    );
                    string json = Encoding.UTF8.GetString(decrypted);
                    return JsonSerializer.Deserialize<License>(json);
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Lack of read rights is treated the same as no stored license.
                return null;
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }
    }
}
