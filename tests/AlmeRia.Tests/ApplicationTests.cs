/*
 * Tests the AlmeRia application object directly. The constructor seeds a root folder, a feature
 * named Login and its scenario Entrar, and each test adds steps through the local AddStep helper,
 * which also registers the variables found in a step's description. Executions are then added for
 * that scenario, and their per-step records are read back and edited through GetExecutionStep and
 * UpdateExecutionStep before the results are checked. The checks cover how executions copy steps
 * and variables, how step orders are kept, how a run's date and status are derived, and the HTML
 * report that ReportApplication writes.
 */
using AlmeRia.Data.Application;
using AlmeRia.Domain.Entities;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace AlmeRia.Tests;

public class ApplicationTests
{
    /// <summary>
    /// xUnit creates a new instance of this class for each test, so this field and the
    /// constructor's folder, feature and scenario are set up again every time.
    /// </summary>
    private readonly AlmeRiaApplication _application = TestEnvironment.NewApplication();
    private readonly Scenario _scenario;

    public ApplicationTests()
    {
        var folder = _application.AddFolder(new Folder { Name = "Raiz", IsRoot = true });
        var feature = _application.AddFeature(new Feature { FolderId = folder.Id, Name = "Login", Description = "Acesso ao sistema" });
        _scenario = _application.AddScenario(new Scenario { FeatureId = feature.Id, Name = "Entrar" });
    }

    /// <summary>
    /// Adds a step together with its variables: StepExtension.GetVariables takes them from the
    /// description, so "&lt;usuario&gt;" leads to a variable whose KeyId is usuario, as the first
    /// test checks.
    /// </summary>
    private Step AddStep(int order, int keyWordId, string description)
    {
        var step = _application.AddStep(new Step { ScenarioId = _scenario.Id, Order = order, KeyWordId = keyWordId, Description = description });
        foreach (var variable in AlmeRia.Data.Extensions.StepExtension.GetVariables(step))
            _application.AddVariable(variable);
        return step;
    }

    /// <summary>
    /// Gives the descriptions in step order, the form the order tests compare against.
    /// </summary>
    private List<string> Descriptions() =>
        _application.GetSteps(_scenario.Id).OrderBy(s => s.Order).Select(s => s.Description).ToList();

    [Fact]
    public void AddExecution_copies_steps_and_variables_and_becomes_the_only_current_run()
    {
        AddStep(1, 1, "que o usuário <usuario> está na tela");
        AddStep(2, 3, "informa a senha <senha>");
        // Both runs are added as current; the test expects the second to end up the only current
        // one and the first to be switched off.
        var first = _application.AddExecution(new Execution { ScenarioId = _scenario.Id, IsCurrentExecution = true, ExecutionDate = DateTime.Now });
        var second = _application.AddExecution(new Execution { ScenarioId = _scenario.Id, IsCurrentExecution = true, ExecutionDate = DateTime.Now });

        // Each of the two steps is expected to be copied into the new run with status Undefined.
        var steps = _application.GetExecutionSteps(second.Id);
        Assert.Equal(2, steps.Count);
        Assert.All(steps, step => Assert.Equal(ExecutionStepStatus.Undefined, step.ExecutionStepStatus));
        var variables = _application.GetExecutionVariablesByExecution(second.Id);
        // The keys are sorted so the check doesn't depend on the order in which the variables come
        // back.
        Assert.Equal(new[] { "senha", "usuario" }, variables.Select(v => _application.GetVariable(v.VariableId).KeyId).OrderBy(k => k));
        // Each value row must point at one of this run's step records, not at the step itself.
        Assert.All(variables, v => Assert.Contains(steps, s => s.Id == v.ExecutionStepId));
        Assert.False(_application.GetExecution(first.Id).IsCurrentExecution);
        Assert.True(_application.GetExecution(second.Id).IsCurrentExecution);
    }

    [Fact]
    public void AddStep_and_DeleteStep_keep_the_order_of_the_other_steps()
    {
        AddStep(1, 1, "a");
        var b = AddStep(2, 3, "b");
        AddStep(3, 4, "c");
        // Inserting at order 2 moves b and c from 2 and 3 to 3 and 4, so the orders stay 1 to 4
        // with no duplicate.
        AddStep(2, 2, "inserido");
        Assert.Equal(new[] { "a", "inserido", "b", "c" }, Descriptions());
        Assert.Equal(new[] { 1, 2, 3, 4 }, _application.GetSteps(_scenario.Id).Select(s => s.Order).OrderBy(o => o));

        // After the insert, b sits at order 3; deleting it moves c back to 3 and leaves no gap.
        _application.DeleteStep(_application.GetStep(b.Id));
        Assert.Equal(new[] { "a", "inserido", "c" }, Descriptions());
        Assert.Equal(new[] { 1, 2, 3 }, _application.GetSteps(_scenario.Id).Select(s => s.Order).OrderBy(o => o));
    }

    [Fact]
    public void GetExecutions_gives_each_run_its_latest_end_time_and_worst_status()
    {
        var a = AddStep(1, 1, "a");
        var b = AddStep(2, 4, "b");
        var run = _application.AddExecution(new Execution { ScenarioId = _scenario.Id, IsCurrentExecution = true, ExecutionDate = DateTime.Now });
        var other = _application.AddExecution(new Execution { ScenarioId = _scenario.Id, IsCurrentExecution = true, ExecutionDate = DateTime.Now });
        var end = new DateTime(2026, 3, 1, 10, 5, 0);
        // a ends at end minus 5 minutes (10:00) and b at end itself (10:05), so the run's expected
        // date, 10:05, is the later of the two step end times.
        foreach (var (step, status, minutes) in new[] { (a, ExecutionStepStatus.Passed, 0), (b, ExecutionStepStatus.Fail, 5) })
        {
            var executionStep = _application.GetExecutionStep(step.Id, run.Id);
            executionStep.ExecutionStepStatus = status;
            executionStep.EndTime = end.AddMinutes(minutes - 5);
            _application.UpdateExecutionStep(executionStep);
        }

        // A scenario with no steps gives a run with no step records; that run's own ExecutionDate
        // and an Undefined status are expected back.
        var stepless = _application.AddScenario(new Scenario { FeatureId = _scenario.FeatureId, Name = "Sem passos" });
        var date = new DateTime(2026, 2, 1);
        var empty = _application.GetExecutions(_application.AddExecution(new Execution { ScenarioId = stepless.Id, ExecutionDate = date }).ScenarioId).Single();
        Assert.Equal((date, ExecutionStepStatus.Undefined), (empty.ExecutionDate, empty.ExecutionStatus));

        var result = _application.GetExecutions(_scenario.Id).Single(e => e.Id == run.Id);
        Assert.Equal(end, result.ExecutionDate);
        // Fail is expected to outweigh Passed when a run's status is worked out.
        Assert.Equal(ExecutionStepStatus.Fail, result.ExecutionStatus);

        // Removing the failed step removes its rows in both runs, so it no longer counts.
        _application.DeleteExecutionStepByStep(b.Id);
        Assert.DoesNotContain(_application.GetExecutionSteps(other.Id), s => s.StepId == b.Id);
        Assert.Equal(ExecutionStepStatus.Passed, _application.GetExecutions(_scenario.Id).Single(e => e.Id == run.Id).ExecutionStatus);
    }

    [Fact]
    public void ReportApplication_writes_index_html_with_portuguese_keywords_statuses_and_notes()
    {
        var a = AddStep(1, 1, "que o usuário <usuario> abre o sistema");
        var b = AddStep(2, 3, "confirma");
        var c = AddStep(3, 4, "vê a tela inicial");
        var run = _application.AddExecution(new Execution { ScenarioId = _scenario.Id, IsCurrentExecution = true, ExecutionDate = DateTime.Now });
        // Only <usuario> appears in the three descriptions, so the run has exactly one value row.
        var value = _application.GetExecutionVariablesByExecution(run.Id).Single();
        value.Value = "maria Andrade";
        _application.UpdateExecutionVariable(value);
        var print = _application.AddPrint(new Print { Base64 = "AAAA", GeneratedAt = DateTime.Now });
        // These three statuses are expected to appear in the report as pass, fail and skip.
        var statuses = new[] { (a, ExecutionStepStatus.Passed), (b, ExecutionStepStatus.Fail), (c, ExecutionStepStatus.NotExecuted) };
        foreach (var (step, status) in statuses)
        {
            var executionStep = _application.GetExecutionStep(step.Id, run.Id);
            executionStep.ExecutionStepStatus = status;
            executionStep.PrintId = print.Id;
            executionStep.StartTime = executionStep.EndTime = DateTime.Now;
            _application.UpdateExecutionStep(executionStep);
        }
        // A note on the failed step, which the report is expected to show prefixed with
        // "Observação: ".
        _application.AddExecutionStepDetails(new ExecutionStepDetails { ExecutionStepId = _application.GetExecutionStep(b.Id, run.Id).Id, Description = "botão desabilitado" });

        // A new folder for each run under TestEnvironment.Root keeps the reports of separate runs
        // apart.
        var destination = Path.Combine(TestEnvironment.Root, "report-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(destination);
        var report = new ReportApplication(NullLogger<AlmeRiaApplication>.Instance, _application)
            .Execute(new List<int> { _scenario.FeatureId }, destination, "");

        // Execute returns the path of the report, which is index.html inside the destination.
        Assert.Equal(Path.Combine(destination, "index.html"), report);
        var html = File.ReadAllText(report);
        foreach (var text in new[] { "Login", "Acesso ao sistema", "Cenário", "Dado", "Quando", "Então", "maria Andrade", "Observação: botão desabilitado", "pass", "fail", "skip", "data:image/jpeg;base64,AAAA" })
            Assert.Contains(text, html);
        Assert.DoesNotContain("Given", html);
    }
}
