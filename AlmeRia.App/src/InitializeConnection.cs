/*
 * Lets the user pick, add, edit or delete a project stored in the app settings JSON, then marks
 * the chosen one as the active project and closes with DialogResult.OK. The constructor loads the
 * settings into the shared AppSettingsInfo before the controls exist. Load validates the licence
 * once, starts the update check in the background and fills the combo box. Every add, edit or
 * delete rebuilds the combo box from AppSettingsInfo.AppSettings, and SelectedProjectIndex maps
 * the combo position back to the full project list. A LicenseChanged event from the licence
 * manager also refreshes the list.
 */
using Atlassian.Jira;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Windows.Forms;
using AlmeRia.App.Utils;
using AlmeRia.Data.Application;
using AlmeRia.Data.Hardware.Services;
using AlmeRia.Data.Infrastructure.Configuration;
using AlmeRia.Data.Licensing.Services;
using AlmeRia.Data.Models;

namespace AlmeRia.App
{
    public partial class InitializeConnection : Form
    {
        /// <summary>
        /// Path of the settings JSON file, read by GetAppSettings.
        /// </summary>
        public static string pathToDirectory = AppPaths.AppSettingsPath;

        /// <summary>
        /// Static lookup of database type names, file extensions and form mode strings, shared by
        /// every instance and filled once by AddHashVariables.
        /// </summary>
        public static Dictionary<string, string> hashDatabaseAvailable = new();

        private readonly LicenseManager _licenseManager;
        private readonly ILogger<AlmeRiaApplication> _logger;

        /// <summary>
        /// Set by Load or by LicenseChanged, so the licence check and update start run at most once
        /// per window.
        /// </summary>
        private bool _licenseAlreadyChecked = false;

        public bool ShowWelcomeMessage { get; set; } = true;

        public InitializeConnection(ILogger<AlmeRiaApplication> logger, LicenseManager licenseManager)
        {
            // Settings are read before InitializeComponent, so a missing or unparsable file throws
            // out of the constructor before any control is built.
            AppSettingsInfo.AppSettings = GetAppSettings();
            AddHashVariables();

            _logger = logger;
            _licenseManager = licenseManager;

            InitializeComponent();

            // The licence manager can raise this event from outside the UI thread, which is why
            // LoadProjects marshals itself onto the combo box's thread.
            _licenseManager.LicenseChanged += LicenseManager_LicenseChanged;
        }

        private (bool Success, string Message) InitializeLicense()
        {
            // Verificar licença
            string licensesPath = Path.Combine(AppPaths.UserDataDir, "License");
            if (!Directory.Exists(licensesPath))
            {
                Directory.CreateDirectory(licensesPath);
            }

            // The licence folder is created first, so the validator always receives an existing
            // path.
            var (hasValidLicense, licenseMessage) = _licenseManager.ValidateLicenseAtStartup(licensesPath, ShowWelcomeMessage);

            return (hasValidLicense, licenseMessage);
        }

        private void AddHashVariables()
        {
            // Dictionary.Add throws on a duplicate key, so the dictionary is filled only while it
            // is empty; later calls, such as from RefreshAppSettings, change nothing.
            if (hashDatabaseAvailable.Count <= 0)
            {
                hashDatabaseAvailable.Add("nameSQLServer", "SQLSERVER");
                hashDatabaseAvailable.Add("nameSQLite", "SQLITE");
                hashDatabaseAvailable.Add("databaseDefault", "almeria-database");
                hashDatabaseAvailable.Add("extensionSQLite", ".sqlite");
                hashDatabaseAvailable.Add("extensionSQL", ".sql");
                hashDatabaseAvailable.Add("formModeAdd", "adicionar");
                hashDatabaseAvailable.Add("formModeEdit", "editar");
                hashDatabaseAvailable.Add("formModeExclude", "excluir");
                hashDatabaseAvailable.Add("nameJIRA", "JIRA");
            }
        }

        private void btnConectar_Click(object sender, EventArgs e)
        {
            ConnectProject();
        }

        private void InitializeConnection_Load(object sender, EventArgs e)
        {
            // If LicenseChanged already fired, the licence check, update start and list load are
            // skipped here because the handler has already loaded the projects.
            if (_licenseAlreadyChecked)
                return;

            try
            {
                // The returned success flag and message are not read here; only an exception makes
                // startup stop and the application exit.
                InitializeLicense();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Erro crítico na inicialização: {ex.Message}", "Erro",
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                return;
            }

            // The update process runs on a pool thread and is not awaited, so the window stays
            // responsive; its exceptions are not observed here.
            _ = Task.Run(async () =>
            {
                await UpdateInvoker.RunUpdateProcessAsync();
            });
            _licenseAlreadyChecked = true;
            LoadProjects();
        }

        public void LicenseManager_LicenseChanged(object sender, EventArgs e)
        {
            _licenseAlreadyChecked = true;
            LoadProjects();
        }

        /// <summary>
        /// The licence manager outlives this window, so its event is left when the window closes.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _licenseManager.LicenseChanged -= LicenseManager_LicenseChanged;
            base.OnFormClosed(e);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Application.Exit follows Close, so closing this window ends the whole program
            // instead of handing back a DialogResult.
            Close();
            Application.Exit();
        }

        private void lblAddProjeto_Click(object sender, EventArgs e)
        {
            AddProject();
        }

        private void lblEditarProjeto_Click(object sender, EventArgs e)
        {
            EditProject();
        }

        private void lblExcluirProjeto_Click(object sender, EventArgs e)
        {
            ExcludeProject();
        }

        private void InitializeConnection_Paint(object sender, PaintEventArgs e)
        {
            // The form has no system border, so a solid one-pixel frame is drawn around the client
            // area on every paint.
            ControlPaint.DrawBorder(e.Graphics,
                      ClientRectangle,
                      Color.FromArgb(95, 132, 184),
                      ButtonBorderStyle.Solid);
        }

        private void AddProject()
        {
            // Add mode always passes index 0; the dialog object is disposed as soon as its
            // constructor returns, and the combo box is then rebuilt from the shared settings.
            new AddEdiProject(hashDatabaseAvailable.GetValueOrDefault("formModeAdd"), 0).Dispose();
            LoadProjects();
        }

        private void EditProject()
        {
            int indexList = SelectedProjectIndex();
            // Passes the position in the full Projects list, not the combo index; -1 is passed
            // through when nothing is selected.
            new AddEdiProject(hashDatabaseAvailable.GetValueOrDefault("formModeEdit"), indexList).Dispose();
            LoadProjects();
        }

        private void ExcludeProject()
        {
            int indexList = SelectedProjectIndex();
            new AddEdiProject(hashDatabaseAvailable.GetValueOrDefault("formModeExclude"), indexList).Dispose();
            LoadProjects();
        }

        private void ConnectProject()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                int indexList = SelectedProjectIndex();
                // Without a selection the cursor is reset before returning, since the normal reset
                // at the end is skipped by the return.
                if (indexList < 0)
                {
                    Cursor = Cursors.Default;
                    MessageBox.Show("Selecione um projeto antes de conectar!");
                    return;
                }

                var projectFull = AppSettingsInfo.AppSettings.Projects[indexList];
                // The project keeps its own position in the list, so code that later reads
                // ProjectSelected can find it again in AppSettings.Projects.
                projectFull.IndexProject = indexList;
                AppSettingsInfo.ProjectSelected = projectFull;

                // Sincronizar o uso do período de avaliação antes de fechar
                if (_licenseManager.IsTrial)
                {
                    string machineId = MachineInfo.GetMachineId();
                    // Trial usage is synced before the window closes, so it is recorded under the
                    // current machine id.
                    _licenseManager.SyncTrialUsageWithDatabase(machineId);
                }

                // Setting DialogResult to OK lets the code that showed this window as a dialog
                // tell a connect apart from a close.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OKCancel);
            }
            Cursor = Cursors.Default;
        }

        public void RefreshAppSettings()
        {
            // Rereads the settings file for the shared settings; AddHashVariables does nothing
            // once the lookup is filled.
            AppSettingsInfo.AppSettings = GetAppSettings();
            AddHashVariables();
        }

        private AppSettings GetAppSettings()
        {
            // Reading and parsing sit outside the try, so a missing file or invalid JSON throws to
            // the caller; only failures while reading the AppSettings section are shown to the
            // user and end in an empty AppSettings.
            JObject jConfig = JObject.Parse(File.ReadAllText(pathToDirectory));
            var appSettings = new AppSettings();
            try
            {
                dynamic? appSettingsSection = jConfig["AppSettings"];

                appSettings = JsonConvert.DeserializeObject<AppSettings>(appSettingsSection.ToString());

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK);
            }
            return appSettings;
        }

        /// <summary>
        /// The position in AppSettings.Projects of the project chosen in the combo box, which lists
        /// only the named projects; -1 when none is chosen.
        /// </summary>
        private int SelectedProjectIndex()
        {
            // Example: Projects [A, unnamed, B] shows as [A, B]; choosing B (combo index 1) picks
            // namedProjects[1], whose IndexOf in Projects is 2.
            var namedProjects = AppSettingsInfo.AppSettings.Projects.Where(project => !string.IsNullOrEmpty(project.NameProject)).ToList();
            return cBoxProjects.SelectedIndex < 0 ? -1 : AppSettingsInfo.AppSettings.Projects.IndexOf(namedProjects[cBoxProjects.SelectedIndex]);
        }

        private void LoadProjects()
        {
            // Called from the licence event, possibly off the UI thread, so it re-runs itself on
            // the control's thread.
            if (cBoxProjects.InvokeRequired)
            {
                cBoxProjects.Invoke(new Action(LoadProjects));
                return;
            }

            cBoxProjects.Items.Clear();
            foreach (var project in AppSettingsInfo.AppSettings.Projects)
            {
                // Projects with an empty name are left out, in list order, which is the same
                // filter SelectedProjectIndex depends on.
                if (!string.IsNullOrEmpty(project.NameProject))
                {
                    cBoxProjects.Items.Add(project.NameProject);

                }
            }

            // With no projects, connect, edit and delete are disabled; otherwise the first project
            // is preselected so connect always has a target.
            if (cBoxProjects.Items.Count <= 0)
            {
                btnConnect.Enabled = false;
                lblEditProject.Enabled = false;
                lblExcluirProjeto.Enabled = false;
            }
            else
            {
                cBoxProjects.SelectedIndex = 0;
                lblEditProject.Enabled = true;
                btnConnect.Enabled = true;
                lblExcluirProjeto.Enabled = true;
            }
            cBoxProjects.Refresh();
        }

        /// <summary>
        /// Returns the text after fieldSearch up to the first limitSearch character in the
        /// homologation connection string, or an empty string if fieldSearch is not found.
        /// </summary>
        private string GetDatabaseNameString(string fieldSearch, string limitSearch, Projects projects)
        {
            var connectionString = "";
            string resultado = "";
            bool stringCompleta = false;
            string stringChecarNomeSite = "";

            if (!string.IsNullOrEmpty(projects.Connections.Homolog.SQLite.ConnectionString))
            {
                connectionString = projects.Connections.Homolog.SQLite.ConnectionString;
            }
            // When both are set, the SQL Server string wins because it is assigned last.
            if (!string.IsNullOrEmpty(projects.Connections.Homolog.SQLServer.ConnectionString))
            {
                connectionString = projects.Connections.Homolog.SQLServer.ConnectionString;
            }

            // Each start position is compared case-insensitively with fieldSearch, but the
            // collected original-case text must equal fieldSearch exactly to count as a match.
            for (int contCharString = 0; contCharString < connectionString.Length; contCharString++)
            {
                int contChar = contCharString;
                foreach (var item in fieldSearch.ToLower())
                {
                    if (contChar < connectionString.Length && connectionString.ToLower()[contChar] == item)
                    {
                        stringChecarNomeSite += connectionString[contChar];
                        contChar++;
                        if (stringChecarNomeSite == fieldSearch)
                        {
                            stringCompleta = true;
                        }
                    }
                    else
                    {
                        // On a mismatch the outer loop jumps to the mismatching character and then
                        // moves one past it.
                        contCharString = contChar;
                        stringChecarNomeSite = "";
                        break;
                    }
                }

                if (stringCompleta)
                {
                    // limitSearch is compared with one lowercased character, so it must be a
                    // single lowercase character. Example: "Data Source=app.sqlite;Cache=Shared"
                    // with "Source=" and ";" returns "app.sqlite".
                    while (contChar < connectionString.Length && connectionString[contChar].ToString().ToLower() != limitSearch)
                    {
                        resultado += connectionString[contChar];
                        contChar++;
                        if (contChar == connectionString.Length)
                        {
                            break;
                        }
                    }
                    break;
                }
            }

            return resultado;
        }
    }
}
