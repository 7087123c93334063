/*
 * Builds VerifyLicense instances with the fixed application name "AlmeRia", the API base URL from
 * AppSettings.Endpoints.BaseUrl and the directory from FileUtils.GetLicenseDirectory, leaving only
 * the file names and expiry handler to the caller. Settings are read once in the constructor, so
 * later option changes are not seen.
 */
using Microsoft.Extensions.Options;
using AlmeRia.Data.Licensing.Interfaces;
using AlmeRia.Data.Licensing.Services;
using AlmeRia.Data.Models;
using AlmeRia.Data.Utils;

namespace AlmeRia.Data.Licensing.Factories
{
    public class VerifyLicenseFactory : IVerifyLicenseFactory
    {
        private readonly string _applicationName;
        private readonly string _apiEndpoint;
        private readonly AppSettings _appSettings;

        public VerifyLicenseFactory(IOptions<AppSettings> appSettings)
        {
            _applicationName = "AlmeRia";
            _appSettings = appSettings.Value;
            _apiEndpoint = _appSettings.Endpoints.BaseUrl;
        }

        public VerifyLicense Create(string licenseFile, string pkFile, ILicenseExpiredHandler handler)
        {
            return new VerifyLicense(_applicationName, _apiEndpoint, licenseFile, pkFile, handler, FileUtils.GetLicenseDirectory());
        }
    }
}
