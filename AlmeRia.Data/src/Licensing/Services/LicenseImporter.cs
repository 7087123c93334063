/*
 * Copies a license file and an access-key file into a "License" folder under the base directory,
 * then starts verification for them. The folder is created if absent. The constructor unwraps the
 * settings once, and validation later reads the base URL from them. Any failure is written to the
 * error console and rethrown, so callers still see it.
 */
using Microsoft.Extensions.Options;
using AlmeRia.Data.Licensing.Handlers;
using AlmeRia.Data.Models;
using AlmeRia.Data.Utils;

namespace AlmeRia.Data.Licensing.Services;

public class LicenseImporter
{
    private readonly string _baseDirectory;
    private readonly AppSettings _appSettings;

    public LicenseImporter(string baseDirectory, IOptions<AppSettings> appSettings)
    {
        _baseDirectory = baseDirectory;
        _appSettings = appSettings.Value;
    }

    public void ImportFiles(string licenseFilePath, string accessKeyFilePath)
    {
        try
        {
            string licenseDirectory = Path.Combine(_baseDirectory, "License");

            // Garante que o diretório existe
            if (!Directory.Exists(licenseDirectory))
            {
                Directory.CreateDirectory(licenseDirectory);
                Console.WriteLine("Diretório criado: " + licenseDirectory);
            }

            // Only each source's file name is kept, and the copy overwrites, so an existing file
            // of the same name in the folder is replaced.
            string destinationLicensePath = Path.Combine(licenseDirectory, Path.GetFileName(licenseFilePath));
            string destinationAccessKeyPath = Path.Combine(licenseDirectory, Path.GetFileName(accessKeyFilePath));

            // Copia os arquivos para o diretório de destino
            File.Copy(licenseFilePath, destinationLicensePath, true);
            File.Copy(accessKeyFilePath, destinationAccessKeyPath, true);

            Console.WriteLine("Arquivos importados com sucesso para a pasta License!");
            // Verification receives bare file names plus the folder from FileUtils, not the paths
            // copied to above.
            ValidateLicense(Path.GetFileName(licenseFilePath), Path.GetFileName(accessKeyFilePath));
           
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("Erro ao importar arquivos: " + ex.Message);
            throw;
        }
    }
    private void ValidateLicense(string licensePath, string accessKeyPath)
    {
        // Each validation gets a new console handler and the product name AlmeRia.
        var verifyLicense = new VerifyLicense("AlmeRia", _appSettings.Endpoints.BaseUrl, licensePath, accessKeyPath, new ConsoleLicenseExpiredHandler(), FileUtils.GetLicenseDirectory());
        verifyLicense.Start();
    }
}
