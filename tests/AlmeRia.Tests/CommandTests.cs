/*
 * Drives the command layer through the services that ApplicationModule registers. The constructor
 * resets the trial and creates the project, and only then builds the host and resolves
 * IRepositoryCommand and IScenarioCommand from one scope. Dispose undoes this in reverse: it waits
 * on LicenseManager, disposes the scope and then the host, and restores the trial. Tests build a
 * folder, feature and scenario tree addressed by unique names such as "folder_" plus an id, then
 * act on steps, variables and executions through the scenario commands. They also check the
 * options each entity type offers, the row a data grid gets for an execution, and the text
 * GherkinExporter writes.
 */
using AlmeRia.App.Commands;
using AlmeRia.App.Exporter;
using AlmeRia.App.Extensions;
using AlmeRia.App.Models.Enums;
using AlmeRia.App.Modules;
using AlmeRia.Data.Application;
using AlmeRia.Data.Licensing.Services;
using AlmeRia.Domain.Entities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace AlmeRia.Tests;

/// <summary>
/// The command layer as ApplicationModule joins it, on a copy of the template database, in trial.
/// </summary>
public class CommandTests : IDisposable
{
    /// <summary>
    /// The host owns the registered services; Dispose disposes it after the scope.
    /// </summary>
    private readonly IHost _host;
    private readonly IServiceScope _scope;
    private readonly IRepositoryCommand _repository;
    private readonly IScenarioCommand _scenarios;

    public CommandTests()
    {
        TestEnvironment.ResetTrial();
        TestEnvironment.NewProject();
        _host = ApplicationModule.Load().Build();
        _scope = _host.Services.CreateScope();
        _repository = _scope.ServiceProvider.GetRequiredService<IRepositoryCommand>();
        _scenarios = _scope.ServiceProvider.GetRequiredService<IScenarioCommand>();
    }

    public void Dispose()
    {
        // The trial count of a new scenario is saved in the background; waiting for the manager's
        // next update (here of a machine with no usage) lets those saves end before the trial is put back.
        _host.Services.GetRequiredService<LicenseManager>().DecrementScenarioCount("sem-uso").Wait();
        _scope.Dispose();
        _host.Dispose();
        // The trial is restored last, once the background saves have been waited on and the host
        // is gone.
        TestEnvironment.RestoreTrial();
    }

    /// <summary>
    /// Builds a root folder, a feature named Login under it and a scenario under that, and returns
    /// the scenario's unique name; a null name leaves the default, which the tree test expects to
    /// be "Novo cenário".
    /// </summary>
    private string NewScenario(string name = null)
    {
        var root = _repository.AddNewEntity(RepositoryEntityTypes.Folder, null, null, true);
        var feature = _repository.AddNewEntity(RepositoryEntityTypes.Feature, "Login", root.UniqueName);
        return _repository.AddNewEntity(RepositoryEntityTypes.Scenario, name, feature.UniqueName).UniqueName;
    }

    [Fact]
    public void The_tree_adds_under_a_parent_lists_children_collects_features_and_deletes_everything_beneath()
    {
        // With a null name and true as the last argument, the folder is expected to become the
        // root and be named "Nova pasta".
        var root = _repository.AddNewEntity(RepositoryEntityTypes.Folder, null, null, true);
        var feature = _repository.AddNewEntity(RepositoryEntityTypes.Feature, "F1", root.UniqueName);
        var folder = _repository.AddNewEntity(RepositoryEntityTypes.Folder, "Sub", root.UniqueName);
        var nested = _repository.AddNewEntity(RepositoryEntityTypes.Feature, "F2", folder.UniqueName);
        _repository.AddNewEntity(RepositoryEntityTypes.Scenario, null, nested.UniqueName);

        var rootEntity = Assert.Single(_repository.InitializeRepository());
        Assert.Equal(("Nova pasta", true), (rootEntity.Name, rootEntity.IsRoot));
        // Unique names join the type and the id with an underscore; the subfolder is expected
        // before the feature although the feature was added first.
        Assert.Equal(new[] { "folder_" + folder.Id, "feature_" + feature.Id }, _repository.GetChildren(root.UniqueName).Select(c => c.UniqueName));
        Assert.Equal("Novo cenário", Assert.Single(_repository.GetChildren(nested.UniqueName)).Name);
        // F2 counts although it sits in the subfolder, because features are gathered from the
        // whole subtree.
        Assert.Equal(new[] { feature.Id, nested.Id }, _repository.GetFeaturesIdFromEntity(root.UniqueName).OrderBy(id => id));

        // Deleting the subfolder is expected to remove F2 and its scenario as well, which the
        // application checks below confirm.
        _repository.DeleteEntity(folder.UniqueName);
        Assert.Equal(new[] { "feature_" + feature.Id }, _repository.GetChildren(root.UniqueName).Select(c => c.UniqueName));
        var application = _scope.ServiceProvider.GetRequiredService<IAlmeRiaApplication>();
        Assert.Empty(application.GetFeaturesOfParentFolder(folder.Id));
        Assert.Empty(application.GetScenarios(nested.Id));
    }

    [Fact]
    public void Options_follow_the_entity_type_and_an_unknown_name_is_refused()
    {
        var folder = _repository.GetEntityOptions("folder_1");
        Assert.Equal(new[] { RepositoryEntityTypes.Folder, RepositoryEntityTypes.Feature }, folder[RepositoryEntityActions.Add]);
        Assert.Contains(RepositoryEntityActions.Change, folder.Keys);
        var feature = _repository.GetEntityOptions("feature_1");
        Assert.Equal(new[] { RepositoryEntityTypes.Scenario }, feature[RepositoryEntityActions.Add]);
        Assert.DoesNotContain(RepositoryEntityActions.Change, feature.Keys);
        // A scenario offers removal and nothing else.
        Assert.Equal(new[] { RepositoryEntityActions.Remove }, _repository.GetEntityOptions("scenario_1").Keys);
        // Assert.Throws matches the exact type, so an unknown prefix must raise a plain Exception,
        // not a subclass.
        Assert.Throws<Exception>(() => _repository.GetEntityOptions("pasta_1"));
    }

    [Fact]
    public void UpdateStep_keeps_the_variables_in_sync_with_the_description()
    {
        var scenario = NewScenario();
        var scenarioId = _scenarios.GetScenario(scenario).Id;
        // Adds the scenario's single step at position 0; its description is set below.
        _scenarios.AddStepAndUpdateExecutions(scenario, 0);
        var step = _scenarios.GetSteps(scenarioId).Single();

        step.Description = "o usuário <usuario> informa <senha>";
        _scenarios.UpdateStep(step);
        Assert.Equal(new[] { "senha", "usuario" }, _scenarios.GetVariables(scenarioId).Select(v => v.KeyId).OrderBy(k => k));

        // Dropping <senha> from the description is expected to remove its variable, leaving only
        // usuario.
        step.Description = "o usuário <usuario> entra";
        _scenarios.UpdateStep(step);
        Assert.Equal(new[] { "usuario" }, _scenarios.GetVariables(scenarioId).Select(v => v.KeyId));
    }

    [Fact]
    public void RemoveStep_keeps_the_order_of_the_other_steps()
    {
        var scenario = NewScenario();
        var scenarioId = _scenarios.GetScenario(scenario).Id;
        // The arguments after the scenario are the position, the description and the keyword id;
        // dado holds what the first call returns and is used to name the step to remove.
        var dado = _scenarios.AddStepWithDescriptionIntegration(scenario, 0, "a", 1);
        _scenarios.AddStepWithDescriptionIntegration(scenario, 1, "b", 3);
        _scenarios.AddStepWithDescriptionIntegration(scenario, 2, "c", 2);
        _scenarios.AddStepWithDescriptionIntegration(scenario, 3, "d", 4);

        _scenarios.RemoveStep(dado, scenarioId);

        var steps = _scenarios.GetSteps(scenarioId).OrderBy(s => s.Order).ToList();
        Assert.Equal(new[] { "b", "c", "d" }, steps.Select(s => s.Description));
        // Removing the first step closes the gap, so b, c and d move up to orders 1 to 3.
        Assert.Equal(new[] { 1, 2, 3 }, steps.Select(s => s.Order));
    }

    [Fact]
    public void UpdateExecutionVariable_creates_a_missing_value_then_updates_it()
    {
        var scenario = NewScenario();
        var scenarioId = _scenarios.GetScenario(scenario).Id;
        _scenarios.AddStepAndUpdateExecutions(scenario, 0);
        // Two runs are added, and the values below are set on the second, created last as current.
        _scenarios.AddExecution(new Execution { ScenarioId = scenarioId, IsCurrentExecution = true, ExecutionDate = DateTime.Now });
        var execution = _scenarios.AddExecution(new Execution { ScenarioId = scenarioId, IsCurrentExecution = true, ExecutionDate = DateTime.Now });
        var step = _scenarios.GetSteps(scenarioId).Single();
        step.Description = "o usuário <usuario>";
        _scenarios.UpdateStep(step);
        // The variable was created after the runs, so the run has no value for it yet.
        Assert.Empty(_scenarios.GetExecutionVariablesByExecution(execution));

        // The first call finds no value row and adds one; the second changes that same row, as the
        // single result holding "joana" shows.
        _scenarios.UpdateExecutionVariable(execution, scenarioId, "usuario", "maria");
        _scenarios.UpdateExecutionVariable(execution, scenarioId, "usuario", "joana");

        var value = Assert.Single(_scenarios.GetExecutionVariablesByExecution(execution));
        Assert.Equal("joana", value.Value);
        // The value belongs to this execution's record of the step, not to the step itself.
        Assert.Equal(_scenarios.GetExecutionSteps(execution).Single().Id, value.ExecutionStepId);
    }

    [Fact]
    public void An_execution_row_leaves_a_blank_cell_for_a_variable_without_a_value()
    {
        var scenario = NewScenario();
        var scenarioId = _scenarios.GetScenario(scenario).Id;
        _scenarios.AddStepAndUpdateExecutions(scenario, 0);
        var execution = _scenarios.AddExecution(new Execution { ScenarioId = scenarioId, IsCurrentExecution = true, ExecutionDate = DateTime.Now });
        var step = _scenarios.GetSteps(scenarioId).Single();
        step.Description = "o usuário <usuario> informa <senha>";
        _scenarios.UpdateStep(step);
        // Only senha gets a value; usuario is left without one.
        _scenarios.UpdateExecutionVariable(execution, scenarioId, "senha", "123");

        var variables = _scenarios.GetVariables(scenarioId);
        var columns = variables.Select(variable => variable.TransformInDataGridTextBox()).ToList();
        // Builds the grid row for the run from the run itself, its values and the scenario's
        // variables.
        var row = columns.TransformArrayVariableValues(_scenarios.GetExecution(execution), _scenarios.GetExecutionVariablesByExecution(execution), variables);

        // The first four cells are skipped; from the fifth on there is one cell per variable
        // column in the same order, "123" for senha and an empty string for usuario.
        Assert.Equal(columns.Select(column => column.Name == "senha" ? "123" : ""), row.Skip(4));
    }

    [Fact]
    public void GherkinExporter_writes_the_feature_its_steps_and_the_examples_table()
    {
        var scenario = NewScenario("Entrar");
        var scenarioId = _scenarios.GetScenario(scenario).Id;
        var featureId = _scenarios.GetScenario(scenario).FeatureId;
        // Gives the feature the description that is expected as an indented line under its title.
        _repository.UpdateEntityInformation("feature_" + featureId, description: "Acesso ao sistema");
        // Keyword 1 is expected in the export as Dado and keyword 4 as Então.
        _scenarios.AddStepWithDescriptionIntegration(scenario, 0, "que o usuário <usuario> abre o sistema", 1);
        _scenarios.AddStepWithDescriptionIntegration(scenario, 1, "ele vê a tela inicial", 4);
        // UpdateStep is the call that the variable test shows keeping variables in step with the
        // description; here it runs on the step at order 1 before any run exists.
        _scenarios.UpdateStep(_scenarios.GetSteps(scenarioId).Single(s => s.Order == 1));
        foreach (var value in new[] { "maria", "joana" })
        {
            // Each pass adds a new current run and gives usuario a value in it, which should
            // produce one example row per run, maria then joana.
            var execution = _scenarios.AddExecution(new Execution { ScenarioId = scenarioId, IsCurrentExecution = true, ExecutionDate = DateTime.Now });
            _scenarios.UpdateExecutionVariable(execution, scenarioId, "usuario", value);
        }

        var text = new GherkinExporter().Export(_repository.GetFeatureById(featureId), _scenarios.GetScenarios(featureId).ToList(),
            _scenarios.GetSteps(scenarioId).ToList(), _scenarios.GetKeyWords(), _scenarios);

        var lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        // The export opens with the Portuguese language tag, so the keywords after it are in
        // Portuguese.
        Assert.Equal("#language: pt", lines[0]);
        Assert.StartsWith("Funcionalidade: Login", lines[1]);
        Assert.Contains(" Acesso ao sistema", lines);
        // The scenario is expected as a scenario outline indented by three spaces, with its steps
        // indented by five.
        Assert.Contains("   Esquema do Cenário: Entrar", lines);
        Assert.True(Array.IndexOf(lines, "     Dado que o usuário <usuario> abre o sistema") < Array.IndexOf(lines, "     Então ele vê a tela inicial"));
        var examples = Array.IndexOf(lines, "   Exemplos:");
        // The line after "Exemplos:" is the header naming the variable, and the next two hold the
        // run values in double quotes, in the order the runs were added.
        Assert.Equal(new[] { "   |  usuario  |", "   | \"maria\"   |", "   | \"joana\"   |" }, lines.Skip(examples + 1).Take(3));
    }
}
