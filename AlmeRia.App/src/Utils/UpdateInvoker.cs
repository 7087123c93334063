/*
 * Checks whether a newer release exists and, if so, asks the user whether to open its download
 * link. It reads JSON from the configured server, sending the API key as a header, and compares
 * the version field with the executing assembly's version. The Yes/No box is marshalled onto the
 * UI thread when needed. Any failure inside the try is only logged as a warning.
 */
using System.Diagnostics;
using System.Reflection;
using AlmeRia.Data.Infrastructure.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace AlmeRia.App.Utils
{
    /// <summary>
    /// Asks the update server for the newest version of the program and offers its download when it
    /// is newer than the running one.
    /// </summary>
    public static class UpdateInvoker
    {
        public static async Task RunUpdateProcessAsync()
        {
            try
            {
                var config = AppSettingsInfo.AppSettings.UpdateServerConfig;
                using var client = new HttpClient();
                client.DefaultRequestHeaders.Add("X-Api-Key", config.ApiKey);
                using var response = await client.GetAsync(config.Url);
                response.EnsureSuccessStatusCode();

                var latest = JObject.Parse(await response.Content.ReadAsStringAsync());
                var version = new Version((string)latest["version"]);
                var downloadUrl = (string)latest["downloadUrl"];
                if (version <= Assembly.GetExecutingAssembly().GetName().Version)
                    return;

                var form = Application.OpenForms.Cast<Form>().FirstOrDefault();
                Action offer = () =>
                {
                    var answer = MessageBox.Show($"Uma nova versão do AlmeRia ({version}) está disponível.{Environment.NewLine}Deseja baixá-la agora?{Environment.NewLine}{downloadUrl}",
                        "Atualização", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                    if (answer == DialogResult.Yes)
                        Process.Start(new ProcessStartInfo(downloadUrl) { UseShellExecute = true })?.Dispose();
                };
                if (form != null && form.InvokeRequired)
                    form.Invoke(offer);
                else
                    offer();
            }
            catch (Exception ex)
            {
                Program.Host?.Services.GetService<ILoggerFactory>()?.CreateLogger(nameof(UpdateInvoker)).LogWarning(ex, "Falha ao verificar atualizações");
            }
        }
    }
}
