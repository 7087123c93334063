/*
 * Tests of the trial usage stores and of the trial scenario limit. Each test instance uses its own
 * machine id, so its file copy under CommonApplicationData/AlmeRia/<id> is kept apart from the
 * machine's own. The registry store wraps the file store. When the file copy differs from the
 * registry or is missing, GetTrialUsage returns null and the trial counts as completed. The last
 * test drives LicenseManager through five scenarios, a refused sixth and a deletion.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using AlmeRia.Data.Application;
using AlmeRia.Data.Infrastructure.Licensing;
using AlmeRia.Data.Licensing.Handlers;
using AlmeRia.Data.Licensing.Interfaces;
using AlmeRia.Data.Licensing.Services;
using AlmeRia.Data.Models;
using AlmeRia.Data.Models.License;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Xunit;

namespace AlmeRia.Tests;

public class TrialTests : IDisposable
{
    /// <summary>
    /// A unique id per test keeps the folders of separate tests from clashing.
    /// </summary>
    private readonly string _machineId = "test-" + Guid.NewGuid().ToString("N");
    private readonly TrialUsageFileStore _fileStore;
    private readonly TrialUsageRegistryStore _store;

    public TrialTests()
    {
        // ResetTrial is the first use of TestEnvironment, so its static constructor redirects the
        // registry and data folders before any store exists.
        TestEnvironment.ResetTrial();
        _fileStore = new TrialUsageFileStore();
        _store = new TrialUsageRegistryStore(_fileStore);
    }

    public void Dispose()
    {
        // This is the folder where the file store keeps this id's copy, the same path the
        // missing-copy test deletes.
        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "AlmeRia", _machineId);
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
        TestEnvironment.RestoreTrial();
    }

    [Fact]
    public void The_stores_keep_a_usage_and_take_a_copy_changed_behind_their_back_as_a_consumed_trial()
    {
        // Saving through the registry store writes both the registry entry and the file copy.
        _store.SaveTrialUsage(new TrialUsage { MachineId = _machineId, CreatedAt = DateTime.Now, ScenariosCreated = 2, MaxScenarios = 5 });
        var usage = _store.GetTrialUsage(_machineId);
        Assert.Equal(2, usage.ScenariosCreated);
        Assert.Equal(5, usage.MaxScenarios);
        // Two of five used is still within the limit, so the trial is not completed.
        Assert.False(TrialRegistryHelper.IsTrialCompleted());

        // The file copy is rewritten with a higher limit, but the registry still holds 5.
        _fileStore.SaveTrialUsage(new TrialUsage { MachineId = _machineId, CreatedAt = usage.CreatedAt, ScenariosCreated = 0, MaxScenarios = 50 });
        // The file copy says 50 and the registry says 5, so the mismatch makes the read return
        // null and the trial count as completed.
        Assert.Null(_store.GetTrialUsage(_machineId));
        Assert.True(TrialRegistryHelper.IsTrialCompleted());
    }

    [Fact]
    public void A_missing_copy_consumes_the_trial()
    {
        _store.SaveTrialUsage(new TrialUsage { MachineId = _machineId, CreatedAt = DateTime.Now, ScenariosCreated = 1, MaxScenarios = 5 });
        // Only the file copy is removed; the registry entry stays.
        Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "AlmeRia", _machineId), true);

        Assert.Null(_store.GetTrialUsage(_machineId));
        Assert.True(TrialRegistryHelper.IsTrialCompleted());
    }

    [Fact]
    public async Task LicenseManager_refuses_a_sixth_scenario_in_trial_and_a_deletion_frees_a_place()
    {
        var handler = new ConsoleLicenseExpiredHandler();
        // Empty AppSettings are enough because only the trial counting is exercised.
        using var manager = new LicenseManager(NullLogger<LicenseManager>.Instance, new TrialApplication(_store), handler,
            null, _store, new LicenseStateRegistryStore(), Options.Create(new AppSettings()), _fileStore);
        manager.SyncTrialUsageWithDatabase(_machineId);

        // Checks pass at counts 0 to 4, and each one is followed by an increment, so the count
        // ends at 5, the limit named in the refusal message.
        for (var i = 0; i < 5; i++)
        {
            Assert.True(manager.CanCreateScenario(_machineId, out _));
            await manager.IncrementSncearioCountAsync(_machineId);
        }

        Assert.False(manager.CanCreateScenario(_machineId, out var message));
        Assert.Contains("limite de 5 cenários", message);

        // Decrementing from 5 to 4 brings the count below the limit, so one more scenario is
        // allowed.
        await manager.DecrementScenarioCount(_machineId);
        Assert.True(manager.CanCreateScenario(_machineId, out _));
    }
}
