/*
 * Tests of the licence check and the purchase request against the fixture's licence endpoints.
 * Before each test the trial is reset, meaning the redirected registry keys are removed and the
 * machine's trial folder is set aside. A LicenseManager is then built on the trial stores, with
 * AppSettings whose endpoints point under the server's /license path. Dispose releases the manager
 * and puts the trial folder back. One test has the server refuse a licence file pair and expects
 * the manager to stay in trial. The other sends a purchase and checks the payment link, the
 * pending purchase store and the per-user folder.
 */
using System.Net.Http;
using AlmeRia.Data.Application;
using AlmeRia.Data.Hardware.Services;
using AlmeRia.Data.Infrastructure.Configuration;
using AlmeRia.Data.Infrastructure.Licensing;
using AlmeRia.Data.Licensing.Interfaces;
using AlmeRia.Data.Licensing.Services;
using AlmeRia.Data.Models;
using AlmeRia.Data.Models.License;
using AlmeRia.Data.Utils;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Xunit;

namespace AlmeRia.Tests;

/// <summary>
/// The licence check and the purchase request against the stand-in's licence server.
/// </summary>
public class LicenceTests : IClassFixture<StandInFixture>, IDisposable
{
    private readonly AppSettings _settings;
    private readonly LicenseManager _manager;

    public LicenceTests(StandInFixture standIn)
    {
        // It runs before the stores and manager are built, so they start from an empty trial.
        TestEnvironment.ResetTrial();
        var license = standIn.BaseUrl + "/license";
        _settings = new AppSettings { Endpoints = new EndpointsConfig { BaseUrl = license, FileUploads = license + "/FileUploads" } };
        var fileStore = new TrialUsageFileStore();
        // The registry store wraps the file store, and the same file store instance is passed to
        // the manager, so both views share one file copy.
        var store = new TrialUsageRegistryStore(fileStore);
        _manager = new LicenseManager(NullLogger<LicenseManager>.Instance, new TrialApplication(store), new QuietHandler(), null,
            store, new LicenseStateRegistryStore(), Options.Create(_settings), fileStore);
    }

    public void Dispose()
    {
        // The manager is disposed before the trial folder is moved back, so it no longer touches
        // that folder.
        _manager.Dispose();
        TestEnvironment.RestoreTrial();
    }

    /// <summary>
    /// The expiry message is swallowed so that no test waits on a prompt.
    /// </summary>
    private class QuietHandler : ILicenseExpiredHandler
    {
        public void ShowExpiredLicenseMessage(string message, bool shouldCloseApp)
        {
        }
    }

    [Fact]
    public void The_licence_servers_refusal_reaches_ValidateAndSetLicense_as_a_failed_result()
    {
        var directory = FileUtils.GetLicenseDirectory();
        Directory.CreateDirectory(directory);
        // The licence and secret files hold content the server refuses, so the result comes from
        // that refusal.
        File.WriteAllText(Path.Combine(directory, "cliente.bnlicense"), "licença");
        File.WriteAllText(Path.Combine(directory, "cliente.secret"), "chave");

        var (isValid, message) = _manager.ValidateAndSetLicense(directory, false);

        Assert.False(isValid);
        Assert.StartsWith("Houve um problema com os dados da licença.", message);
        // A refused licence leaves the manager in trial mode.
        Assert.True(_manager.IsTrial);
        Directory.Delete(directory, true);
    }

    [Fact]
    public async Task A_purchase_request_returns_the_payment_link_and_is_queued_for_polling()
    {
        var request = new LicenseRequest
        {
            PurchaseId = Guid.NewGuid().ToString(),
            MachineId = MachineInfo.GetMachineId(),
            RequestedAt = DateTime.Now,
            UserName = "Maria",
            Company = "Empresa",
            CpfCnpj = "123",
            Email = "maria@example.com",
            Duration = PlanDuration.OneYear,
            Price = 10m
        };

        // The request is posted to the FileUploads address, and the reply is the payment link.
        var link = await new RequestFileService(NullLogger<RequestFileService>.Instance, new HttpClient()).SendLicenseRequestAsync(request, _settings.Endpoints.FileUploads);
        _manager.EnqueuePurchasePolling(request.PurchaseId);

        Assert.StartsWith(_settings.Endpoints.BaseUrl.Replace("/license", "/payment/"), link);
        // EnqueuePurchasePolling records the id in the pending purchase store, which Load reads
        // back.
        Assert.Contains(request.PurchaseId, PendingPurchaseStore.Load());
        // Kept beside the settings, so that no second per-user folder takes later settings saves.
        Assert.Equal(new[] { "almeria" }, Directory.GetDirectories(Path.GetDirectoryName(AppPaths.UserDataDir)).Select(Path.GetFileName));
        // The id is removed again so it is not left pending after this test.
        _manager.DequeuePurchasePolling(request.PurchaseId);
    }
}
