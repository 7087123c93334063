using AlmeRia.App.Commands;
using AlmeRia.App.Exporter;
using AlmeRia.App.Extensions;
using AlmeRia.App.Models;
using AlmeRia.App.Models.Enums;
using AlmeRia.App.Navigation;
using AlmeRia.Data.Application;
using AlmeRia.Data.Hardware.Services;
using AlmeRia.Data.Infrastructure.Configuration;
using AlmeRia.Data.Licensing.Services;
using AlmeRia.Data.Models;
using AlmeRia.Domain.Entities;

namespace AlmeRia.App
{
    /// <summary>
    /// The main window: the repository tree of folders, features and scenarios, the selected
    /// scenario's steps and executions, and the bar with the JIRA import, the integration settings
    /// and the trial state.
    /// </summary>
    public partial class MainScreen : Form, IFormRefreshCallback, IMessagesShow
    {
        private static readonly Dictionary<ExecutionStepStatus, string> StatusTexts = new Dictionary<ExecutionStepStatus, string>
        {
            { ExecutionStepStatus.Undefined, "Pendente" },
            { ExecutionStepStatus.Passed, "Passou" },
            { ExecutionStepStatus.Fail, "Falhou" },
            { ExecutionStepStatus.NotExecuted, "Não executado" }
        };

        private readonly IRepositoryCommand _repositoryCommand;
        private readonly IScenarioCommand _scenarioCommand;
        private readonly LicenseManager _licenseManager;
        private readonly ITrialApplication _trialApplication;
        private readonly IAlmeRiaConfiguration _configuration;

        private IList<KeyWord> _keyWords = new List<KeyWord>();
        private IList<DataGridViewColumn> _variableColumns = new List<DataGridViewColumn>();
        /// <summary>
        /// The node whose name and description the fields show; edits are saved to it.
        /// </summary>
        private TreeNode? _shownNode;
        private Scenario? _selectedScenario;
        private bool _loading;
        private bool _renaming;

        public MainScreen(IRepositoryCommand repositoryCommand, IScenarioCommand scenarioCommand, LicenseManager licenseManager,
                          ITrialApplication trialApplication, IAlmeRiaConfiguration configuration)
        {
            _repositoryCommand = repositoryCommand;
            _scenarioCommand = scenarioCommand;
            _licenseManager = licenseManager;
            _trialApplication = trialApplication;
            _configuration = configuration;
            InitializeComponent();
        }

        #region Form
        private void MainScreen_Load(object sender, EventArgs e)
        {
            Text = "AlmeRia - " + AppSettingsInfo.ProjectSelected?.NameProject;
            _licenseManager.TrialUsageChanged += LicenseManager_Changed;
            _licenseManager.LicenseChanged += LicenseManager_Changed;
            Run(() =>
            {
                InitializeRepositoryNodes();
                RefreshTrialState();
            });
        }

        private void MainScreen_FormClosed(object sender, FormClosedEventArgs e)
        {
            _licenseManager.TrialUsageChanged -= LicenseManager_Changed;
            _licenseManager.LicenseChanged -= LicenseManager_Changed;
        }

        private void LicenseManager_Changed(object sender, EventArgs e)
        {
            RefreshTrialState();
        }

        public void RefreshForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(RefreshForm));
                return;
            }
            Run(() =>
            {
                InitializeRepositoryNodes();
                RefreshTrialState();
            });
            if (!Visible)
                Show();
        }

        /// <summary>
        /// Scenarios created out of the trial's maximum, or the licence's state.
        /// </summary>
        private void RefreshTrialState()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(RefreshTrialState));
                return;
            }
            if (_licenseManager.IsTrial)
            {
                lblTrialState.Text = $"Modo Trial: {_trialApplication.GetScenariosCount()} de " +
                                     $"{_trialApplication.GetMaxScenariosForMachine(MachineInfo.GetMachineId())} cenários criados";
            }
            else
            {
                lblTrialState.Text = _licenseManager.CurrentLicense.IsActive
                    ? $"Licença válida até {_licenseManager.CurrentLicense.ExpirationDate.ToLocalTime():dd/MM/yyyy}"
                    : "Licença inativa";
            }
        }

        private void btnImportJira_Click(object sender, EventArgs e)
        {
            Run(() =>
            {
                using (var importScenario = new JIRAImportScenario(_repositoryCommand, _scenarioCommand, this))
                {
                    importScenario.ShowDialog();
                }
                InitializeRepositoryNodes();
                RefreshTrialState();
            });
        }

        private void btnIntegration_Click(object sender, EventArgs e)
        {
            Run(() =>
            {
                using var integrations = new AddEditIntegrations();
                integrations.ShowDialog();
            });
        }
        #endregion

        #region Repository tree
        /// <summary>
        /// Loads the root folders and everything beneath them; on an empty repository the button
        /// that creates the root folder is shown.
        /// </summary>
        public void InitializeRepositoryNodes()
        {
            treeRepository.BeginUpdate();
            treeRepository.Nodes.Clear();
            foreach (var entity in _repositoryCommand.InitializeRepository())
            {
                treeRepository.Nodes.Add(CreateNode(entity));
            }
            treeRepository.ExpandAll();
            treeRepository.EndUpdate();
            btnInitializeRepository.Visible = treeRepository.Nodes.Count == 0;
            // The rebuilt tree has nothing selected; Mono's SelectedNode still names a removed node.
            ShowEntity(null);
        }

        public void InitializeRepositoryButton()
        {
            Run(() =>
            {
                _repositoryCommand.AddNewEntity(RepositoryEntityTypes.Folder, null, null, true);
                InitializeRepositoryNodes();
            });
        }

        private void btnInitializeRepository_Click(object sender, EventArgs e)
        {
            InitializeRepositoryButton();
        }

        private TreeNode CreateNode(RepositoryEntity entity)
        {
            var node = new TreeNode(entity.Name) { Name = entity.UniqueName };
            if (entity.Type != RepositoryEntityTypes.Scenario)
            {
                foreach (var child in _repositoryCommand.GetChildren(entity.UniqueName))
                {
                    node.Nodes.Add(CreateNode(child));
                }
            }
            return node;
        }

        private void treeRepository_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            treeRepository.SelectedNode = e.Node;
            Run(() =>
            {
                var menu = BuildNodeMenu(e.Node);
                // Disposed once its item has run; Mono's finalizer of an undisposed menu fails.
                menu.Closed += (s, args) => BeginInvoke(new Action(menu.Dispose));
                menu.Show(treeRepository, e.Location);
            });
        }

        /// <summary>
        /// The node's menu, from the actions its type allows.
        /// </summary>
        private ContextMenuStrip BuildNodeMenu(TreeNode node)
        {
            var menu = new ContextMenuStrip();
            foreach (var option in _repositoryCommand.GetEntityOptions(node.Name))
            {
                switch (option.Key)
                {
                    case RepositoryEntityActions.Add:
                        foreach (var entityType in option.Value)
                        {
                            menu.Items.Add("Adicionar " + EntityTypeText(entityType), null, (s, e) => Run(() => AddEntity(node, entityType)));
                        }
                        break;
                    case RepositoryEntityActions.Change:
                        menu.Items.Add("Renomear", null, (s, e) =>
                        {
                            _renaming = true;
                            node.BeginEdit();
                        });
                        break;
                    case RepositoryEntityActions.Remove:
                        menu.Items.Add("Excluir", null, (s, e) => Run(() => RemoveEntity(node)));
                        break;
                    case RepositoryEntityActions.GenerateEvidence:
                        menu.Items.Add("Gerar evidências", null, (s, e) => Run(() => GenerateEvidence(node)));
                        break;
                    case RepositoryEntityActions.GenerateGherkin:
                        menu.Items.Add("Gerar Gherkin", null, (s, e) => Run(() => GenerateGherkin(node)));
                        break;
                }
            }
            return menu;
        }

        private static string EntityTypeText(RepositoryEntityTypes entityType)
        {
            switch (entityType)
            {
                case RepositoryEntityTypes.Folder: return "pasta";
                case RepositoryEntityTypes.Feature: return "feature";
                default: return "cenário";
            }
        }

        /// <summary>
        /// A null entity means the trial refused a new scenario; the licence window has said why.
        /// </summary>
        private void AddEntity(TreeNode parent, RepositoryEntityTypes entityType)
        {
            var entity = _repositoryCommand.AddNewEntity(entityType, null, parent.Name);
            if (entity == null)
                return;
            var node = CreateNode(entity);
            parent.Nodes.Add(node);
            parent.Expand();
            treeRepository.SelectedNode = node;
            RefreshTrialState();
        }

        private void RemoveEntity(TreeNode node)
        {
            if (MessageBox.Show($"Deseja excluir \"{node.Text}\" e tudo o que estiver dentro?", "Aviso", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;
            // Removing the node moves the selection; nothing must be saved to the deleted entity then.
            _shownNode = null;
            _repositoryCommand.DeleteEntity(node.Name);
            node.Remove();
            btnInitializeRepository.Visible = treeRepository.Nodes.Count == 0;
            ShowEntity(treeRepository.SelectedNode);
            RefreshTrialState();
        }

        private void treeRepository_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Only the menu's "Renomear" edits a node's text in place.
            e.CancelEdit = !_renaming;
        }

        private void treeRepository_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            _renaming = false;
            if (string.IsNullOrWhiteSpace(e.Label))
            {
                e.CancelEdit = true;
                return;
            }
            Run(() => _repositoryCommand.UpdateEntityInformation(e.Node.Name, e.Label.Trim()));
        }

        private void GenerateEvidence(TreeNode node)
        {
            var featuresId = _repositoryCommand.GetFeaturesIdFromEntity(node.Name);
            var folder = NewReportFolder("Evidencias");
            Cursor = Cursors.WaitCursor;
            _scenarioCommand.ExportEvidences(featuresId, folder);
            Cursor = Cursors.Default;
            ShowMessage($"Relatório de evidências gerado em:{Environment.NewLine}{Path.Combine(folder, "index.html")}");
        }

        private void GenerateGherkin(TreeNode node)
        {
            var folder = NewReportFolder("Gherkin");
            var keyWords = _scenarioCommand.GetKeyWords();
            foreach (var featureId in _repositoryCommand.GetFeaturesIdFromEntity(node.Name))
            {
                var feature = _repositoryCommand.GetFeatureById(featureId);
                var scenarios = _scenarioCommand.GetScenarios(featureId).ToList();
                var steps = scenarios.SelectMany(scenario => _scenarioCommand.GetSteps(scenario.Id)).ToList();
                var fileName = string.Join("_", feature.Name.Split(Path.GetInvalidFileNameChars())) + ".feature";
                File.WriteAllText(Path.Combine(folder, fileName), new GherkinExporter().Export(feature, scenarios, steps, keyWords, _scenarioCommand));
            }
            ShowMessage($"Arquivos .feature gerados em:{Environment.NewLine}{folder}");
        }

        /// <summary>
        /// A new folder under AppSettings.ReportsPath, named by its kind and the moment.
        /// </summary>
        private string NewReportFolder(string kind)
        {
            var folder = Path.GetFullPath(Path.Combine(_configuration.AppSettings.ReportsPath, $"{kind}_{DateTime.Now:yyyyMMdd_HHmmss}"));
            Directory.CreateDirectory(folder);
            return folder;
        }
        #endregion

        #region Selected entity
        private void treeRepository_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            SaveEntityInformation();
        }

        private void treeRepository_AfterSelect(object sender, TreeViewEventArgs e)
        {
            Run(() => ShowEntity(e.Node));
        }

        /// <summary>
        /// A feature shows its name and description; a scenario its name, steps and executions.
        /// </summary>
        private void ShowEntity(TreeNode? node)
        {
            _loading = true;
            _shownNode = node;
            _selectedScenario = null;
            var entityType = node == null ? (RepositoryEntityTypes?)null : _repositoryCommand.GetRepositoryEntityTypeByName(node.Name);

            lblEntityName.Visible = txtEntityName.Visible = entityType == RepositoryEntityTypes.Feature || entityType == RepositoryEntityTypes.Scenario;
            lblFeatureDescription.Visible = txtFeatureDescription.Visible = entityType == RepositoryEntityTypes.Feature;
            pnlScenario.Visible = entityType == RepositoryEntityTypes.Scenario;

            if (txtEntityName.Visible)
            {
                var entity = _repositoryCommand.GetEntity(node!.Name)!;
                txtEntityName.Text = entity.Name;
                txtFeatureDescription.Text = entity.Description ?? "";
            }
            if (entityType == RepositoryEntityTypes.Scenario)
            {
                _selectedScenario = _scenarioCommand.GetScenario(node!.Name);
                LoadSteps();
                LoadExecutions();
            }
            _loading = false;
        }

        private void txtEntity_Leave(object sender, EventArgs e)
        {
            SaveEntityInformation();
        }

        private void SaveEntityInformation()
        {
            if (_loading || _shownNode == null || !txtEntityName.Visible)
                return;
            var name = string.IsNullOrWhiteSpace(txtEntityName.Text) ? null : txtEntityName.Text.Trim();
            var description = txtFeatureDescription.Visible ? txtFeatureDescription.Text : null;
            Run(() =>
            {
                _repositoryCommand.UpdateEntityInformation(_shownNode.Name, name, description);
                if (name != null)
                    _shownNode.Text = name;
            });
        }
        #endregion

        #region Steps
        private void LoadSteps()
        {
            var loading = _loading;
            _loading = true;
            _keyWords = _scenarioCommand.GetKeyWords();
            colKeyword.Items.Clear();
            colKeyword.Items.AddRange(_keyWords.Select(keyWord => keyWord.Description).ToArray());
            gridSteps.Rows.Clear();
            foreach (var step in _scenarioCommand.GetSteps(_selectedScenario!.Id).OrderBy(step => step.Order))
            {
                var index = gridSteps.Rows.Add(_keyWords.FirstOrDefault(keyWord => keyWord.Id == step.KeyWordId)?.Description, step.Description);
                gridSteps.Rows[index].Tag = step;
            }
            _loading = loading;
        }

        private void gridSteps_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_loading || e.RowIndex < 0)
                return;
            var row = gridSteps.Rows[e.RowIndex];
            var step = (Step)row.Tag;
            step.KeyWordId = _keyWords.FirstOrDefault(keyWord => keyWord.Description == (string)row.Cells[colKeyword.Index].Value)?.Id ?? step.KeyWordId;
            step.Description = (string)row.Cells[colDescription.Index].Value ?? "";
            Run(() =>
            {
                // Saving a description keeps the scenario's <variables> in sync.
                _scenarioCommand.UpdateStep(step);
                BeginInvoke(new Action(() => Run(LoadExecutions)));
            });
        }

        private void grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Combo and check boxes are saved when they change, not when the cell is left.
            var grid = (DataGridView)sender;
            if (grid.IsCurrentCellDirty && !(grid.CurrentCell is DataGridViewTextBoxCell))
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
        }

        private void btnAddStep_Click(object sender, EventArgs e)
        {
            Run(() =>
            {
                // After the selected step, or at the end when none is selected.
                var order = (gridSteps.CurrentRow?.Tag as Step)?.Order ?? gridSteps.Rows.Count;
                _scenarioCommand.AddStepAndUpdateExecutions(_shownNode!.Name, order);
                LoadSteps();
                LoadExecutions();
                if (order < gridSteps.Rows.Count)
                    gridSteps.CurrentCell = gridSteps.Rows[order].Cells[colDescription.Index];
            });
        }

        private void btnRemoveStep_Click(object sender, EventArgs e)
        {
            if (!(gridSteps.CurrentRow?.Tag is Step step))
                return;
            Run(() =>
            {
                _scenarioCommand.RemoveStep(step.Id, _selectedScenario!.Id);
                LoadSteps();
                LoadExecutions();
            });
        }
        #endregion

        #region Executions
        /// <summary>
        /// One row per execution: current, id, date, status, then a column per variable.
        /// </summary>
        private void LoadExecutions()
        {
            if (_selectedScenario == null)
                return;
            var loading = _loading;
            _loading = true;
            gridExecutions.Rows.Clear();
            while (gridExecutions.Columns.Count > 4)
                gridExecutions.Columns.RemoveAt(4);

            var variables = _scenarioCommand.GetVariables(_selectedScenario.Id);
            _variableColumns = variables.GroupBy(variable => variable.KeyId).Select(group => group.First().TransformInDataGridTextBox()).ToList();
            gridExecutions.Columns.AddRange(_variableColumns.ToArray());
            foreach (var execution in _scenarioCommand.GetExecutions(_selectedScenario.Id).OrderBy(execution => execution.Id))
            {
                var values = _scenarioCommand.GetExecutionVariablesByExecution(execution.Id);
                gridExecutions.Rows.Add(_variableColumns.TransformArrayVariableValues(execution, values, variables));
            }
            _loading = loading;
        }

        private int? SelectedExecutionId => gridExecutions.CurrentRow?.Cells[colExecutionId.Index].Value as int?;

        private void gridExecutions_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == colStatus.Index && e.Value is ExecutionStepStatus status)
            {
                e.Value = StatusTexts[status];
                e.FormattingApplied = true;
            }
            else if (e.ColumnIndex == colExecutionDate.Index && e.Value is DateTime date && date == default)
            {
                // A run whose steps were not executed yet has no end time.
                e.Value = "";
                e.FormattingApplied = true;
            }
        }

        private void gridExecutions_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_loading || e.RowIndex < 0)
                return;
            var row = gridExecutions.Rows[e.RowIndex];
            var executionId = (int)row.Cells[colExecutionId.Index].Value;
            Run(() =>
            {
                if (e.ColumnIndex == colCurrent.Index)
                {
                    var execution = _scenarioCommand.GetExecution(executionId);
                    execution.IsCurrentExecution = (bool)row.Cells[e.ColumnIndex].Value;
                    _scenarioCommand.UpdateExecution(execution);
                    BeginInvoke(new Action(() => Run(LoadExecutions)));
                }
                else if (e.ColumnIndex >= 4)
                {
                    var column = gridExecutions.Columns[e.ColumnIndex];
                    _scenarioCommand.UpdateExecutionVariable(executionId, _selectedScenario!.Id, column.Name, row.Cells[e.ColumnIndex].Value?.ToString() ?? "");
                }
            });
        }

        private void btnNewExecution_Click(object sender, EventArgs e)
        {
            Run(() =>
            {
                _scenarioCommand.AddExecution(new Execution { ScenarioId = _selectedScenario!.Id, IsCurrentExecution = true, ExecutionDate = DateTime.Now });
                LoadExecutions();
            });
        }

        private void btnRemoveExecution_Click(object sender, EventArgs e)
        {
            if (!(SelectedExecutionId is int executionId))
                return;
            if (MessageBox.Show($"Deseja remover a execução {executionId}?", "Aviso", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;
            Run(() =>
            {
                _scenarioCommand.RemoveExecution(executionId);
                LoadExecutions();
            });
        }

        private void btnRunExecution_Click(object sender, EventArgs e)
        {
            if (!(SelectedExecutionId is int executionId) || _shownNode == null)
                return;
            Run(() =>
            {
                using (var focusMode = new FocusMode(_repositoryCommand, _scenarioCommand, _shownNode.FullPath) { ExecutionId = executionId, ScenarioId = _selectedScenario!.Id })
                {
                    // The main window steps aside, so that the screenshots show the system under test.
                    Hide();
                    focusMode.ShowDialog();
                    Show();
                }
                LoadSteps();
                LoadExecutions();
            });
        }
        #endregion

        #region Messages
        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                ShowMessageException(ex.Message, ex);
            }
        }

        public void ShowMessage(string message)
        {
            MessageBox.Show(message, "Informação", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowMessageException(string message, Exception ex)
        {
            MessageBox.Show($"Um erro foi lançado ao realizar ação. Por favor, contate o administrador. Erro: {message}", "Um erro foi lançado", MessageBoxButtons.OK, MessageBoxIcon.Error);
            Console.WriteLine(ex.Message);
            Console.WriteLine(ex.StackTrace);
        }
        #endregion
    }
}
