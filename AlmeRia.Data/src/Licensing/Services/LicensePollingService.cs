/*
 * Polls the license-check endpoint for one purchase every 30 seconds until the response carries a
 * package path, then returns that path.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using AlmeRia.Data.Models;
using AlmeRia.Data.Models.License;

namespace AlmeRia.Data.Licensing.Services
{
    public class LicensePollingService
    {
        private readonly HttpClient _httpClient;
        private readonly AppSettings _appSettings;
        private readonly ILogger<LicenseManager> _logger;
        public LicensePollingService(HttpClient httpClient, IOptions<AppSettings> appSettings, ILogger<LicenseManager> logger)
        {
            this._httpClient = httpClient;
            this._appSettings = appSettings.Value;
            this._logger = logger;
        }

        /// <summary>
        /// A success without PackagePath, a 404, any other status and request exceptions all lead
        /// to another try after 30 seconds. With CancellationToken.None, as LicenseManager passes,
        /// it loops until a path arrives. When cancellation comes during the delay, the method ends
        /// with an OperationCanceledException rather than returning null.
        /// </summary>
        public async Task<string> PollForLicenseAsync(string purchaseId, CancellationToken cancellationToken)
        {
            string endpointCheckLicense = this._appSettings.Endpoints.LicenseCheck + "/" + purchaseId;
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    var response = await _httpClient.GetAsync(endpointCheckLicense, cancellationToken);
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync(cancellationToken);
                        // JSON errors are caught by the handler below and retried like network
                        // failures.
                        var checkResponse = JsonConvert.DeserializeObject<LicenseCheckResponse>(content);
                        if (checkResponse != null && !string.IsNullOrEmpty(checkResponse.PackagePath))
                        {
                            _logger.LogInformation($"Licença encontrada para purchaseId: {purchaseId}");
                            return checkResponse.PackagePath;
                        }
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        _logger.LogInformation($"Licença ainda não gerada para purchaseId: {purchaseId}. Tentando novamente...");
                        // Não é erro — apenas espera mais
                    }
                    else
                    {
                        _logger.LogWarning($"Resposta inesperada no polling: {response.StatusCode}");
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Erro durante o polling para verificação da licença");
                }
                await Task.Delay(TimeSpan.FromSeconds(30), cancellationToken);
            }
            return null;
        }
    }
}
