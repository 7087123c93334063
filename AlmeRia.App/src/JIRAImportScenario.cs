/*
 * Lets the user pick Cucumber scenarios from a Jira project, in pages of fifty, and copies the
 * selected ones into the local repository tree as feature nodes, each holding a scenario node and
 * its steps. On load it connects with credentials from AppSettingsInfo, fills the project box, and
 * each project choice pages scenario items through JiraService into the list; item text is split
 * at '|' into a feature name and a scenario name. Importing first ensures the folder chain root,
 * Integrações, Jira and project through BuildTreeInDataBase, gathers matching features with
 * CheckIfFeatureExists, then adds copies or replaces them in BuildTreeFeatureAndScenario according
 * to the user's answer. Steps come from text that XRayService downloads, parsed by GetKeywords and
 * GetDescription. The fields existentFeature and featureNodeName carry state between these calls,
 * and ImportScenariosValidation deletes the feature of each failed scenario and refreshes the main
 * screen's tree.
 */
using Atlassian.Jira;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using AlmeRia.App.Commands;
using AlmeRia.App.Extensions;
using AlmeRia.App.Integrations.Jira;
using AlmeRia.App.Integrations.Jira.Xray;
using AlmeRia.App.Models;
using AlmeRia.App.Models.Enums;
using AlmeRia.Data.Infrastructure.Configuration;

namespace AlmeRia.App;

public partial class JIRAImportScenario : Form
{
    private readonly IRepositoryCommand _repositoryCommand;
    private readonly IScenarioCommand _scenarioCommand;
    /// <summary>
    /// Used to prepare an empty repository and to refresh the repository tree after an import.
    /// </summary>
    private readonly MainScreen _mainScreen;

    /// <summary>
    /// Set by LoadJiraInformations and left null when no connection was made, in which case
    /// LoadForm skips loading projects and scenarios.
    /// </summary>
    private Atlassian.Jira.Jira jiraAtlassian;

    /// <summary>
    /// Features in the project folder that match a selected scenario; CheckIfFeatureExists fills
    /// it, BuildTreeFeatureAndScenario reads it, and each import resets it.
    /// </summary>
    List<RepositoryEntity> existentFeature = new List<RepositoryEntity>();
    /// <summary>
    /// One-based page number shown in lblPageCount; SelectPage changes it only when the requested
    /// page returned items.
    /// </summary>
    int currentPage = 1;
    int maxItemsPage = 50;
    /// <summary>
    /// Zero-based offset of the first issue on the current page, moved in steps of maxItemsPage, so
    /// page 3 starts at 100.
    /// </summary>
    int startAt = 0;
    /// <summary>
    /// Node name of the last feature set by BuildTreeFeatureAndScenario, such as feature_12; the
    /// import's catch block pairs it with the scenario that threw so validation can delete it.
    /// </summary>
    string featureNodeName = "";

    public JIRAImportScenario(IRepositoryCommand repositoryCommand,
                              IScenarioCommand scenarioCommand,
                              MainScreen main)
    {
        // Creates the designer controls before any field or handler touches them.
        InitializeComponent();
        _repositoryCommand = repositoryCommand;
        _scenarioCommand = scenarioCommand;
        _mainScreen = main;
    }

    private void btnClose_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void JIRAImportScenario_Load(object sender, EventArgs e)
    {
        LoadForm();
    }


    private void LoadForm()
    {
        // The wait cursor covers the Jira calls below, which block the UI thread until they
        // return.
        Cursor = Cursors.WaitCursor;
        // This call sets jiraAtlassian itself, so the check below reads the field rather than the
        // return value.
        LoadJiraInformations();
        BorderStyleForm();
        if (jiraAtlassian != null)
        {
            LoadJiraProjects();
            LoadJiraIssuesScenarios();
        }
        Cursor = Cursors.Default;
    }

    private void BorderStyleForm()
    {
    }

    private Atlassian.Jira.Jira? LoadJiraInformations()
    {
        // Credentials and URL come from the selected project's Homolog JIRA integration settings.
        string username = AppSettingsInfo.ProjectSelected.Connections.Homolog.Integrations.JIRA.Username;
        string accessKey = AppSettingsInfo.ProjectSelected.Connections.Homolog.Integrations.JIRA.AccessKey;
        string url = AppSettingsInfo.ProjectSelected.Connections.Homolog.Integrations.JIRA.ProjectLink;

        // Loops until a connection succeeds or the user declines a retry; an empty project list
        // ends the loop with no prompt, because result stays None. Without a connection the client
        // is dropped, so the window opens empty.
        while (true)
        {
            bool isConnected = true;
            DialogResult result = DialogResult.None;
            try
            {
                jiraAtlassian = Atlassian.Jira.Jira.CreateRestClient(url,
                                                               username,
                                                               accessKey);
                // Result blocks until the project list arrives; fetching it serves as the
                // connection test.
                var projects = jiraAtlassian.Projects.GetProjectsAsync().Result;
                if (projects == null || projects.Count() <= 0)
                {
                    isConnected = false;
                }
            }
            catch (Exception ex)
            {
                isConnected = false;
                result = MessageBox.Show("Ocorreu uma exceção ao conectar ao Jira. Erro: " + ex.Message, "Mensagem", MessageBoxButtons.RetryCancel, MessageBoxIcon.Information);
            }

            if (!isConnected && result == DialogResult.Retry)
            {
                continue;
            }
            if (!isConnected)
            {
                jiraAtlassian = null;
            }
            break;
        }

        return jiraAtlassian;
    }

    private void LoadJiraProjects()
    {
        JiraService jiraService = new JiraService();
        foreach (Atlassian.Jira.Project project in jiraService.GetProjects(this.jiraAtlassian))
        {
            // Only names are stored; the selected name is later sent to JiraService and used as
            // the project folder's name. The box is sorted, so index 0 is the alphabetically first
            // project.
            this.cBoxProjects.Items.Add(project.Name);
        }
        // Setting the index raises SelectedIndexChanged, which already loads the first page, so
        // LoadForm loads scenarios a second time. A tracker with no projects gives no client, so
        // this is not reached then.
        this.cBoxProjects.SelectedIndex = 0;
    }

    private void LoadJiraIssuesScenarios()
    {
        lblStatusPage.Text = "Aguarde...";
        lstBoxScenarios.Items.Clear();
        JiraService jiraService = new JiraService();

        // Always loads the first page, which the page label then shows.
        startAt = 0;
        // Fetches up to maxItemsPage items for the project named in the box; each item's text is
        // later split at '|' into feature and scenario names.
        var scenarios = jiraService.LoadJiraIssuesScenarios(this.jiraAtlassian, cBoxProjects.Text, startAt, maxItemsPage);

        currentPage = 1;
        if (scenarios.Count > 0)
        {
            foreach (var scenario in scenarios)
            {
                this.lstBoxScenarios.Items.Add(scenario);
            }
            this.lstBoxScenarios.Enabled = true;
            pnlPageControl.Enabled = true;
            // Counts the items in the list, so it shows at most maxItemsPage even when the project
            // has more.
            lblTotalItems.Text = "Total: " + this.lstBoxScenarios.Items.Count.ToString();
        }
        else
        {
            // A message line replaces the list, and disabling the list and paging keeps select-all
            // and the import from picking it up.
            this.lstBoxScenarios.Items.Add("\uFEFFNão foram encontrados cenários do Cucumber");
            this.lstBoxScenarios.Enabled = false;
            pnlPageControl.Enabled = false;
            lblTotalItems.Text = "Total: 0";
        }
        lblPageCount.Text = currentPage.ToString();
        lblStatusPage.Text = "";
    }

    private void btnJIRAImportScenarios_Click(object sender, EventArgs e)
    {
        Cursor = Cursors.WaitCursor;
        // With nothing selected, the click only flips the cursor.
        if (this.lstBoxScenarios.SelectedItems.Count > 0)
        {
            ImportScenariosSelected();
        }
        Cursor = Cursors.Default;
    }

    private void ImportScenariosSelected()
    {
        // One entry per scenario built: whether its steps hold Given, When and Then, and its
        // feature node name, which ImportScenariosValidation deletes on failure.
        List<(bool? IsSucess, string NodeName)> isPassedItens = new List<(bool?, string)>();
        // Full item texts of failed scenarios; only the feature part before '|' reaches the
        // message.
        List<string> scenariosFailed = new List<string>();
        string currentScenario = "";
        RepositoryEntity? entitiesXRayTest = null;
        try
        {
            var selectedItens = lstBoxScenarios.SelectedItems;
            var result = DialogResult.None;
            // Resetting these shared fields keeps the results of an earlier import, or of the
            // recursive rerun below, out of this one.
            existentFeature = new List<RepositoryEntity>();
            featureNodeName = "";

            if (selectedItens.Count > 0)
            {
                // Returns the project folder, creating any missing folder on the way; its children
                // are the features checked next.
                entitiesXRayTest = BuildTreeInDataBase();

                foreach (var item in selectedItens)
                {
                    currentScenario = item.ToString();
                    // Only collects matches into existentFeature; nothing is written to the
                    // repository yet.
                    CheckIfFeatureExists(currentScenario, entitiesXRayTest);
                }
            }

            if (existentFeature.Count > 0)
            {
                string existentFeatureMsg = "Algumas features já estão importadas: ";
                foreach (var itemMsg in existentFeature)
                {
                    existentFeatureMsg = existentFeatureMsg + itemMsg.Name.Trim() + ", ";
                }

                // Drops the trailing comma and space left by the loop.
                existentFeatureMsg = existentFeatureMsg.Substring(0, existentFeatureMsg.Length - 2);
                existentFeatureMsg += ". Gostaria de substitui-los?";

                // Yes replaces matching features, No adds new features named with a _Novo suffix,
                // and Cancel builds nothing.
                result = MessageBox.Show(existentFeatureMsg,
                                         "Mensagem",
                                         MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.No)
                {
                    foreach (var item in selectedItens)
                    {
                        currentScenario = item.ToString();
                        // The returned plain bool widens to bool?, so false marks a scenario whose
                        // steps lack Given, When or Then.
                        isPassedItens.Add(this.BuildTreeFeatureAndScenario(currentScenario, entitiesXRayTest));
                        if (isPassedItens.LastOrDefault().IsSucess == false)
                        {
                            scenariosFailed.Add(currentScenario);
                        }
                    }
                }
                else if (result == DialogResult.Yes)
                {
                    foreach (var item in selectedItens)
                    {
                        currentScenario = item.ToString();
                        // Passing true makes BuildTreeFeatureAndScenario delete the matching
                        // feature and build it again under the same name.
                        isPassedItens.Add(this.BuildTreeFeatureAndScenario(currentScenario, entitiesXRayTest, true));
                        if (isPassedItens.LastOrDefault().IsSucess == false)
                        {
                            scenariosFailed.Add(currentScenario);
                        }
                    }
                }
            }
            else
            {
                foreach (var item in selectedItens)
                {
                    currentScenario = item.ToString();
                    // No selected item matched an existing feature, so each feature is created
                    // under its plain name.
                    isPassedItens.Add(this.BuildTreeFeatureAndScenario(currentScenario, entitiesXRayTest));
                    if (isPassedItens.LastOrDefault().IsSucess == false)
                    {
                        scenariosFailed.Add(currentScenario);
                    }
                }
            }

            (bool isSucess, string message) importValidation = this.ImportScenariosValidation(scenariosFailed, isPassedItens);

            // Validation still runs after Cancel, with empty lists, so only the tree refresh
            // happens and no dialog is shown.
            if (result != DialogResult.Cancel)
            {
                if (importValidation.isSucess)
                {
                    MessageBox.Show("Cenários importados com sucesso!", "Mensagem", MessageBoxButtons.OK);
                }
                else
                {
                    MessageBox.Show("Houve um problema ao importar o(s) cenário(s): " + importValidation.message, "Mensagem", MessageBoxButtons.OK);
                }
            }
        }
        catch (Exception ex)
        {
            // An empty currentScenario means the error came before any selected item was read, so
            // nothing is recorded.
            if (!string.IsNullOrEmpty(currentScenario))
            {
                // Records the scenario that threw as failed, paired with featureNodeName, the last
                // feature node set by BuildTreeFeatureAndScenario, so validation deletes that
                // node.
                isPassedItens.Add((false, featureNodeName));
                if (isPassedItens.LastOrDefault().IsSucess == false)
                {
                    scenariosFailed.Add(currentScenario);
                }
            }

            (bool isSucess, string message) importValidation = this.ImportScenariosValidation(scenariosFailed, isPassedItens);
            if (!importValidation.isSucess)
            {
                // A download marked Unauthorized reopens the integration settings and then reruns
                // the whole import recursively; any other error is shown below.
                if (ex.Data.Contains("ScenarioContentDownload"))
                {
                    if (ex.Data["ScenarioContentDownload"].ToString() == "Unauthorized")
                    {
                        using AddEditIntegrations addEditIntegrations = new AddEditIntegrations();
                        addEditIntegrations.Add(false);
                        // The rerun reads the same list selection; features that were built before
                        // the error remain and are now found by CheckIfFeatureExists, so the
                        // replace prompt appears for them.
                        ImportScenariosSelected();
                        return;
                    }
                }

                MessageBox.Show("Houve um problema ao importar o(s) cenário(s): " + importValidation.message, "Mensagem", MessageBoxButtons.OK);
            }
            else
            {
                MessageBox.Show("Cenários importados com sucesso!", "Mensagem", MessageBoxButtons.OK);
            }
        }

    }

    /// <summary>
    /// Returns false with the comma-joined feature names of failed scenarios, or true with an empty
    /// message. Example: failed items "ALM-1|Login" and "ALM-2|Logout" give (false, "ALM-1,ALM-2").
    /// </summary>
    private (bool isSucess, string message) ImportScenariosValidation(List<string> _scenariosFailed, List<(bool? IsSucess, string NodeName)> _isPassedItens)
    {
        string message = "";
        foreach (var item in _scenariosFailed)
        {
            var split = item.Split('|');
            message = message + split[0].Trim() + ",";
        }
        if (!string.IsNullOrEmpty(message))
        {
            message = message.Substring(0, message.Length - 1);
        }

        foreach (var item in _isPassedItens)
        {
            // A failure before any feature of this run was made has no node to delete.
            if (item.IsSucess == false && !string.IsNullOrEmpty(item.NodeName))
            {
                // Removes the failed scenario's feature node by its name, such as feature_12.
                _repositoryCommand.DeleteEntity(item.NodeName);
            }
        }
        // Refreshes after the deletions, so the tree shows only the nodes that remain.
        _mainScreen.InitializeRepositoryNodes();

        if (!string.IsNullOrEmpty(message))
        {
            return (false, message);
        }
        return (true, message);
    }

    /// <summary>
    /// Finds or creates the folder chain root, Integrações, Jira and a folder named after the
    /// selected project, and returns that project folder with its children loaded. Folder node
    /// names are "folder_" plus the entity Id, so a root with Id 1 is folder_1. With no entities or
    /// no root it returns a blank entity.
    /// </summary>
    private RepositoryEntity? BuildTreeInDataBase()
    {
        var entities = _repositoryCommand.InitializeRepository();
        bool updateName = false;
        RepositoryEntity root = new RepositoryEntity();
        RepositoryEntity? folderIntegration = null;
        RepositoryEntity? folderJira = null;
        RepositoryEntity? folderProject = null;
        if (entities.Count <= 0)
        {
            // Atualiza para o componentes reconhecerem a base de dados
            _mainScreen.InitializeRepositoryButton();
        }
        // Read again so entities made by InitializeRepositoryButton are seen.
        entities = _repositoryCommand.InitializeRepository();
        if (entities.Count > 0)
        {
            foreach (var item in entities)
            {
                // Only the first root found is used; the loop stops there.
                if (item.IsRoot)
                {
                    var nodeUniqueName = "folder_" + item.Id.ToString();
                    root = _repositoryCommand.GetEntity(nodeUniqueName)!;
                    root.Children = _repositoryCommand.GetChildren(nodeUniqueName)!;
                    // A root whose name contains "nova pasta" in any letter case is renamed to
                    // AlmeRia; the root object read above keeps its old name.
                    if (root.Name.ToLower().Contains("nova pasta"))
                    {
                        _repositoryCommand.UpdateEntityInformation(nodeUniqueName, "AlmeRia");
                    }
                    updateName = true;
                    break;
                }
            }
            if (updateName)
            {
                var rootUniqueName = "folder_" + root.Id.ToString();
                if (root.Children.Count > 0)
                {
                    foreach (var item in root.Children)
                    {
                        // Matched by exact name; if several children share it, the last one wins
                        // because the loop does not stop.
                        if (item.Name == "Integrações")
                        {
                            var folderIntegrationUniqueName = "folder_" + item.Id.ToString();
                            folderIntegration = _repositoryCommand.GetEntity(folderIntegrationUniqueName)!;
                            folderIntegration.Children = _repositoryCommand.GetChildren(folderIntegrationUniqueName)!;
                        }
                    }
                }

                if (folderIntegration == null)
                {
                    // Created directly under the root when no child has that name.
                    folderIntegration = _repositoryCommand
                        .AddNewEntity(RepositoryEntityTypes.Folder, "Integrações", rootUniqueName);
                }

                if (folderIntegration.Children.Count > 0)
                {
                    foreach (var item in folderIntegration.Children)
                    {
                        if (item.Name == "Jira")
                        {
                            var folderJiraUniqueName = "folder_" + item.Id.ToString();
                            folderJira = _repositoryCommand.GetEntity(folderJiraUniqueName)!;
                            folderJira.Children = _repositoryCommand.GetChildren(folderJiraUniqueName)!;
                        }
                    }
                }
                {
                    var folderIntegrationUniqueName = "folder_" + folderIntegration.Id.ToString();
                    if (folderJira == null)
                    {
                        folderJira = _repositoryCommand.AddNewEntity(RepositoryEntityTypes.Folder, "Jira", folderIntegrationUniqueName);
                    }

                    if (folderJira.Children.Count > 0)
                    {
                        foreach (var item in folderJira.Children)
                        {
                            // The project folder is matched on the trimmed name in the project
                            // box, so switching projects before an import changes the target
                            // folder.
                            if (item.Name == cBoxProjects.Text.Trim())
                            {
                                var folderProjectUniqueName = "folder_" + item.Id.ToString();
                                folderProject = _repositoryCommand.GetEntity(folderProjectUniqueName)!;
                                folderProject.Children = _repositoryCommand.GetChildren(folderProjectUniqueName)!;
                            }
                        }
                    }

                    {
                        var folderJiraUniqueName = "folder_" + folderJira.Id.ToString();
                        if (folderProject == null)
                        {
                            folderProject = _repositoryCommand.AddNewEntity(RepositoryEntityTypes.Folder, cBoxProjects.Text.Trim(), folderJiraUniqueName);
                        }
                        // The project folder is the parent of every feature this import creates.
                        return folderProject;
                    }
                }
            }
        }

        return new RepositoryEntity();
    }

    /// <summary>
    /// Creates a feature node and one scenario node under the project folder for a
    /// "feature|scenario" item, fills the steps and returns whether they hold Given, When and Then,
    /// with the feature's node name. The name is stored in featureNodeName before the steps are
    /// built, so an exception there can still be traced to it.
    /// </summary>
    private (bool isSucess, string nodeFeatureName) BuildTreeFeatureAndScenario(string scenario, RepositoryEntity entity, bool replaceExistent = false)
    {
        // An item without '|' throws at scenarios[1] after the feature node is made; the import's
        // catch then deletes that node through featureNodeName.
        var scenarios = scenario.Split('|');
        bool processPassed = false;
        string entitiesFeatureNodeName = "";
        RepositoryEntity entitiesScenario;
        RepositoryEntity? existentFeatureToCompare = null;
        if (existentFeature != null && existentFeature.Count > 0)
        {
            // Matches the same name or its "_Novo" copies, so "ALM-1" does not match "ALM-12";
            // the highest Id wins.
            existentFeatureToCompare = existentFeature.Where(p => p.Name.Trim() == scenarios[0].Trim() || p.Name.Trim().StartsWith(scenarios[0].Trim() + "_Novo")).OrderByDescending(p => p.Id).FirstOrDefault();
        }

        if (!replaceExistent)
        {
            entitiesFeatureNodeName = "folder_" + entity.Id.ToString();
            string featureName = "";
            // A plain name when nothing matched; otherwise the matched name plus _Novo, so a match
            // named ALM-1_Novo gives ALM-1_Novo_Novo.
            if (existentFeatureToCompare == null)
            {
                featureName = scenarios[0].Trim();
            }
            else
            {
                featureName = $"{existentFeatureToCompare.Name}_Novo";
            }

            // Cria a pasta a feauture
            var entitiesFeature = _repositoryCommand.AddNewEntity(RepositoryEntityTypes.Feature, featureName, entitiesFeatureNodeName);
            featureNodeName = "feature_" + entitiesFeature.Id.ToString();

            entitiesScenario = _repositoryCommand.AddNewEntity(RepositoryEntityTypes.Scenario, scenarios[1].Trim(), featureNodeName);
            // Steps are written under the new scenario node; the result only reports whether
            // Given, When and Then are present.
            processPassed = BuildScenarios(scenarios[0], entitiesScenario);

        }
        else
        {
            if (existentFeatureToCompare != null)
            {
                entitiesFeatureNodeName = "folder_" + entity.Id.ToString();
                featureNodeName = "feature_" + existentFeatureToCompare.Id.ToString();
                // The old feature is deleted before the new one is made; featureNodeName still
                // names the old node here.
                _repositoryCommand.DeleteEntity(featureNodeName);

                // Recreated under the same parent with the old name, so a later
                // CheckIfFeatureExists matches it again.
                var entitiesFeature = _repositoryCommand.AddNewEntity(RepositoryEntityTypes.Feature, existentFeatureToCompare.Name.Trim(), entitiesFeatureNodeName);
                // featureNodeName now names the new feature, so a later failure deletes it.
                featureNodeName = entitiesFeature.UniqueName;
                entitiesScenario = _repositoryCommand.AddNewEntity(RepositoryEntityTypes.Scenario, scenarios[1].Trim(), entitiesFeature.UniqueName);
            }
            else
            {
                // Replace was chosen but this item has no match, so it is created as on a first
                // import.
                entitiesFeatureNodeName = "folder_" + entity.Id.ToString();
                // Cria a pasta a feauture
                var entitiesFeature = _repositoryCommand.AddNewEntity(RepositoryEntityTypes.Feature, scenarios[0].Trim(), entitiesFeatureNodeName);
                featureNodeName = "feature_" + entitiesFeature.Id.ToString();
                entitiesScenario = _repositoryCommand.AddNewEntity(RepositoryEntityTypes.Scenario, scenarios[1].Trim(), featureNodeName);
            }

            processPassed = BuildScenarios(scenarios[0].Trim(), entitiesScenario);
        }

        return (processPassed, featureNodeName);
    }

    /// <summary>
    /// Adds to existentFeature the project-folder child that matches the item's feature part, with
    /// that child's own children loaded. One entry is added per matching selected item, so two
    /// scenarios of one feature add that feature twice.
    /// </summary>
    private void CheckIfFeatureExists(string scenario, RepositoryEntity entity)
    {
        var scenarios = scenario.Split('|');
        // Same name-and-highest-Id rule as BuildTreeFeatureAndScenario, so both methods pick the
        // same feature.
        RepositoryEntity? entityToCompare = entity.Children.Where(feature => feature.Name.Trim() == scenarios[0].Trim() || feature.Name.Trim().StartsWith(scenarios[0].Trim() + "_Novo")).OrderByDescending(p => p.Id).FirstOrDefault();
        if (entityToCompare != null)
        {
            entityToCompare.Children = _repositoryCommand.GetChildren(entityToCompare.UniqueName)!;
            existentFeature.Add(entityToCompare);
        }
    }

    /// <summary>
    /// Downloads the scenario text for the feature key through XRayService, turns each keyword line
    /// and its continuation lines into a numbered step under scenario_&lt;Id&gt;, and returns
    /// whether the text holds Given, When and Then.
    /// </summary>
    private bool BuildScenarios(string scenario, RepositoryEntity scenarioNode)
    {
        XRayService xRayService = new XRayService();
        // Only the first returned entry is used.
        var infoParent = xRayService.GetScenariosByProject(scenario).FirstOrDefault();

        var scenarioUniqueName = "scenario_" + scenarioNode.Id.ToString();

        var count = 0;
        // i can jump forward inside the loop: GetDescription moves it past the continuation lines
        // it consumed.
        for (int i = 0; i < infoParent.ContentDownloaded.Count; i++)
        {
            var lineContent = infoParent.ContentDownloaded[i];
            var keyWord = this.GetKeywords(ref lineContent);
            // Writes the bracketed form back so the checks after the loop also see lines that had
            // plain keywords.
            infoParent.ContentDownloaded[i] = lineContent;

            var description = this.GetDescription(infoParent.ContentDownloaded, ref i);
            // Lines without a keyword, or with a keyword but no text, add no step.
            if (!string.IsNullOrEmpty(keyWord) && !string.IsNullOrEmpty(description))
            {
                // Step types: Dado 1, E 2, Quando 3, Então 4; any other bracketed word keeps 0.
                int step = 0;
                if (keyWord.Equals("Dado"))
                {
                    step = 1;
                }
                if (keyWord.Equals("E"))
                {
                    step = 2;
                }
                if (keyWord.Equals("Quando"))
                {
                    step = 3;
                }
                if (keyWord.Equals("Então"))
                {
                    step = 4;
                }
                // count rises only when a step is added, so positions run 0, 1, 2 without gaps.
                _scenarioCommand.AddStepWithDescriptionIntegration(scenarioUniqueName, count, description, step);
                count++;
            }
        }

        // Checked on the rewritten lines, so bracketed and plain keywords both count; the steps
        // are already saved when this returns false, and the caller's validation then deletes the
        // feature.
        bool hasRequiredInformation = infoParent.ContentDownloaded.Where(p => p.Contains("[Given]") || p.Contains("[Dado]")).Any();
        hasRequiredInformation = hasRequiredInformation && infoParent.ContentDownloaded.Where(p => p.Contains("[When]") || p.Contains("[Quando]")).Any();
        hasRequiredInformation = hasRequiredInformation && infoParent.ContentDownloaded.Where(p => p.Contains("[Then]") || p.Contains("[Então]")).Any();

        return hasRequiredInformation;
    }



    /// <summary>
    /// Returns the step keyword of a line and may rewrite the line. A bracketed word is taken as
    /// is; otherwise Dado, E, Quando or Então after two tabs is bracketed in place. Example:
    /// "\t\tDado que abro" becomes "\t\t[Dado] que abro", the text up to the first space is
    /// "\t\t[Dado]", and stripping tabs and brackets leaves Dado. With translateKeyWord, English
    /// keywords map to Portuguese and others pass through unchanged.
    /// </summary>
    private string GetKeywords(ref string line, bool translateKeyWord = true)
    {
        string keyword = "";
        if (line.Contains("[") && line.Contains("]"))
        {
            // Uses GetBetween on "[" and "]", so any bracketed text counts, not only step
            // keywords.
            keyword = line.GetBetween("[", "]");
        }
        else
        {
            bool replaced = false;
            if (line.Length > 5)
            {
                // Plain keywords are recognised only after two tabs, and only that occurrence is
                // bracketed, so the same word inside the step text stays as it is.
                if (line.Contains("\t\tDado"))
                {
                    replaced = true;
                    line = line.Replace("\t\tDado", "\t\t[Dado]");
                }
                // The trailing space keeps E from matching the start of Então.
                if (line.Contains("\t\tE "))
                {
                    replaced = true;
                    line = line.Replace("\t\tE ", "\t\t[E] ");
                }
                if (line.Contains("\t\tQuando"))
                {
                    replaced = true;
                    line = line.Replace("\t\tQuando", "\t\t[Quando]");
                }
                if (line.Contains("\t\tEntão"))
                {
                    replaced = true;
                    line = line.Replace("\t\tEntão", "\t\t[Então]");
                }
                if (replaced)
                {
                    keyword = line.Substring(0, line.IndexOf(' '));
                    keyword = keyword.Replace("\n", "")
                                     .Replace("\t", "")
                                     .Replace("\r", "")
                                     .Replace("[", "")
                                     .Replace("]", "");
                }
            }
        }
        if (translateKeyWord)
        {
            switch (keyword)
            {
                case "Given":
                case "Dado":
                    keyword = "Dado";
                    break;
                case "And":
                case "E":
                    keyword = "E";
                    break;
                case "When":
                case "Quando":
                    keyword = "Quando";
                    break;
                case "Then":
                case "Então":
                    keyword = "Então";
                    break;
                default:
                    break;
            }
        }

        return keyword;
    }

    /// <summary>
    /// Returns the text after the keyword of line[lineIndex] plus every following line up to the
    /// next bracketed one, with tabs and line breaks removed, and moves lineIndex to the last line
    /// it consumed. Example: "\t\t[Given] a user", "\t\tas admin", "\t\t[When] x" at index 0 gives
    /// "a useras admin" and sets lineIndex to 1, so the caller's i++ lands on the When line.
    /// </summary>
    private string GetDescription(List<string> line, ref int lineIndex)
    {
        string text = line[lineIndex];
        // Untranslated, so the bracket text removed below matches what is actually in the line,
        // such as [Given].
        string keyword = GetKeywords(ref text, false);
        var description = "";
        if (!string.IsNullOrEmpty(keyword))
        {
            keyword = "[" + keyword + "]";
            description = line[lineIndex].Replace(keyword, "");
            // Pega as descrições especiais com quebra de linha
            for (int j = lineIndex; j < line.Count; j++)
            {
                if (j + 1 < line.Count)
                {
                    string temp = line[j + 1];
                    // Rewrites the next line in the list too, so a plain keyword line becomes
                    // bracketed and ends the description.
                    GetKeywords(ref temp, false);
                    line[j + 1] = temp;
                    if (line[j + 1].Contains('[') && line[j + 1].Contains(']') && !string.IsNullOrEmpty(line[j + 1]))
                    {
                        break;
                    }
                    else
                    {
                        description += line[j + 1];
                        lineIndex = j + 1;
                    }
                }
            }
        }

        description = description.Replace("\n", "")
                                 .Replace("\t", "")
                                 .Replace("\r", "");
        description = description.Trim();
        return description;
    }

    /// <summary>
    /// The form has no system border, so a one-pixel solid frame is drawn around the client area on
    /// each repaint.
    /// </summary>
    private void JIRAImportScenario_Paint(object sender, PaintEventArgs e)
    {
        ControlPaint.DrawBorder(e.Graphics, base.ClientRectangle,
        Color.FromArgb(95, 132, 184), ButtonBorderStyle.Solid);
    }

    /// <summary>
    /// Raised by the user and by LoadJiraProjects; each run returns to page 1 and clears the
    /// selection.
    /// </summary>
    private void cBoxProjects_SelectedIndexChanged(object sender, EventArgs e)
    {
        Cursor = Cursors.WaitCursor;
        LoadJiraIssuesScenarios();
        Cursor = Cursors.Default;
    }

    private void lblSelectAll_Click(object sender, EventArgs e)
    {
        // Skipped while the list only holds the no-scenarios message.
        if (this.lstBoxScenarios.Enabled)
        {
            SelectAndUnselectAllItems(true);
        }
    }

    /// <summary>
    /// The list uses MultiSimple selection, so each item is set on its own without clearing the
    /// others.
    /// </summary>
    private void SelectAndUnselectAllItems(bool isSelect)
    {
        for (int i = 0; i < this.lstBoxScenarios.Items.Count; i++)
        {
            this.lstBoxScenarios.SetSelected(i, isSelect);
        }
    }

    private void lblUnselectAll_Click(object sender, EventArgs e)
    {
        if (this.lstBoxScenarios.Enabled)
        {
            SelectAndUnselectAllItems(false);
        }
    }

    private void lblPageNext_Click(object sender, EventArgs e)
    {
        SelectPage(true);
    }

    /// <summary>
    /// Moves one page forward or back by maxItemsPage items; the list is replaced only when the
    /// target page has items, which drops the current selection. Example: on page 2 with startAt
    /// 50, Next fetches from 100, and an empty result returns startAt to 50 while the page stays 2.
    /// </summary>
    private void SelectPage(bool isNext)
    {
        Cursor = Cursors.WaitCursor;
        lblStatusPage.Text = "Aguarde...";
        JiraService jiraService = new JiraService();
        if (isNext)
        {
            startAt += maxItemsPage;
            var scenarios = jiraService.LoadJiraIssuesScenarios(this.jiraAtlassian, cBoxProjects.Text, startAt, maxItemsPage);
            if (scenarios.Count > 0)
            {
                this.lstBoxScenarios.Items.Clear();
                foreach (var scenario in scenarios)
                {
                    this.lstBoxScenarios.Items.Add(scenario);
                }
                currentPage += 1;
            }
            else
            {
                startAt -= maxItemsPage;
            }
            lblPageCount.Text = currentPage.ToString();
        }
        else
        {
            // Back does nothing on the first page, where startAt is 0.
            if (startAt > 0)
            {
                startAt -= maxItemsPage;
                var scenarios = jiraService.LoadJiraIssuesScenarios(this.jiraAtlassian, cBoxProjects.Text, startAt, maxItemsPage);
                if (scenarios.Count > 0)
                {
                    this.lstBoxScenarios.Items.Clear();
                    foreach (var scenario in scenarios)
                    {
                        this.lstBoxScenarios.Items.Add(scenario);
                    }
                    currentPage -= 1;
                }
                lblPageCount.Text = currentPage.ToString();
            }
        }
        Cursor = Cursors.Default;
        lblStatusPage.Text = "";
    }

    private void lblPageBack_Click(object sender, EventArgs e)
    {
        SelectPage(false);
    }
}
