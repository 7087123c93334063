/*
 * Checks a license by asking a remote API for the license data named by two file names, then
 * comparing the returned machine id and product name with this machine and application. Start runs
 * one check, exits the process with code 1 on failure, and otherwise starts a single background
 * thread that repeats the check every minute. That thread raises LicenseValidityChanged only when
 * the result changes, and on its first failure passes the reason to LicenseErrorNotifier and
 * stops. GetLicense also raises the event with false on any failed request, so listeners may see
 * false more than once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using AlmeRia.Data.Hardware.Services;
using AlmeRia.Data.Licensing.Interfaces;
using AlmeRia.Data.Models;
using AlmeRia.Data.Models.License;
using AlmeRia.Data.Utils;

namespace AlmeRia.Data.Licensing.Services
{
    public class VerifyLicense
    {
        /// <summary>
        /// Raised on the thread that calls Start for the first result and on the background thread
        /// afterwards, so handlers must cope with a non-UI thread.
        /// </summary>
        public event Action<bool>? LicenseValidityChanged;

        public string ApplicationName { get; set; }
        public string ApiEndpoint { get; set; }
        public string LicenseFile { get; set; }
        public string PkFile { get; set; }
        public string LicenseDirectory { get; private set; }
        /// <summary>
        /// Nullable although the constructor parameter is not; the periodic thread passes it on
        /// with the null-forgiving operator.
        /// </summary>
        private readonly ILicenseExpiredHandler? _licenseExpiredHandler;
        private bool _expiredMessageShown;
        /// <summary>
        /// Guarded by _threadLock, so repeated Start calls launch at most one background thread.
        /// </summary>
        private bool _periodicThreadStarted;

        public bool ExpiredMessageShown
        {
            get { lock (_expiredMessageLock) { return _expiredMessageShown; } }
        }
        private readonly object _expiredMessageLock = new();
        private readonly object _threadLock = new();

        public VerifyLicense(string applicationName,
                             string apiEndpoint,
                             string licenseFile,
                             string pkFile,
                             ILicenseExpiredHandler licenseExpiredHandler,
                             string licenseDirectory)
        {
            ApplicationName = applicationName;
            ApiEndpoint = apiEndpoint;
            LicenseFile = licenseFile;
            PkFile = pkFile;
            _licenseExpiredHandler = licenseExpiredHandler;
            LicenseDirectory = licenseDirectory;
        }

        public void Start()
        {

            // The first check runs on the caller's thread and blocks on the HTTP call.
            var (isValid, reason) = VerifyIfLicenseIsActive();
            LicenseValidityChanged?.Invoke(isValid);
            if (!isValid)
            {
                Console.WriteLine("Licença inválida! Motivo: " + reason);
                // Ends the whole process instead of returning, so code after Start runs only with
                // a valid license.
                Environment.Exit(1);
            }

            lock (_threadLock)
            {
                if (_periodicThreadStarted)
                    return;

                _periodicThreadStarted = true;
                // IsBackground lets the process exit without waiting for this loop.
                Thread thread = new Thread(VerifyLicensePeriodically)
                {
                    IsBackground = true
                };
                thread.Start();
            }
        }

        private void VerifyLicensePeriodically()
        {
            // Starts at true because the thread is only started after a successful check, so an
            // unchanged valid result raises nothing.
            bool lastStatus = true;
            while (true)
            {
                var (isValid, reason) = VerifyIfLicenseIsActive();
                if (isValid != lastStatus)
                {
                    LicenseValidityChanged?.Invoke(isValid);
                    lastStatus = isValid;
                }

                if (!isValid)
                {
                    LicenseErrorNotifier.Notify(_licenseExpiredHandler!, reason!, true);
                    // The thread ends after the first failure; validity is not checked again
                    // afterwards.
                    return;
                }

                Thread.Sleep(TimeSpan.FromMinutes(1));
            }
        }

        public (bool IsValid, string Reason) VerifyIfLicenseIsActive()
        {
            try
            {
                // Both files must exist locally, although only their names are sent to the API.
                string licenseFilePath = Path.Combine(LicenseDirectory, LicenseFile);
                string pkFilePath = Path.Combine(LicenseDirectory, PkFile);

                if (!File.Exists(licenseFilePath) || !File.Exists(pkFilePath))
                {
                    return (false, $"Arquivos de licença forma removidos do diretório. {Environment.NewLine}" +
                        "Por favor, adquira uma nova licença para continuar utilizando o aplicativo");
                }

                var (license, id, error) = GetLicense();

                // Error text is matched by substring in this order: expired, bad signature, then
                // "REVOKED", whose body is parsed as ApiErrorResponse JSON.
                if (!string.IsNullOrEmpty(error))
                {
                    if (error.Contains("License has been expired"))
                        return (false, $"A licença atual está expirada.{Environment.NewLine}" +
                            "Por favor, renove sua licença para continuar utilizando o serviço");

                    if (error.Contains("Signature of license file is not valid"))
                        return (false, $"Houve um problema com os dados da licença.{Environment.NewLine}Solicite uma nova licença");

                    if (error.Contains("REVOKED"))
                    {
                        try
                        {
                            var apiError = JsonSerializer.Deserialize<ApiErrorResponse>(error);
                            return HandleRevocationReason(apiError);
                        }
                        catch
                        {
                            // A body that cannot be deserialized, or deserializes to null, ends
                            // here with the generic revocation message.
                            return (false, $"Licença revogada por motivos de segurança{Environment.NewLine}");
                        }
                    }

                    return (false, $"Erro inesperado na validação da licença.{Environment.NewLine}Entre em contato conosco");
                }

                if (license == null || id == null)
                {
                    return (false, $"Nenhuma licença válida foi encontrada.{Environment.NewLine}" +
                        "Verifique se uma licença realmente foi importada ou solicite uma nova");
                }

                if (!ValidateMachineId(license.MachineId))
                {
                    return (false, $"A licença atual não é válida para esta máquina.{Environment.NewLine}" +
                        "Solicite uma nova licença correspondente ao seu dispositivo");
                }

                if (!VerifyApplicationName(license))
                    return (false, $"A licença não é válida para esta aplicação.{Environment.NewLine}" +
                        "Certifique-se de estar utilizando a licença correta para o aplicativo");

                return (true, "Licença válida");
            }
            catch (Exception ex)
            {
                // Every exception becomes an invalid result, so this method does not throw to its
                // callers.
                return (false, $"Erro na verificação da licença: {ex.Message}");
            }
        }

        /// <summary>
        /// Returns either license data with its id or an error text; the error is the raw response
        /// body or a local exception message.
        /// </summary>
        public (LicenseData? License, string? Id, string? ErrorMessage) GetLicense()
        {
            try
            {
                using HttpClientHandler handler = new HttpClientHandler();

                string apiUrl = GetAPIEndpointUrl();

                using var httpClient = new HttpClient(handler);
                // .Result blocks the calling thread until the response arrives.
                var httpResponse = httpClient.GetAsync(apiUrl).Result;

                if (httpResponse.IsSuccessStatusCode)
                {
                    string content = httpResponse.Content.ReadAsStringAsync().Result;
                    // The response is a JSON object of string values; "payload" is itself a JSON
                    // string that is parsed a second time as LicenseData.
                    JsonSerializer.Deserialize<Dictionary<string, string>>(content).TryGetValue("id", out string? id);
                    JsonSerializer.Deserialize<Dictionary<string, string>>(content).TryGetValue("payload", out string? jsonData);
                    LicenseData licenseData = JsonSerializer.Deserialize<LicenseData>(jsonData)!;
                    return (licenseData, id, null);
                }

                // A non-success body is returned unchanged for VerifyIfLicenseIsActive to match by
                // substring.
                string errorMsg = httpResponse.Content.ReadAsStringAsync().Result;
                LicenseValidityChanged?.Invoke(false);
                return (null, null, errorMsg);
            }
            catch (Exception ex)
            {
                LicenseValidityChanged?.Invoke(false);
                return (null, null, $"Erro ao obter licença: {ex.Message}");
            }
        }

        private (bool, string?) HandleRevocationReason(ApiErrorResponse? error)
        {
            // A null revokedDate reaches DateTime.TryParse, which returns false, so the date line
            // is left out.
            var revocationDate = ParseRevocationDate(error!.revokedDate!);

            string formattedDate = revocationDate.HasValue
                ? $"{Environment.NewLine}Data da revogação: {revocationDate.Value:dd/MM/yyyy HH:mm}"
                : string.Empty;

            // A null or unknown reason falls to the default security message.
            string? message = error.reason switch
            {
                "fraudulent" =>
                    "Licença revogada devido a pagamento fraudulento detectado. " +
                    $"{formattedDate}{Environment.NewLine}Entre em contato caso queira regularizar sua situação",

                "duplicate" =>
                    $"Licença revogada devido a um pagamento duplicado. {formattedDate} {Environment.NewLine}Seu acesso foi transferido para a nova licença",

                "requested_by_customer" =>
                    $"Licença revogada a pedido do cliente. {formattedDate} {Environment.NewLine}Esperamos vê-lo novamente em breve!",

                _ => $"Licença revogada por motivos de segurança. {formattedDate}{Environment.NewLine}Entre em contato para mais informações"
            };

            return (false, message);
        }


        private DateTime? ParseRevocationDate(string dateString)
        {
            // Parses with the current culture, then converts to local time; a value with
            // unspecified kind is treated as UTC.
            if (DateTime.TryParse(dateString, out DateTime result))
                return result.ToLocalTime();

            return null;
        }

        private bool VerifyApplicationName(LicenseData license)
        {
            // Ignores case, and trims spaces on the license product only; " almeria " matches
            // "AlmeRia".
            return ApplicationName.ToUpper() == license.Product.ToUpper().Trim();
        }

        private bool ValidateMachineId(string licenseMachineId)
        {
            string currentMachineId = MachineInfo.GetMachineId();
            // Exact, case-sensitive comparison with the id reported by MachineInfo.
            return licenseMachineId == currentMachineId;
        }

        private string GetAPIEndpointUrl()
        {
            // For file names a.lic and b.pk this gives {ApiEndpoint}/LicenseData/a.lic/b.pk.
            string apiEndpoint = $"{ApiEndpoint}/LicenseData/{LicenseFile}/{PkFile}";
            return apiEndpoint;
        }
    }
} 
