using Microsoft.Data.SqlClient;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;
using AlmeRia.Data.Infrastructure.Configuration;
using AlmeRia.Data.Models;
using AlmeRia.Data.Utils;

namespace AlmeRia.App;

/// <summary>
/// Modal dialog that adds, edits or deletes one entry of AppSettingsInfo.AppSettings.Projects and
/// persists the whole list to the settings JSON. A project uses either a SQL Server connection
/// string or a per-project SQLite file in the database directory, copied from a template file. When
/// no real project exists, the list holds a single placeholder entry with an empty NameProject, and
/// several steps below depend on that entry being there.
/// </summary>
public class AddEdiProject : Form, IFormActionsEditable<Projects, Projects>, IMessagesShow
{
    private static readonly string basePath = AppPaths.UserDataDir;
    /// <summary>
    /// The trailing separator lets file names be appended directly, both here and in baseSQLite.
    /// It is the platform's own, since SQLite opens the connection string's path as it stands.
    /// </summary>
    private static readonly string dataBasePath = AppPaths.DatabaseDir + Path.DirectorySeparatorChar;
    private static readonly string baseSQLite = $"data source={dataBasePath}";
    private Projects? vwProject;
    /// <summary>
    /// Set when an edit leaves the project's old SQLite file behind; Edit deletes it once the
    /// settings are saved.
    /// </summary>
    private bool deleteOldFile;
    private readonly string? modeExecution;
    public AddEdiProject(string mode, int index = 0)
    {
        modeExecution = mode;
        // InitializeForm shows the dialog modally, so in add and edit mode the constructor does
        // not return until the dialog closes. In exclude mode no dialog is shown and the work runs
        // inside the constructor.
        InitializeForm(mode, index);
    }
    ///<inheritdoc/>
    public void Add(bool showMsgBox)
    {
    }
    ///<inheritdoc/>
    public void Add()
    {
        Projects project = new()
        {
            Connections = new()
        };
        project.Connections.Homolog = new()
        {
            SQLServer = new(),
            SQLite = new(),
            Integrations = new()
        };
        project.Connections.Homolog.Integrations.JIRA = new();
        project.Connections.Homolog.Integrations.JIRA.XRay = new();

        // The selected index is resolved into the same display names that were added to the combo
        // box, so the comparisons below match on those names.
        var databaseSelected = TreatReturnComponents.ComboBoxDatabases(cBoxDatabase.SelectedIndex, InitializeConnection.hashDatabaseAvailable);
        var strConnection = "";
        var filePath = "";
        bool successAction = true;

        // Set the project properties
        project.NameProject = txtBoxProjectName.Text.Trim();

        // Verification of the database selected
        if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLServer"))
        {
            // Initialize SQLServer database properties
            project.Connections.Homolog.SQLServer.DatabaseName = cBoxDatabase.Text;
            project.Connections.Homolog.SQLServer.ConnectionString = txtBoxStrConnection.Text.Trim();

            // Assign for "TestConnection" method
            strConnection = project.Connections.Homolog.SQLServer.ConnectionString;
        }
        // In this case, it is SQLite database
        else if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLite"))
        {
            // Produces a SQLite connection string such as "data source=" + DatabaseDir + "\Alpha"
            // + the SQLite extension for a project named "Alpha". The file name always equals the
            // project name plus the extension, and CopyFileDatabase and
            // DeleteExistentFileOrAndCreateNew rebuild the same name on their own.
            filePath += baseSQLite + project.NameProject + InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("extensionSQLite");

            project.Connections.Homolog.SQLite.DatabaseName = cBoxDatabase.Text;
            project.Connections.Homolog.SQLite.ConnectionString = filePath;

            // Assign to "TestConnection" method
            strConnection = project.Connections.Homolog.SQLite.ConnectionString;
        }

        // Check if the name already exists
        if (successAction && AppSettingsInfo.AppSettings.Projects.Count > 0)
        {
            // An empty name on the first entry means the list contains only the placeholder, so
            // there is nothing to compare against.
            if (!String.IsNullOrEmpty(AppSettingsInfo.AppSettings.Projects[0].NameProject))
            {
                foreach (var item in AppSettingsInfo.AppSettings.Projects)
                {
                    // The comparison is case-insensitive, so "Alpha" and "ALPHA" count as the same
                    // project. This matters because the SQLite file name is built from the project
                    // name.
                    if (item.NameProject.ToUpper() == project.NameProject.ToUpper())
                    {
                        ShowMessage("Não é possível adicionar o mesmo nome para um projeto já existente.");
                        successAction = false;
                        break;
                    }
                }
            }
        }

        // The template file is copied only once the name is known to be free, so the file of an
        // existing project is never overwritten. If the connection test or the save fails, the
        // cleanup at the end of Add deletes the file that was copied here.
        bool copiedFile = false;
        if (successAction && databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLite"))
        {
            copiedFile = true;
            successAction = CopyFileDatabase(project.NameProject, false);
        }

        // Test connection
        if (successAction)
        {
            // showMsg false and isEditable true mean a successful connection shows no message. A
            // failed one still shows the catch-block message inside the configuration methods.
            successAction = TestConnectionDatabase(strConnection, false, true);
        }

        // Add a new record
        List<Projects> previousProjects = new(AppSettingsInfo.AppSettings.Projects);
        if (successAction)
        {
            // Configuring IndexProject
            AppSettingsInfo.AppSettings.Projects.Add(project);
            // When the list held only the empty-named placeholder, it is dropped after the add.
            // The new project then sits alone at position 0. Otherwise IndexProject is set to the
            // project's position, which is the last slot because Add appends.
            if (String.IsNullOrEmpty(AppSettingsInfo.AppSettings.Projects[0].NameProject))
            {
                AppSettingsInfo.AppSettings.Projects.RemoveAt(0);
            }
            else
            {
                project.IndexProject = AppSettingsInfo.AppSettings.Projects.LastIndexOf(project);
            }
        }

        // Save file data
        if (successAction)
        {
            successAction = WriteToFileAppSettings(AppSettingsInfo.AppSettings);
            // A failed save puts the list back as it was, so no later save keeps the project.
            if (!successAction)
            {
                AppSettingsInfo.AppSettings.Projects = previousProjects;
            }
        }

        // Action after save
        if (successAction)
        {
            ShowMessage("Adicionado com sucesso!");
            this.Close();
        }

        // Remove the file of database after fail to save
        if (!successAction && copiedFile)
        {
            // This runs on every failure path after the copy, including a failed copy. It deletes
            // <DatabaseDir>\<name><extension>.
            DeleteExistentFileOrAndCreateNew(project.NameProject);
        }
    }
    ///<inheritdoc/>
    public void Edit()
    {
        // Project object
        Projects project = new()
        {
            Connections = new()
        };
        project.Connections.Homolog = new()
        {
            SQLServer = new(),
            SQLite = new(),
            Integrations = vwProject!.Connections.Homolog.Integrations
        };

        int index = 0;
        bool successAction = true;
        var databaseSelected = TreatReturnComponents.ComboBoxDatabases(cBoxDatabase.SelectedIndex, InitializeConnection.hashDatabaseAvailable);
        var strConnection = "";
        var filePath = "";

        // Set project properties
        project.NameProject = txtBoxProjectName.Text.Trim();
        // The original position is kept, so editing never reorders the list.
        project.IndexProject = vwProject.IndexProject;

        // Verification of the database selected
        if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLServer"))
        {
            // Initialize SQLServer database properties
            project.Connections.Homolog.SQLServer.DatabaseName = cBoxDatabase.Text;
            project.Connections.Homolog.SQLServer.ConnectionString = txtBoxStrConnection.Text.Trim();

            // Initialize SQLite default properties
            project.Connections.Homolog.SQLite.DatabaseName = null!;
            // The unused backend is nulled out. InitializeEdit picks the backend by whichever
            // DatabaseName is non-empty and checks SQL Server first, so leaving both set would
            // always reopen the project as SQL Server.
            project.Connections.Homolog.SQLite.ConnectionString = null!;

            // Assign for "TestConnection" method
            strConnection = project.Connections.Homolog.SQLServer.ConnectionString;
        }
        // In this case, it is SQLite database
        else if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLite"))
        {
            filePath += baseSQLite + project.NameProject + InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("extensionSQLite");

            project.Connections.Homolog.SQLite.DatabaseName = cBoxDatabase.Text;
            project.Connections.Homolog.SQLite.ConnectionString = filePath;

            project.Connections.Homolog.SQLServer.DatabaseName = null!;
            project.Connections.Homolog.SQLServer.ConnectionString = null!;

            // Assign to "TestConnection" method
            strConnection = project.Connections.Homolog.SQLite.ConnectionString;
        }

        // Searching index
        for (int i = 0; i < AppSettingsInfo.AppSettings.Projects.Count; i++)
        {
            var item = AppSettingsInfo.AppSettings.Projects[i];
            // The lookup uses the name from before the edit, with an exact case-sensitive match.
            // If nothing matches, index stays 0 and the first entry is the one replaced.
            if (vwProject.NameProject == item.NameProject)
            {
                index = i;
                break;
            }
        }

        // Check if the name already exists
        if (successAction)
        {
            foreach (var item in AppSettingsInfo.AppSettings.Projects)
            {
                // The project's own old name is excluded, so keeping the name or changing only its
                // letter case is allowed. Clashing with any other project is rejected.
                if (item.NameProject.ToUpper() == project.NameProject.ToUpper() && project.NameProject.ToUpper() != vwProject.NameProject.ToUpper())
                {
                    ShowMessage("Não é possível adicionar o mesmo nome para um projeto já existente.");
                    successAction = false;
                    break;
                }
            }
        }

        // Rename Database
        if (successAction)
        {
            // The file is copied to its new name before the connection test and the save; the old
            // file is deleted only once the settings are saved, so a failure keeps it.
            deleteOldFile = false;
            successAction = CopyFileDatabase(project.NameProject, true);
        }

        // Test Database
        if (successAction)
        {
            // For SQLite, the test opens the file that was just renamed into place.
            successAction = TestConnectionDatabase(strConnection, false, true);
        }

        // Update item
        if (successAction)
        {
            // The entry is replaced in place, so its IndexProject stays equal to its position.
            AppSettingsInfo.AppSettings.Projects[index] = project;
        }

        // Save file data
        if (successAction)
        {
            successAction = WriteToFileAppSettings(AppSettingsInfo.AppSettings);
            // A failed save puts the old entry back, so no later save keeps the change.
            if (!successAction)
            {
                AppSettingsInfo.AppSettings.Projects[index] = vwProject;
            }
        }

        // The old SQLite file that the edit renamed or gave up goes once the settings no longer name it.
        if (successAction && deleteOldFile)
        {
            successAction = DeleteExistentFileOrAndCreateNew(vwProject.NameProject);
        }

        // Action after save
        if (successAction)
        {
            ShowMessage("Alterado com sucesso!");
            this.Close();
        }
    }
    ///<inheritdoc/>
    public void Exclude(int index)
    {
        bool successAction = true;

        DialogResult msgResult = MessageBox.Show("Deseja excluir este projeto?", "Aviso", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        if (msgResult == DialogResult.Yes)
        {
            Projects excludedProject = AppSettingsInfo.AppSettings.Projects[index];
            List<Projects> previousProjects = new(AppSettingsInfo.AppSettings.Projects);

            // Delete Record
            if (successAction)
            {
                AppSettingsInfo.AppSettings.Projects.RemoveAt(index);

                // Create initialize object
                if (AppSettingsInfo.AppSettings.Projects.Count == 0)
                {
                    Projects project = new()
                    {
                        Connections = new()
                    };
                    project.Connections.Homolog = new()
                    {
                        SQLServer = new(),
                        SQLite = new(),
                        Integrations = new()
                    };
                    project.Connections.Homolog.Integrations.JIRA = new();
                    project.Connections.Homolog.Integrations.JIRA.XRay = new();
                    project.IndexProject = 0;

                    AppSettingsInfo.AppSettings.Projects.Add(project);
                }
                // Reassign the index of each record
                else
                {
                    for (int i = 0; i < AppSettingsInfo.AppSettings.Projects.Count; i++)
                    {
                        // After RemoveAt, the entries that followed the removed one have shifted
                        // down by one. Renumbering keeps IndexProject equal to the list position,
                        // e.g. removing position 1 of 3 turns the old 2 into 1.
                        AppSettingsInfo.AppSettings.Projects[i].IndexProject = i;
                    }
                }

                // Save data to file JSON; a failed save puts the list and its positions back.
                successAction = WriteToFileAppSettings(AppSettingsInfo.AppSettings);
                if (!successAction)
                {
                    AppSettingsInfo.AppSettings.Projects = previousProjects;
                    previousProjects.ForEach(p => p.IndexProject = previousProjects.IndexOf(p));
                }
            }

            // Delete database file, once the saved settings no longer list the project
            if (successAction && !String.IsNullOrEmpty(excludedProject.Connections.Homolog.SQLite.DatabaseName))
            {
                // Only projects with a SQLite DatabaseName own a file to delete. SQL Server
                // projects have nothing more to remove.
                successAction = DeleteExistentFileOrAndCreateNew(excludedProject.NameProject);
            }

            // Show message
            if (successAction)
            {
                ShowMessage("Excluído com sucesso!");
            }
        }
        else
        {
            // Close form
            this.Close();
        }
    }

    #region Methods Initialization Modes
    /// <summary>
    /// Initializes the ADD mode
    /// </summary>
    public void InitializeAdd()
    {
        // Define texts
        lblAddEditProject.Text = "Adicionar Projeto";
        btnAdd.Text = "Adicionar";

        // Clear fields
        txtBoxProjectName.Text = "";
        txtBoxStrConnection.Text = "";

        // Set Value Default
        cBoxDatabase.SelectedIndex = 0;
        // The test link stays disabled until a connection string is typed, and
        // ChangeTextConnection enables it then.
        lblConnTeste.Enabled = false;
    }
    /// <summary>
    /// Initializes the EDIT mode
    /// </summary>
    /// <param name="projects"></param>
    public void InitializeEdit(Projects projects)
    {
        // Define texts on Components
        lblAddEditProject.Text = "Editar Projeto";
        btnAdd.Text = "Alterar";
        txtBoxProjectName.Text = projects.NameProject;
        lblConnTeste.Enabled = true;

        // Initialize SQLserver 
        if (!String.IsNullOrEmpty(projects.Connections.Homolog.SQLServer.DatabaseName))
        {
            // Combo positions follow the order in which the items are added in InitializeForm: 0
            // is SQL Server and 1 is SQLite.
            cBoxDatabase.SelectedIndex = 0;
            txtBoxStrConnection.Text = projects.Connections.Homolog.SQLServer.ConnectionString;
            txtBoxStrConnection.Visible = true;
            pnlSQLServer.Visible = true;
        }
        // Initialize SQLite
        else if (!String.IsNullOrEmpty(projects.Connections.Homolog.SQLite.DatabaseName))
        {
            // SQLite has no string to edit, so the connection box is left blank and hidden.
            cBoxDatabase.SelectedIndex = 1;
            txtBoxStrConnection.Visible = false;
            pnlSQLServer.Visible = false;
        }

        // Add object value
        vwProject = projects;
    }
    #endregion

    #region Implementation of Interface IMessageShow
    public void ShowMessage(string message)
    {
        MessageBox.Show(message, "Informação", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
    public void ShowMessageException(string message, Exception ex)
    {
        var strTitleMsg = "Um erro foi lançado";
        // Only the message text reaches the user. The exception details go to the console.
        MessageBox.Show($"Um erro foi lançado ao realizar ação. Por favor, contate o administrador. Erro: {message}", strTitleMsg, MessageBoxButtons.OK);
        Console.WriteLine(ex.Message);
        Console.WriteLine(ex.StackTrace);
    }
    #endregion

    #region Events
    private void lblConnTeste_Click(object sender, EventArgs e)
    {
        ConnectionTest(true);
    }
    private void txtBoxStrConnection_TextChanged(object sender, EventArgs e)
    {
        ChangeTextConnection();
    }
    private void btnAdd_Click(object sender, EventArgs e)
    {
        AddProjectAction();
    }
    private void btnClose_Click(object sender, EventArgs e)
    {
        this.Close();
    }
    private void cBoxDatabase_SelectedValueChanged(object sender, EventArgs e)
    {
        ChangeDatabaseSelection();
    }
    private void InitializeConnection_Paint(object sender, PaintEventArgs e)
    {
        ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle,
                                 System.Drawing.Color.FromArgb(95, 132, 184), ButtonBorderStyle.Solid);
    }
    #endregion

    #region private Methods
    /// <summary>
    /// Changes the display components when changing the database
    /// </summary>
    private void ChangeDatabaseSelection()
    {
        var databaseSelected = TreatReturnComponents.ComboBoxDatabases(cBoxDatabase.SelectedIndex, InitializeConnection.hashDatabaseAvailable);

        if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLServer"))
        {
            pnlSQLServer.Visible = true;
            txtBoxStrConnection.Visible = true;

            if (!String.IsNullOrEmpty(txtBoxStrConnection.Text))
            {
                lblConnTeste.Enabled = true;
            }
            else
            {
                lblConnTeste.Enabled = false;
            }
        }
        else if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLite"))
        {
            txtBoxStrConnection.Visible = false;
            // For SQLite the link is always enabled, but ConnectionTest only acts when SQL Server
            // is selected, so clicking it does nothing.
            lblConnTeste.Enabled = true;
            pnlSQLServer.Visible = false;
        }
    }
    /// <summary>
    /// Called when "Add" button is clicked
    /// </summary>
    private void AddProjectAction()
    {
        try
        {
            var databaseSelected = TreatReturnComponents.ComboBoxDatabases(cBoxDatabase.SelectedIndex, InitializeConnection.hashDatabaseAvailable);

            // The required fields depend on the backend: SQL Server needs both a name and a
            // connection string, while SQLite needs only the name. Any exception from Add or Edit,
            // including settings-file read and parse errors, ends up in the catch below.
            if (modeExecution == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("formModeAdd"))
            {
                if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLServer"))
                {
                    if (!String.IsNullOrEmpty(txtBoxProjectName.Text) && !String.IsNullOrEmpty(txtBoxStrConnection.Text))
                    {
                        Add();
                    }
                    else
                    {
                        ShowMessage("Por favor, preencha todos os campos!");
                    }
                }
                else if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLite"))
                {
                    if (!String.IsNullOrEmpty(txtBoxProjectName.Text))
                    {
                        Add();
                    }
                    else
                    {
                        ShowMessage("Por favor, preencha todos os campos!");
                    }
                }
            }
            else if (modeExecution == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("formModeEdit"))
            {
                if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLServer"))
                {
                    if (!String.IsNullOrEmpty(txtBoxProjectName.Text) && !String.IsNullOrEmpty(txtBoxStrConnection.Text))
                    {
                        Edit();
                    }
                    else
                    {
                        ShowMessage("Por favor, preencha todos os campos!");
                    }
                }
                else if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLite"))
                {
                    if (!String.IsNullOrEmpty(txtBoxProjectName.Text))
                    {
                        Edit();
                    }
                    else
                    {
                        ShowMessage("Por favor, preencha todos os campos!");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The mode string is inserted into the user-facing error text as it stands.
            ShowMessageException($"Foi gerado um erro ao {modeExecution} um projeto.", ex);
        }
    }
    /// <summary>
    /// Changes the label to "Test Connection"
    /// </summary>
    private void ChangeTextConnection()
    {
        if (!String.IsNullOrEmpty(txtBoxStrConnection.Text))
        {
            lblConnTeste.Enabled = true;
        }
        else
        {
            lblConnTeste.Enabled = false;
        }
    }
    /// <summary>
    /// Test the database connection
    /// </summary>
    /// <param name="isTest">Default value false. Defines if test action from client</param>
    private void ConnectionTest(bool isTest = false)
    {
        var databaseSelected = TreatReturnComponents.ComboBoxDatabases(cBoxDatabase.SelectedIndex, InitializeConnection.hashDatabaseAvailable);
        // NOTE: SQlite haven't any function for test connection

        if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLServer"))
        {
            // The click handler always passes true, so the confirmation prompt in this branch is
            // only reached through a call with the default argument.
            if (!isTest)
            {
                DialogResult resultMsg = MessageBox.Show(
                                    "Essa ação deletará todas as informações do banco de dados atual, deseja continuar?", "Mensagem", MessageBoxButtons.YesNo);

                if (resultMsg == DialogResult.Yes)
                {
                    var strConn = txtBoxStrConnection.Text;
                    TestConnectionDatabase(strConn, true, false);
                }
            }
            else
            {
                var strConn = txtBoxStrConnection.Text;
                TestConnectionDatabase(strConn, true, false);
            }
        }
    }
    /// <summary>
    /// Initialize the main methods of the form
    /// </summary>
    /// <param name="mode">Mode execution</param>
    /// <param name="index">Index of record. Default value: 0</param>
    private void InitializeForm(string mode, int index = 0)
    {
        // Method from automatic project initialization
        this.InitializeComponent();

        // Add Items as strings in the combobox
        cBoxDatabase.Items.Add(InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLServer"));
        cBoxDatabase.Items.Add(InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLite"));

        // Initialize methods
        this.Initialize(mode, index, AppSettingsInfo.AppSettings.Projects[index]);
    }
    /// <summary>
    /// Call the specific method corresponding to mode execution of the form
    /// </summary>
    /// <param name="mode">Mode execution</param>
    /// <param name="index">Index of record</param>
    /// <param name="projects">Projects object</param>
    private void Initialize(string mode, int index, Projects projects)
    {
        // Mode strings are compared against values from the same dictionary the callers use, so
        // the comparison is case-sensitive and exact. An unknown mode does nothing and shows
        // nothing.
        if (mode == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("formModeAdd"))
        {
            InitializeAdd();
            ShowDialog();
            return;
        }
        else if (mode == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("formModeEdit"))
        {
            InitializeEdit(projects);
            ShowDialog();
            return;
        }
        else if (mode == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("formModeExclude"))
        {
            Exclude(index);
        }
    }
    /// <summary>
    /// Trying to write at file appsettings
    /// </summary>
    /// <param name="appSettings">AppSettings object</param>
    /// <returns>True for success and False for fail</returns>
    private bool WriteToFileAppSettings(AppSettings appSettings)
    {
        bool success;

        // Used for serialize json and return by exact pattern as is necessary 
        JObject objectSet = JObject.FromObject(new { Projects = appSettings.Projects });

        // Accessing the appsettings.json file and replacing the data in the "AppSettings" section
        JObject objectGetSettings = JObject.Parse(File.ReadAllText($@"{basePath}\appsettings.json"));
        // Only AppSettings.Projects is replaced, so every other section of the file is kept as
        // read. If that path is missing, the null-forgiving access throws here. This happens
        // outside the try below, so the exception reaches the caller rather than returning false.
        objectGetSettings.SelectToken("AppSettings.Projects")!.Replace(objectSet.SelectToken("Projects")!);

        // Try to write to file
        try
        {
            // Only the write itself is guarded. Reading and parsing the file above throw to the
            // caller.
            this.WriteFile(objectGetSettings);
            success = true;
        }
        catch (Exception ex)
        {
            success = false;
            ShowMessageException(ex.Message, ex);
        }

        return success;
    }
    /// <summary>
    /// Write to JSON file
    /// </summary>
    /// <param name="json">JObject object</param>
    private void WriteFile(JObject json)
    {
        // File.CreateText truncates or creates the file at InitializeConnection.pathToDirectory,
        // so the whole document is rewritten each time.
        using (StreamWriter sw = File.CreateText(InitializeConnection.pathToDirectory))
        {
            JsonSerializer serializer = new JsonSerializer() { Formatting = Newtonsoft.Json.Formatting.Indented };
            serializer.Serialize(sw, json);
            sw.Close();
        }
    }
    /// <summary>
    /// Get file name by SQLite base
    /// </summary>
    /// <returns>Name of file</returns>
    private string GetFileBaseSQLite()
    {
        DirectoryInfo getDirFiles = new DirectoryInfo(dataBasePath);
        FileInfo[] getFilesDb = getDirFiles.GetFiles();
        string? result = "";
        string fileExtension = InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("extensionSQLite");

        foreach (FileInfo f in getFilesDb)
        {
            // The result is the first file whose lowercased name contains the extension and the
            // databaseDefault value, the template that Add also copies. An empty string is
            // returned when none matches.
            if (f.Name.ToLower().Contains(fileExtension) && f.Name.ToLower().Contains(InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("databaseDefault")))
            {
                result = f.Name;
                break;
            }
        }

        return result;
    }
    /// <summary>
    /// Copies or rename database file
    /// </summary>
    /// <param name="projectName">Name of project</param>
    /// <param name="isEditMode">Flag for use in edit mode</param>
    /// <returns>True for success and False for Fail</returns>
    private bool CopyFileDatabase(string projectName, bool isEditMode)
    {
        string? currentFile;
        string fixedFile = dataBasePath;
        string destinyFile = dataBasePath;
        DirectoryInfo getDirFiles = new DirectoryInfo(fixedFile);
        bool success = true;
        string fileExtension = InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("extensionSQLite");
        var databaseSelected = TreatReturnComponents.ComboBoxDatabases(cBoxDatabase.SelectedIndex, InitializeConnection.hashDatabaseAvailable);
        var databaseDefault = InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("databaseDefault").ToLower();

        try
        {
            FileInfo[] getFilesDb = getDirFiles.GetFiles();

            // Create new file project single for mode ADD
            if (!isEditMode)
            {
                foreach (FileInfo f in getFilesDb)
                {
                    // The template is the file whose lowercased name contains both the SQLite
                    // extension and the databaseDefault value. Each non-matching file sets success
                    // to false until a match is found. A directory with no files leaves success
                    // true.
                    if (f.Name.ToLower().Contains(fileExtension) && f.Name.ToLower().Contains(databaseDefault))
                    {
                        currentFile = f.Name.ToLower();
                        fixedFile += currentFile;
                        // The destination keeps the project name's original case, while the source
                        // name is lowercased. Windows paths are case-insensitive, so the
                        // lowercased source still resolves.
                        destinyFile += projectName + fileExtension;

                        if (!File.Exists(destinyFile))
                        {
                            File.Copy(fixedFile, destinyFile);
                        }
                        else
                        {
                            // An existing file with the project's name is overwritten with a fresh
                            // template copy.
                            File.Copy(fixedFile, destinyFile, true);
                        }
                        success = true;
                        break;
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            // Renames the project file at edit mode
            else
            {
                /* Flags */

                // Get if files exists 
                bool exists = false;
                var getSQLiteFile = projectName + fileExtension;

                // Change path (following)
                destinyFile = destinyFile + getSQLiteFile;


                // Get fixed file
                var getOldSQLiteFile = vwProject!.NameProject + fileExtension;

                // Change path (previous)
                fixedFile = fixedFile + getOldSQLiteFile;

                foreach (FileInfo f in getFilesDb)
                {
                    // The file is looked up with an exact, case-sensitive name match against the
                    // directory listing.
                    if (f.Name == getOldSQLiteFile)
                    {
                        exists = true;
                        break;
                    }
                    else
                    {
                        exists = false;
                    }
                }

                // Create a new SQLite file because it's connection haven't any file
                if (!exists)
                {
                    // No file exists under the old name, for example when the project was SQL
                    // Server before, so a fresh copy is made from the template file. When SQL
                    // Server is still selected, nothing is created.
                    string defaultSQLiteFile = dataBasePath + GetFileBaseSQLite();

                    if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLite"))
                    {
                        File.Copy(defaultSQLiteFile, destinyFile);
                    }
                }
                else
                {
                    if (getOldSQLiteFile != getSQLiteFile)
                    {
                        // going to work with file SQLite
                        if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLite"))
                        {
                            if (File.Exists(fixedFile))
                            {
                                // Copy followed by the delete in Edit acts as a rename. File.Copy
                                // without overwrite throws if the new name already exists, and
                                // that exception is caught below and turned into a false result.
                                File.Copy(fixedFile, destinyFile);
                                deleteOldFile = true;
                            }
                        }
                        // Only delete SQLite file and doesn't rename because SQLServer was choosen
                        else if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLServer"))
                        {
                            // Switching the project to SQL Server removes its SQLite file instead
                            // of renaming it.
                            deleteOldFile = true;
                        }
                    }
                    else
                    {
                        if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLServer"))
                        {
                            // Same name but the backend changed to SQL Server, so the old file is
                            // deleted.
                            deleteOldFile = true;
                        }
                    }
                }


            }
        }
        catch (Exception ex)
        {
            success = false;
            ShowMessageException(ex.Message, ex);
        }

        return success;
    }
    /// <summary>
    /// Delete an existent database file
    /// </summary>
    /// <param name="projectName">Project name</param>
    /// <returns>True for success and False for fail</returns>
    private bool DeleteExistentFileOrAndCreateNew(string projectName)
    {

        string? postExtension = InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("extensionSQLite");
        string destinyFile = dataBasePath + projectName + postExtension;
        bool success;

        try
        {
            // File.Delete does not throw when the file is absent, so deleting a file that was
            // never created still counts as success.
            File.Delete(destinyFile);
            success = true;
        }
        catch (Exception ex)
        {
            success = false;
            ShowMessageException(ex.Message, ex);
        }

        return success;
    }
    /// <summary>
    /// Test connection string
    /// </summary>
    /// <param name="strConn">Connection string</param>
    /// <param name="showMsg">Show default messagebox after test</param>
    /// <param name="isEditable">
    /// Check by edit mode to support to deny execution of actions when the database is not correct</param>
    /// <returns>True for success and False for fail</returns>
    private bool TestConnectionDatabase(string strConn, bool showMsg, bool isEditable)
    {
        bool result = false;
        var databaseSelected = TreatReturnComponents.ComboBoxDatabases(cBoxDatabase.SelectedIndex, InitializeConnection.hashDatabaseAvailable);

        // Both configuration methods catch all exceptions, so control always reaches the cursor
        // reset below.
        Cursor.Current = Cursors.WaitCursor;

        if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLServer"))
        {
            result = this.SQLServerConfiguration(strConn, showMsg, isEditable);
        }
        else if (databaseSelected == InitializeConnection.hashDatabaseAvailable.GetValueOrDefault("nameSQLite"))
        {
            result = this.SQLiteConfiguration(strConn, showMsg, isEditable);
        }

        Cursor.Current = Cursors.Default;

        return result;
    }
    /// <summary>
    /// Configures the connection with SQLServer
    /// </summary>
    /// <param name="connStr">Connection string</param>
    /// <param name="showMsg">Show default messagebox after test</param>
    /// <param name="isEditable">
    /// Check by edit mode to support to deny execution of actions when the database is not correct</param>
    /// <returns>True for success and False for fail</returns>
    private bool SQLServerConfiguration(string connStr, bool showMsg, bool isEditable)
    {
        SqlConnection connectionTest = new();
        bool success = false;

        try
        {
            connectionTest.ConnectionString = connStr;
            // Open throws on an unreachable server or a malformed string, so the failure messages
            // inside the try are rarely the path taken. Most failures go to the catch.
            connectionTest.Open();

            // Add users (ADD MODE)
            if (!isEditable)
            {
                // Check connection need to test
                if (connectionTest.State == ConnectionState.Open)
                {
                    success = true;
                    if (showMsg) ShowMessage("Conexão efetuada.");
                }
                else
                {
                    success = false;
                    if (showMsg) ShowMessage("Houve um problema ao conectar, revise a string de conexão.");
                }
            }
            // Edit users (EDIT MODE)
            else
            {
                // isEditable changes only the messages: success is true exactly when the
                // connection is open, and a success message is never shown in this branch.
                if (connectionTest.State != ConnectionState.Open)
                {
                    success = false;
                    if (showMsg)
                    {
                        ShowMessage("Houve um problema ao conectar, revise a string de conexão.");
                    }
                }
                else
                {
                    success = true;
                    // Don't use "ShowMesage" because isn't necessary
                }
            }
        }
        catch (Exception)
        {
            // This message appears even when showMsg is false, and success stays false.
            ShowMessage("Houve um problema ao conectar, revise a string de conexão.");
        }
        finally
        {
            connectionTest.Close();
        }

        return success;
    }
    /// <summary>
    /// Configures the connection with SQLite
    /// </summary>
    /// <param name="connStr">Connection string</param>
    /// <param name="showMsg">Show default messagebox after test</param>
    /// <param name="isEditable">
    /// Check by edit mode to support to deny execution of actions when the database is not correct</param>
    /// <returns>True for success and False for fail</returns>
    private bool SQLiteConfiguration(string connStr, bool showMsg, bool isEditable)
    {
        SqliteConnection connectionTest = new SqliteConnection();
        bool success = false;

        try
        {
            connectionTest.ConnectionString = connStr;
            // For a file-based data source, opening normally creates the file if it is missing. A
            // successful open therefore shows the path is writable, not that the template was
            // copied.
            connectionTest.Open();

            // Add users (ADD MODE)
            if (!isEditable)
            {
                // Check connection need to test
                if (connectionTest.State == ConnectionState.Open)
                {
                    success = true;
                    if (showMsg) ShowMessage("Conexão efetuada.");
                }
                else
                {
                    success = false;
                    if (showMsg) ShowMessage("Houve um problema ao conectar, revise a string de conexão.");
                }
            }
            // Edit users (EDIT MODE)
            else
            {
                if (connectionTest.State != ConnectionState.Open)
                {
                    success = false;
                    if (showMsg)
                    {
                        ShowMessage("Houve um problema ao conectar, revise a string de conexão.");
                    }
                }
                else
                {
                    success = true;
                    // Don't use "ShowMesage" because isn't necessary
                }
            }
        }
        catch (Exception)
        {
            // Same as the SQL Server path: the message is shown regardless of showMsg, and the
            // method returns false.
            ShowMessage("Houve um problema ao conectar, revise a string de conexão.");
        }
        finally
        {
            connectionTest.Close();
        }

        return success;
    }
    #endregion

    #region Windows Form Designer generated code
    private System.ComponentModel.IContainer? components = null;
    private ComboBox cBoxDatabase = null!;
    private Label label2 = null!;
    private Label label1 = null!;
    private TextBox txtBoxStrConnection = null!;
    private Label label3 = null!;
    private TextBox txtBoxProjectName = null!;
    private Button btnAdd = null!;
    private Label lblAddEditProject = null!;
    private Button btnClose = null!;
    private Label lblConnTeste = null!;
    private Panel pnlSQLServer = null!;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddEdiProject));
        this.cBoxDatabase = new ComboBox();
        this.label2 = new Label();
        this.label1 = new Label();
        this.txtBoxStrConnection = new TextBox();
        this.label3 = new Label();
        this.txtBoxProjectName = new TextBox();
        this.btnAdd = new Button();
        this.lblAddEditProject = new Label();
        this.btnClose = new Button();
        this.lblConnTeste = new Label();
        this.pnlSQLServer = new Panel();
        this.pnlSQLServer.SuspendLayout();
        this.SuspendLayout();
        // 
        // cBoxDatabase
        // 
        this.cBoxDatabase.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cBoxDatabase.FormattingEnabled = true;
        this.cBoxDatabase.Location = new System.Drawing.Point(12, 117);
        this.cBoxDatabase.Name = "cBoxDatabase";
        this.cBoxDatabase.Size = new System.Drawing.Size(184, 23);
        this.cBoxDatabase.TabIndex = 1;
        this.cBoxDatabase.SelectedValueChanged += new System.EventHandler(this.cBoxDatabase_SelectedValueChanged);
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(12, 99);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(95, 15);
        this.label2.TabIndex = 19;
        this.label2.Text = "Banco de Dados:";
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(1, 1);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(110, 15);
        this.label1.TabIndex = 18;
        this.label1.Text = "Cadeia de conexão:";
        // 
        // txtBoxStrConnection
        // 
        this.txtBoxStrConnection.BorderStyle = BorderStyle.FixedSingle;
        this.txtBoxStrConnection.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.txtBoxStrConnection.Location = new System.Drawing.Point(0, 19);
        this.txtBoxStrConnection.Name = "txtBoxStrConnection";
        this.txtBoxStrConnection.Size = new System.Drawing.Size(339, 23);
        this.txtBoxStrConnection.TabIndex = 2;
        this.txtBoxStrConnection.TextChanged += new System.EventHandler(this.txtBoxStrConnection_TextChanged);
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(12, 46);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(101, 15);
        this.label3.TabIndex = 22;
        this.label3.Text = "Nome do Projeto:";
        // 
        // txtBoxProjectName
        // 
        this.txtBoxProjectName.BorderStyle = BorderStyle.FixedSingle;
        this.txtBoxProjectName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.txtBoxProjectName.Location = new System.Drawing.Point(12, 64);
        this.txtBoxProjectName.Name = "txtBoxProjectName";
        this.txtBoxProjectName.Size = new System.Drawing.Size(339, 23);
        this.txtBoxProjectName.TabIndex = 0;
        // 
        // btnAdd
        // 
        this.btnAdd.BackColor = System.Drawing.Color.White;
        this.btnAdd.FlatStyle = FlatStyle.Flat;
        this.btnAdd.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        this.btnAdd.ForeColor = System.Drawing.Color.FromArgb(55, 102, 154);
        this.btnAdd.Location = new System.Drawing.Point(227, 237);
        this.btnAdd.Name = "btnAdd";
        this.btnAdd.Size = new System.Drawing.Size(124, 36);
        this.btnAdd.TabIndex = 4;
        this.btnAdd.Text = "Adicionar";
        this.btnAdd.UseVisualStyleBackColor = false;
        this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
        // 
        // lblAddEditProject
        // 
        this.lblAddEditProject.AutoSize = true;
        this.lblAddEditProject.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        this.lblAddEditProject.Location = new System.Drawing.Point(12, 9);
        this.lblAddEditProject.Name = "lblAddEditProject";
        this.lblAddEditProject.Size = new System.Drawing.Size(144, 21);
        this.lblAddEditProject.TabIndex = 26;
        this.lblAddEditProject.Text = "Adicionar Projeto";
        // 
        // btnClose
        // 
        this.btnClose.FlatStyle = FlatStyle.Flat;
        this.btnClose.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        this.btnClose.ForeColor = System.Drawing.Color.Red;
        this.btnClose.Location = new System.Drawing.Point(315, 9);
        this.btnClose.Name = "btnClose";
        this.btnClose.Size = new System.Drawing.Size(36, 36);
        this.btnClose.TabIndex = 5;
        this.btnClose.Text = "X";
        this.btnClose.UseVisualStyleBackColor = true;
        this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
        // 
        // lblConnTeste
        // 
        this.lblConnTeste.AutoSize = true;
        this.lblConnTeste.Cursor = Cursors.Hand;
        this.lblConnTeste.Enabled = false;
        this.lblConnTeste.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point);
        this.lblConnTeste.ForeColor = System.Drawing.SystemColors.Highlight;
        this.lblConnTeste.Location = new System.Drawing.Point(1, 45);
        this.lblConnTeste.Name = "lblConnTeste";
        this.lblConnTeste.Size = new System.Drawing.Size(83, 13);
        this.lblConnTeste.TabIndex = 27;
        this.lblConnTeste.Text = "Testar conexão";
        this.lblConnTeste.Click += new System.EventHandler(this.lblConnTeste_Click);
        // 
        // pnlSQLServer
        // 
        this.pnlSQLServer.Controls.Add(this.label1);
        this.pnlSQLServer.Controls.Add(this.lblConnTeste);
        this.pnlSQLServer.Controls.Add(this.txtBoxStrConnection);
        this.pnlSQLServer.Location = new System.Drawing.Point(12, 146);
        this.pnlSQLServer.Name = "pnlSQLServer";
        this.pnlSQLServer.Size = new System.Drawing.Size(339, 74);
        this.pnlSQLServer.TabIndex = 28;
        // 
        // AddEdiProject
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = AutoScaleMode.Dpi;
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(363, 285);
        this.Controls.Add(this.pnlSQLServer);
        this.Controls.Add(this.btnClose);
        this.Controls.Add(this.lblAddEditProject);
        this.Controls.Add(this.btnAdd);
        this.Controls.Add(this.txtBoxProjectName);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.cBoxDatabase);
        this.Controls.Add(this.label2);
        this.FormBorderStyle = FormBorderStyle.None;
        this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon")!;
        this.Name = "AddEdiProject";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "AdicionaProjeto";
        this.pnlSQLServer.ResumeLayout(false);
        this.pnlSQLServer.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}
