/*
 * Tracks whether the application runs under a regular license or a trial, keeping that state in
 * one shared License object guarded by _licenseLock. The constructor loads the saved state and
 * marks a regular license inactive when the .bnlicense/.secret pair is missing. It then starts a
 * directory watcher and a one-minute file check timer, adds a one-minute trial check timer when in
 * trial, and resumes any purchase polling recorded in PendingPurchaseStore. Startup validation
 * either falls back to an ephemeral trial or routes a VerifyLicense through
 * ProcessLicenseVerification, which promotes the license to regular on success. Trial scenario
 * counts go through the application layer one update at a time, and changes are announced through
 * TrialUsageChanged and LicenseChanged.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AlmeRia.Data.Application;
using AlmeRia.Data.Infrastructure.Licensing;
using AlmeRia.Data.Licensing.Interfaces;
using AlmeRia.Data.Models;
using AlmeRia.Data.Models.License;
using AlmeRia.Data.Utils;
using AlmeRia.Domain.Entities;

namespace AlmeRia.Data.Licensing.Services
{
    public class LicenseManager : IDisposable
    {
        #region Private Fields
        // Logger
        private readonly ILogger<LicenseManager> _logger;
        // Application layer
        private readonly ITrialApplication _application;
        // License handler
        private readonly ILicenseExpiredHandler _licenseHandler;
        // License message show
        private readonly ILicenseMessageShow _licenseMessageShow;

        // Persistence of trial usage
        private readonly ITrialUsageStore _trialUsageStore;
        // Persistence of license
        private readonly ILicenseStateStore _licenseStateStore;
        // Persistence of ephemeral trial
        private readonly ITrialUsageFileStore _trialUsageFileStore;

        /// <summary>
        /// Guards reads and writes of CurrentLicense and _suppressTrialChecks, which timer
        /// callbacks, watcher events and callers on other threads all touch.
        /// </summary>
        private readonly object _licenseLock = new object();
        /// <summary>
        /// Lets only one increment or decrement run at a time, so two concurrent updates cannot
        /// read the same ScenariosCreated and lose a change; a semaphore is used because a lock
        /// cannot be held across await.
        /// </summary>
        private readonly SemaphoreSlim _updateSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Captured at construction so events can be posted back to the constructing thread instead
        /// of running on timer, watcher or pool threads; it is null when there was no context.
        /// </summary>
        private readonly SynchronizationContext _syncContext;
        private readonly AppSettings _appSettings;
        /// <summary>
        /// Last scenario count seen by OnTrialUsageChangedAsync; TrialUsageChanged fires only when
        /// a freshly read count differs from it.
        /// </summary>
        private volatile int _lastKnownScenarioCount = 0;
        /// <summary>
        /// Set when ProcessLicenseVerification accepts a regular license; afterwards
        /// ValidateLicenseAtStartup returns success at once.
        /// </summary>
        private bool _hasValidated = false;
        /// <summary>
        /// When true, PeriodicTrialCheckCallback returns before doing any check.
        /// </summary>
        private bool _suppressTrialChecks = false;

        // FileSystemWatcher to monitor changes in the license directory
        private FileSystemWatcher _licenseWatcher;

        // Timer for periodic license check
        private Timer _licenseCheckTimer;

        // Timer for periodic trial check
        private Timer _trialCheckTimer;
        #endregion Private Fields

        #region Public Properties
        public event EventHandler TrialUsageChanged;
        public event EventHandler LicenseChanged;
        public License CurrentLicense { get; private set; }
        public bool IsTrial
        {
            get
            {
                // Read under the lock so the Type seen is consistent with writers that mutate or
                // replace CurrentLicense.
                lock (_licenseLock)
                {
                    return CurrentLicense.Type == LicenseType.Trial;
                }
            }
        }
        #endregion Public Properties

        #region Constructor
        public LicenseManager(
            ILogger<LicenseManager> logger,
            ITrialApplication application,
            ILicenseExpiredHandler licenseHandler,
            ILicenseMessageShow licenseMessageShow,
            ITrialUsageStore trialUsageStore,
            ILicenseStateStore licenseStateStore,
            IOptions<AppSettings> appSettings,
            ITrialUsageFileStore trialUsageFileStore)
        {
            _application = application;
            _licenseHandler = licenseHandler;
            _licenseMessageShow = licenseMessageShow;
            _trialUsageStore = trialUsageStore;
            _licenseStateStore = licenseStateStore;
            _logger = logger;
            _appSettings = appSettings.Value;
            _trialUsageFileStore = trialUsageFileStore;
            _syncContext = SynchronizationContext.Current;

            var state = _licenseStateStore.LoadLicenseState();
            lock (_licenseLock)
            {
                // With no saved state the manager starts as an active trial.
                this.CurrentLicense = state ?? new License { Type = LicenseType.Trial, IsActive = true };
                // A saved regular license stays active only while both file types exist; otherwise
                // it is marked inactive and saved, so the next start sees the same state.
                if (CurrentLicense.Type == LicenseType.Regular && !IsLicenseFilePresent())
                {
                    this.CurrentLicense.IsActive = false;
                    _logger?.LogWarning("Arquivos de licença não encontrados ou diretório ausente. Atualizando o status da licença para inativo");
                    _licenseStateStore.SaveLicenseState(CurrentLicense);
                }
            }

            string licenseDir = FileUtils.GetLicenseDirectory();

            // The watcher is created only when the directory already exists; the periodic check
            // below also covers a directory that is missing or later deleted.
            InitializeLicenseWatcher(licenseDir);
            // Inicia o timer para verificação periódica da licença (intervalo de 1 minuto)
            _licenseCheckTimer = new Timer(PeriodicLicenseCheckCallback, null,
                TimeSpan.Zero, TimeSpan.FromMinutes(1));

            // The trial timer exists only when the license loaded here is a trial, and its first
            // run comes one minute after construction.
            if (CurrentLicense.Type == LicenseType.Trial)
            {
                // Inicia o timer para verificação periódica do trial (intervalo de 1 minuto)
                _trialCheckTimer = new Timer(
                    PeriodicTrialCheckCallback,
                    null,
                    TimeSpan.FromMinutes(1),
                    TimeSpan.FromMinutes(1)
                );
            }

            // EnqueuePurchasePolling only records ids, so polling for them starts here when the
            // manager is constructed.
            ResumePendingPolling();
        }
        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// Changes the current license object in memory only: nothing is saved and no event is
        /// raised.
        /// </summary>
        public void StartEphemeralTrial()
        {
            lock (_licenseLock)
            {
                CurrentLicense.Type = LicenseType.Trial;
                CurrentLicense.IsActive = true;
            }
        }

        /// <summary>
        /// Acts only in trial mode. It reads usage from the store and creates a record with a limit
        /// of 5 through the application layer when none exists. It then copies that usage into
        /// CurrentLicense: with 5 of 5 scenarios created IsActive becomes false, with 4 of 5 it
        /// stays true.
        /// </summary>
        public void SyncTrialUsageWithDatabase(string machineId)
        {
            lock (_licenseLock)
            {
                if (CurrentLicense.Type != LicenseType.Trial)
                {
                    return;
                }
            }

            TrialUsage usage = _trialUsageStore.GetTrialUsage(machineId);
            if (usage == null)
            {
                usage = new TrialUsage
                {
                    MachineId = machineId,
                    CreatedAt = DateTime.UtcNow,
                    ScenariosCreated = 0,
                    MaxScenarios = 5,
                };
                _application.SaveTrialUsage(usage);
            }

            lock (_licenseLock)
            {
                CurrentLicense.MachineId = machineId;
                CurrentLicense.Type = LicenseType.Trial;
                CurrentLicense.IsActive = usage.ScenariosCreated < usage.MaxScenarios;
                CurrentLicense.MaxCases = usage.MaxScenarios;
            }
        }

        /// <summary>
        /// Non-trial licenses always pass. For a trial, a missing usage record is created with zero
        /// scenarios, so a first-time machine passes; with ScenariosCreated 5 and MaxScenarios 5
        /// the call returns false and sets the limit message.
        /// </summary>
        public bool CanCreateScenario(string machineId, out string message)
        {
            lock (_licenseLock)
            {
                if (CurrentLicense.Type != LicenseType.Trial)
                {
                    message = null;
                    return true;
                }
            }

            TrialUsage usage = _application.GetTrialUsageByMachineId(machineId);
            if (usage == null)
            {
                usage = new TrialUsage
                {
                    MachineId = machineId,
                    CreatedAt = DateTime.UtcNow,
                    ScenariosCreated = 0,
                    MaxScenarios = 5
                };
                _application.SaveTrialUsage(usage);
            }

            if (usage.ScenariosCreated >= usage.MaxScenarios)
            {
                message = "Você atingiu o limite de 5 cenários no Modo Trial. " + Environment.NewLine +
                          "Para criar mais cenários, adquira uma Licença ou exclua um cenário existente";
                return false;
            }

            message = null;
            return true;
        }

        /// <summary>
        /// Counts only trial usage, and a machine without a usage record is left as is, so the
        /// record must already exist through CanCreateScenario or SyncTrialUsageWithDatabase.
        /// </summary>
        public async Task IncrementSncearioCountAsync(string machineId)
        {
            await _updateSemaphore.WaitAsync();
            try
            {
                lock (_licenseLock)
                {
                    if (CurrentLicense.Type != LicenseType.Trial)
                    {
                        // Returning inside try still runs the finally block, so the semaphore is
                        // released.
                        return;
                    }
                }

                TrialUsage usage = _application.GetTrialUsageByMachineId(machineId);
                if (usage == null)
                {
                    return;
                }

                usage.ScenariosCreated++;
                _application.SaveTrialUsage(usage);
                // Awaited while the semaphore is still held, so the next update waits until this
                // change notification finishes.
                await OnTrialUsageChangedAsync();
            }
            finally
            {
                _updateSemaphore.Release();
            }
        }

        public async Task DecrementScenarioCount(string machineId)
        {
            await _updateSemaphore.WaitAsync();
            try
            {
                lock (_licenseLock)
                {
                    if (CurrentLicense.Type != LicenseType.Trial)
                    {
                        return;
                    }
                }

                TrialUsage usage = _application.GetTrialUsageByMachineId(machineId);
                if (usage == null)
                {
                    return;
                }

                // The count is clamped at zero: decrementing 0 leaves 0, yet the record is still
                // saved and the change check still runs.
                usage.ScenariosCreated = Math.Max(0, usage.ScenariosCreated - 1);
                _application.SaveTrialUsage(usage);
                await OnTrialUsageChangedAsync();
            }
            finally
            {
                _updateSemaphore.Release();
            }
        }

        /// <summary>
        /// Builds a new regular license that is active when expiry is not earlier than now in UTC,
        /// so expiring tomorrow gives true and expired yesterday gives false. It then records the
        /// trial as used, saves the state and raises LicenseChanged.
        /// </summary>
        public void SetLicenseAsRegular(LicenseData licenseData)
        {
            var newLic = new License
            {
                MachineId = licenseData.MachineId,
                ExpirationDate = licenseData.ExpirationDate,
                Type = LicenseType.Regular,
                IsActive = licenseData.ExpirationDate >= DateTime.UtcNow
            };

            lock (_licenseLock)
            {
                // The reference is replaced rather than mutated, so code that kept the previous
                // License object still sees its old values.
                this.CurrentLicense = newLic;
            }

            // Assim que for criado uma licença regular
            // o hasUsedEphemeral no HKCU deve ser setado como verdadeiro
            TrialRegistryHelper.SetTrialCompleted();
            _licenseStateStore.SaveLicenseState(newLic);
            OnLicenseChanged();
        }

        /// <summary>
        /// Changes memory only: unlike SetLicenseAsRegular nothing is saved, though LicenseChanged
        /// is raised.
        /// </summary>
        public void SetLicenseAsTrial(string machineId)
        {
            lock (_licenseLock)
            {
                CurrentLicense.MachineId = machineId;
                CurrentLicense.Type = LicenseType.Trial;
                CurrentLicense.IsActive = true;
            }
            OnLicenseChanged();
        }

        /// <summary>
        /// Needs at least one file of each extension in licenseDir and uses the first of each. Any
        /// exception, such as Directory.GetFiles on a missing directory, is turned into a failed
        /// result carrying its message.
        /// </summary>
        public (bool isValid, string message) ValidateAndSetLicense(string licenseDir, bool isInitializationContext)
        {
            try
            {
                var licenseFiles = Directory.GetFiles(licenseDir, "*.bnlicense");
                var secretFiles = Directory.GetFiles(licenseDir, "*.secret");

                if (licenseFiles.Length == 0 || secretFiles.Length == 0)
                {
                    return (false, "Arquivos de licença não encontrados");
                }

                var verifyLicense = new VerifyLicense(
                    "AlmeRia",
                    this._appSettings.Endpoints.BaseUrl,
                    Path.GetFileName(licenseFiles[0]),
                    Path.GetFileName(secretFiles[0]),
                    _licenseHandler,
                    FileUtils.GetLicenseDirectory()
                );

                // Uses the defaults: the verifier is started after success, errors are not
                // critical and the welcome message is shown.
                return ProcessLicenseVerification(verifyLicense, isInitializationContext);
            }
            catch (Exception ex)
            {
                return (false, $"Erro durante a validação: {ex.Message}");
            }
        }

        /// <summary>
        /// Returns success at once after a successful validation. With no directory, or without
        /// both file types, the machine enters an ephemeral trial unless the registry flag says the
        /// trial was already used; then a critical expired message is shown and validation fails.
        /// </summary>
        public (bool isValid, string message) ValidateLicenseAtStartup(string licenseDir, bool showWelcomeMessage)
        {
            if (_hasValidated)
            {
                return (true, null);
            }

            if (!Directory.Exists(licenseDir))
            {
                if (TrialRegistryHelper.IsTrialCompleted())
                {
                    _licenseHandler.ShowExpiredLicenseMessage(
                        "O modo Trial já foi utilizado nessa máquina." + Environment.NewLine +
                        "Por favor, adquira uma nova licença para continuar utilizando o AlmeRia",
                        true);
                    return (false, "Licença Expirada");
                }
                StartEphemeralTrial();
                _licenseMessageShow.ShowTrialModeMessage();
                return (true, "Modo Trial");
            }

            string[] licenseFiles = Directory.GetFiles(licenseDir, "*.bnlicense");
            string[] secretFiles = Directory.GetFiles(licenseDir, "*.secret");

            if (licenseFiles.Length == 0 || secretFiles.Length == 0)
            {
                if (TrialRegistryHelper.IsTrialCompleted())
                {
                    _licenseHandler.ShowExpiredLicenseMessage(
                        "O modo Trial já foi utilizado nessa máquina." + Environment.NewLine +
                        "Por favor, adquira uma nova licença para continuar utilizando o AlmeRia",
                        true);
                    return (false, "Licença Expirada");
                }
                StartEphemeralTrial();
                _licenseMessageShow.ShowTrialModeMessage();
                return (true, "Modo Trial");
            }

            var verifyLicense = new VerifyLicense(
                "AlmeRia",
                this._appSettings.Endpoints.BaseUrl,
                Path.GetFileName(licenseFiles[0]),
                Path.GetFileName(secretFiles[0]),
                _licenseHandler,
                FileUtils.GetLicenseDirectory()
            );

            // At startup the verifier is started after success and errors are critical; the
            // welcome message appears only when showWelcomeMessage is true.
            return ProcessLicenseVerification(verifyLicense, true, true, true, showWelcomeMessage);
        }

        /// <summary>
        /// Unlike the other save paths, a store failure here is logged and rethrown wrapped, so the
        /// caller learns that the state was not saved.
        /// </summary>
        public void ForceLicenseStatePersist()
        {
            try
            {
                lock (_licenseLock)
                {
                    _licenseStateStore.SaveLicenseState(CurrentLicense);
                }
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, $"Falha ao persistir estado da licença: {ex.Message}");
                throw new Exception("Não foi possível salvar o estado da licença", ex);
            }
        }

        public void SetSuppressTrialChecks(bool suppress)
        {
            // Written under the same lock that PeriodicTrialCheckCallback reads it under.
            lock (_licenseLock)
            {
                _suppressTrialChecks = suppress;
            }
        }

        public void EnqueuePurchasePolling(string purchaseId)
        {
            // Only records the id; polling for it begins when a manager is next constructed and
            // calls ResumePendingPolling.
            PendingPurchaseStore.Add(purchaseId);
        }

        public void DequeuePurchasePolling(string purchaseId)
        {
            // Stops the id from being resumed on the next start; it does not stop a poll already
            // running.
            PendingPurchaseStore.Remove(purchaseId);
        }

        public void Dispose()
        {
            _updateSemaphore?.Dispose();
            _trialCheckTimer?.Dispose();
            if (_licenseWatcher != null)
            {
                _licenseWatcher.Dispose();
                _licenseWatcher = null;
            }
            _licenseCheckTimer?.Dispose();
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Watches top-level file name and write changes; Deleted, Renamed and Changed all lead to
        /// CheckAndInvalidateLicense. Created is not subscribed, so adding files never activates a
        /// license here, and activation happens only through validation.
        /// </summary>
        private void InitializeLicenseWatcher(string licenseDir)
        {
            if (!Directory.Exists(licenseDir))
            {
                return;
            }

            _licenseWatcher = new FileSystemWatcher(licenseDir)
            {
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite,
                Filter = "*.*",  // Observa todos os arquivos; depois converifica de existem os arquivos do tipo xxxx-license-xxxx.bnlicense e xxxx-license-xxxx.secret
                IncludeSubdirectories = false,
                EnableRaisingEvents = true
            };

            _licenseWatcher.Deleted += OnLicenseFileChanged;
            _licenseWatcher.Renamed += OnLicenseFileChanged;
            _licenseWatcher.Changed += OnLicenseFileChanged;
        }

        /// <summary>
        /// Subscribes to the verifier's validity events, runs the activity check and applies its
        /// result at once. On failure the license is marked inactive and the error is reported. On
        /// success with license data the license becomes regular, the welcome message may show,
        /// _hasValidated is set and the verifier may be started. The message is null when started
        /// and "Licença válida" otherwise. Success without data is treated as failure.
        /// </summary>
        private (bool isValid, string message) ProcessLicenseVerification(
            VerifyLicense verifyLicense,
            bool isInitializationContext,
            bool startAfterVerification = true,
            bool isCriticalOnError = false,
            bool showWelcomeMessage = true)
        {
            verifyLicense.LicenseValidityChanged += HandleLicenseValidityChange;

            var (isValid, errorMessage) = verifyLicense.VerifyIfLicenseIsActive();

            // Applies this check's result directly; the handler subscribed above takes whatever
            // the verifier raises afterwards.
            HandleLicenseValidityChange(isValid);

            if (!isValid)
            {
                lock (_licenseLock)
                {
                    CurrentLicense.IsActive = false;
                }

                LicenseErrorNotifier.Notify(_licenseHandler, errorMessage, isCriticalOnError);

                return (false, errorMessage);
            }

            // Only the license data from the returned tuple is used.
            var (licenseData, _, _) = verifyLicense.GetLicense();
            if (licenseData != null)
            {
                SetLicenseAsRegular(licenseData);
                if (showWelcomeMessage)
                {
                    this._licenseMessageShow.ShowLicenseWelcomeMessage(licenseData, isInitializationContext ? "Initialization" : "");
                }
                this._hasValidated = true;

                if (startAfterVerification)
                {
                    verifyLicense.Start();
                }
                return (true, startAfterVerification ? null : "Licença válida");
            }

            lock (_licenseLock)
            {
                CurrentLicense.IsActive = false;
            }

            _licenseHandler.ShowExpiredLicenseMessage(errorMessage, isCriticalOnError);

            return (false, "Falha ao obter dados da licença");
        }

        /// <summary>
        /// Ignored unless the license is regular, so verifier events cannot change a trial's
        /// IsActive.
        /// </summary>
        private void HandleLicenseValidityChange(bool isValid)
        {
            lock (_licenseLock)
            {
                if (CurrentLicense.Type == LicenseType.Regular)
                {
                    CurrentLicense.IsActive = isValid;
                }
            }
        }

        /// <summary>
        /// With a context the event is posted, so handlers run later on that context rather than
        /// before this method returns.
        /// </summary>
        private void OnLicenseChanged()
        {
            if (_syncContext != null)
            {
                _syncContext.Post(_ =>
                {
                    LicenseChanged?.Invoke(this, EventArgs.Empty);
                }, null);
            }
            else
            {
                LicenseChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnLicenseFileChanged(object sender, FileSystemEventArgs e)
        {
            CheckAndInvalidateLicense();
        }

        /// <summary>
        /// Only ever deactivates. When the directory, or either file type, is gone, an active
        /// license is set inactive, saved and announced once; the IsActive check keeps repeated
        /// runs from doing it again. Type is not checked, so a trial license is covered too.
        /// </summary>
        private void CheckAndInvalidateLicense()
        {
            string licenseDir = FileUtils.GetLicenseDirectory();

            if (!Directory.Exists(licenseDir))
            {
                lock (_licenseLock)
                {
                    if (CurrentLicense.IsActive)
                    {
                        CurrentLicense.IsActive = false;
                        _logger?.LogWarning("Diretório de licença ausente. Atualizando CurrentLicense.IsActive para false");
                        _licenseStateStore.SaveLicenseState(CurrentLicense);
                        // Called while the lock is held: with a context this only posts, but
                        // without one the handlers run inside the lock.
                        OnLicenseChanged();
                    }
                }

                return;
            }

            var licenseFiles = Directory.GetFiles(licenseDir, "*.bnlicense");
            var secretFiles = Directory.GetFiles(licenseDir, "*.secret");

            if (licenseFiles.Length == 0 || secretFiles.Length == 0)
            {
                lock (_licenseLock)
                {
                    if (CurrentLicense.IsActive)
                    {
                        CurrentLicense.IsActive = false;
                        _logger?.LogWarning("Arquivos de licença removidos do diretório. Ataulizando CurrentLicense.IsActive para false");
                        _licenseStateStore.SaveLicenseState(CurrentLicense);
                        OnLicenseChanged();
                    }
                }
            }
        }

        /// <summary>
        /// True only when the directory holds at least one .bnlicense and at least one .secret
        /// file; their contents are not read.
        /// </summary>
        private bool IsLicenseFilePresent()
        {
            string licenseDir = FileUtils.GetLicenseDirectory();

            if (!Directory.Exists(licenseDir))
                return false;

            var licenseFiles = Directory.GetFiles(licenseDir, "*.bnlicense");
            var secretFiles = Directory.GetFiles(licenseDir, "*.secret");

            return licenseFiles.Length > 0 && secretFiles.Length > 0;
        }

        /// <summary>
        /// Runs on a thread-pool thread every minute, the first time right at construction.
        /// </summary>
        private void PeriodicLicenseCheckCallback(object state)
        {
            CheckAndInvalidateLicense();
        }

        /// <summary>
        /// Reads the machine id and the suppression flag under the lock. Any exception is logged so
        /// it does not escape the timer thread.
        /// </summary>
        private void PeriodicTrialCheckCallback(object state)
        {
            try
            {
                string machineId;
                lock (_licenseLock)
                {
                    machineId = CurrentLicense.MachineId;
                    if (_suppressTrialChecks)
                    {
                        return;
                    }
                }

                if (string.IsNullOrEmpty(machineId))
                {
                    _logger?.LogWarning("MachineId ausente durante verificação do trial");
                    return;
                }

                if (CurrentLicense.Type == LicenseType.Trial)
                {
                    // A trial already marked used in the registry gets a critical expired message.
                    // Otherwise a trial whose usage record is missing from the store is treated as
                    // tampered: the flag is set first, so later runs also block.
                    if (TrialRegistryHelper.IsTrialCompleted())
                    {
                        _licenseHandler.ShowExpiredLicenseMessage("Trial expirado. Adquira uma licença", true);
                    }

                    // Segundo, verifica se existe registro no banco para o MachineId atual
                    else if (_trialUsageStore.GetTrialUsage(machineId) == null)
                    {
                        TrialRegistryHelper.SetTrialCompleted();
                        _licenseHandler.ShowExpiredLicenseMessage("Os dados do modo Trial foram comprometidos. A aplicação será bloqueada " + Environment.NewLine +
                            "Para continuar utilizando o AlmeRia, adquira uma licença", true);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "Erro durante a verificação periódica do trial");
            }
        }

        private void ResumePendingPolling()
        {
            foreach (string purchaseId in PendingPurchaseStore.Load())
            {
                StartBackgroundPolling(purchaseId);
            }
        }

        /// <summary>
        /// Polls each id on its own pool task with no cancellation until the server reports a
        /// package. The license is then downloaded, extracted and validated, the id is removed from
        /// the pending store and the temp file is deleted. A failed download or any exception
        /// leaves the id pending for the next start. A validation failure inside InstallAndValidate
        /// is only logged, so the id is still removed.
        /// </summary>
        private async void StartBackgroundPolling(string purchaseId)
        {
            await Task.Run(async () =>
            {
                var pollingService = new LicensePollingService(
                    new HttpClient(),
                    Options.Create(this._appSettings),
                    this._logger
                );

                try
                {
                    var packagePath = await pollingService.PollForLicenseAsync(purchaseId, CancellationToken.None);
                    // The returned path only signals that the package is ready; the download below
                    // builds its own URL from purchaseId.
                    if (string.IsNullOrEmpty(packagePath))
                    {
                        return;
                    }

                    string localZip = await DownloadAndSaveLicenseAsync(purchaseId);
                    if (string.IsNullOrEmpty(localZip))
                    {
                        return;
                    }

                    InstallAndValidate(localZip);

                    PendingPurchaseStore.Remove(purchaseId);
                    File.Delete(localZip);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, $"Erro no polling do {purchaseId}");
                }
            });
        }

        /// <summary>
        /// Saves the response body to a per-user Temp folder under LocalApplicationData as
        /// &lt;purchaseId&gt;.license, replacing any earlier file of that name. Returns null on a
        /// non-success status.
        /// </summary>
        private async Task<string> DownloadAndSaveLicenseAsync(string purchaseId)
        {
            string downloadLicenseEndpoint = this._appSettings.Endpoints.DownloadLicense + "/" + purchaseId;
            using var client = new HttpClient();
            using var resp = await client.GetAsync(downloadLicenseEndpoint);
            if (!resp.IsSuccessStatusCode)
            {
                return null;
            }

            var tmpDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Galtaro", "Temp");
            Directory.CreateDirectory(tmpDir);
            var local = Path.Combine(tmpDir, purchaseId + ".license");

            using var fs = new FileStream(local, FileMode.Create);
            await resp.Content.CopyToAsync(fs);
            return local;
        }

        /// <summary>
        /// Opens the downloaded file as a zip archive and extracts each entry by its Name alone.
        /// Folder structure inside the archive is flattened into the license directory, and
        /// existing files with the same name are overwritten. The result is then validated like any
        /// other license directory.
        /// </summary>
        private void InstallAndValidate(string zipPath)
        {
            string dir = FileUtils.GetLicenseDirectory();
            Directory.CreateDirectory(dir);

            using (var zip = ZipFile.OpenRead(zipPath))
            {
                foreach (var entry in zip.Entries)
                {
                    entry.ExtractToFile(Path.Combine(dir, entry.Name), true);
                }
            }

            var (ok, msg) = ValidateAndSetLicense(dir, false);
            if (!ok)
            {
                _logger.LogWarning("baixando o pacote, mas deu pau na validação: " + msg);
            }
        }

        /// <summary>
        /// Waits 50 ms, then reads the total scenario count on a pool thread. The event fires only
        /// when that count differs from the last one: last 3 and now 4 raises it, now 3 again does
        /// not. Because the field starts at 0, the first call fires for any nonzero count.
        /// </summary>
        protected virtual async Task OnTrialUsageChangedAsync()
        {
            await Task.Delay(50);
            int current = await Task.Run(() => { return _application.GetScenariosCount(); });

            if (current != _lastKnownScenarioCount)
            {
                _lastKnownScenarioCount = current;
                // Copied to a local so an unsubscribe between the null check and the call cannot
                // leave it null.
                EventHandler handler = TrialUsageChanged;
                if (handler != null)
                {
                    if (_syncContext != null)
                    {
                        _syncContext.Post(_ => { handler(this, EventArgs.Empty); }, null);
                    }
                    else
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }
        #endregion Private Methods
    }
}
