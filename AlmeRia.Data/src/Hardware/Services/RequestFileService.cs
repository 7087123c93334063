using System.Net.Http.Headers;
using System.Text;

using Microsoft.Extensions.Logging;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using AlmeRia.Data.Models.License;

namespace AlmeRia.Data.Hardware.Services
{
    public class RequestFileService
    {
        private readonly ILogger<RequestFileService> _logger;
        private readonly HttpClient _httpClient;

        public RequestFileService(ILogger<RequestFileService> logger, HttpClient httpClient)
        {
            _logger = logger;
            _httpClient = httpClient;
        }

        /// <summary>
        /// Envia o arquivo de licença para o endpoint fornecido como parâmetro, propriedade e valores são criptografados.
        /// </summary>
        /// <param name="request">Objeto LicenseRequest a ser enviado.</param>
        /// <param name="endpointUrl">URL do endpoint para envio.</param>
        /// <returns>Tarefa assíncrona representando a operação.</returns>
        public async Task<string?> SendLicenseRequestAsync(LicenseRequest request, string endpointUrl)
        {
            try
            {
                // The whole JSON text is encrypted as one value and sent as a file part named
                // machineIdFile.
                var serializedData = JsonConvert.SerializeObject(request, Formatting.Indented);
                var encryptedData = CryptoService.Encrypt(serializedData);

                var bytes = Encoding.UTF8.GetBytes(encryptedData);

                using (var content = new MultipartFormDataContent())
                {
                    // Cria o conteúdo do arquivo
                    using (var fileContent = new ByteArrayContent(bytes))
                    {
                        // Define o tipo de conteúdo para o arquivo
                        fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

                        // Adiciona o arquivo ao conteúdo multipart
                        content.Add(fileContent, "machineIdFile", "request.json");

                        // Envia a solicitação POST ao endpoint
                        var response = await _httpClient.PostAsync(endpointUrl, content);
                        var responseContent = await response.Content.ReadAsStringAsync();

                        if (response.IsSuccessStatusCode)
                        {
                            var result = JsonConvert.DeserializeObject<ApiResponse>(responseContent);

                            return result?.PaymentLinkUrl;
                        }
                        else
                        {
                            _logger.LogError($"Falha ao enviar a solicitação para {endpointUrl}. Status: {response.StatusCode}, Resposta: {responseContent}");
                            // This throw is caught below, logged a second time, and rethrown to
                            // the caller.
                            throw new Exception($"Falha ao enviar a solicitação. Status: {response.StatusCode}");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Erro ao enviar a solicitação de licença");
                throw;
            }
        }
    }
}
