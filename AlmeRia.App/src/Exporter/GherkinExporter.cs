/*
 * Builds Portuguese-language Gherkin text for one feature: a language line, the feature header,
 * then for each of the feature's scenarios its ordered steps and an examples table. Export stores
 * the scenario command in a field. writeExamples uses that field to fetch variables, executions
 * and per-execution values, so it only works after Export has set it. Each table column is padded
 * to the longer of its key and its widest value.
 */
using System.Text;
using AlmeRia.App.Commands;
using AlmeRia.Domain.Entities;

namespace AlmeRia.App.Exporter;

public class GherkinExporter
{
    private IScenarioCommand _scenarioCommand;

    public String Export(
        Feature feature,
        List<Scenario> scenarios, 
        List<Step> steps, 
        IList<KeyWord> keyWords,
        IScenarioCommand scenarioCommand)
    {
        _scenarioCommand = scenarioCommand;
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("#language: pt");
        sb.AppendLine(writeFeature(feature));

        // Scenarios for other features in the list are skipped.
        foreach (Scenario scenario in scenarios.Where(s => s.FeatureId == feature.Id))
        {
            sb.AppendLine(writeScenario(scenario));
            writeSteps(steps.Where(s => s.ScenarioId == scenario.Id), keyWords, sb);
            writeExamples(scenario.Id, sb);
            sb.AppendLine("");
        }

        return sb.ToString();
    }

    private string writeFeature(Feature feature)
    {
        // A null Description adds nothing here. Each embedded newline gets a following space, so
        // continuation lines stay indented under the header.
        var txt = "Funcionalidade: " + feature.Name + " \n " + feature.Description?.Replace("\n", "\n ");
        if (feature.Description?.Length > 0) txt = txt + "\r\n";
        return txt;
    }

    private string writeScenario(Scenario scenario)
    {
        return "   Esquema do Cenário: " + scenario.Name ;
    }

    private void writeExamples(int scenarioId, StringBuilder sb)
    {
        var variables = _scenarioCommand.GetVariables(scenarioId).ToList();
        var sizes = new List<int>();
        var values = new List<List<string>>();

        variables.ForEach(v =>
        {
            // Each column width starts at its key length; for example, key "nome" gives 4, and a
            // longer value widens it below.
            sizes.Add(v.KeyId.Length);
        });

        // A scenario without variables gets no Exemplos block.
        if (variables.Count == 0) return;

        sb.AppendLine("   Exemplos:");
        var executions = _scenarioCommand.GetExecutions(scenarioId);

        var index = 0;
        executions.ToList().ForEach(execution =>
        {
            var varValues = _scenarioCommand.GetExecutionVariablesByExecution(execution.Id);
            values.Add(new List<string>());
            var col = 0;
            foreach (var v in variables)
            {
                // A variable with no stored value for this execution gives null, which counts as
                // width 0 and prints as an empty pair of quotes.
                var value = varValues.Where(e => e.VariableId == v.Id).FirstOrDefault()?.Value;
                var size = value?.Length ?? 0;
                if (sizes[col] < size) sizes[col] = size;
                values[index].Add(value);
                col++;
            }
            index = index + 1;
        });

        sb.Append("   |");
        index = 0;

        variables.ForEach(v =>
        {
            // Both header and value cells add four characters around the text, so padding to
            // width+4 aligns them. For example, key "id" with a widest value of 5 gives "  id  "
            // padded to 9.
            sb.Append(("  " + v.KeyId + "  ").PadRight(sizes[index] + 4, ' '));
            sb.Append("|");
            index = index + 1;
        });

        sb.Append("\r\n");

        values.ForEach(execution => {
            // Resets per row so that each cell uses its own column's width.
            index = 0;
            sb.Append("   |");

            execution.ForEach(v => {
                sb.Append((" \"" + v + "\" ").PadRight(sizes[index] + 4, ' '));
                sb.Append("|");
                index = index + 1;
            });

            sb.Append("\r\n");
        });
    }

    private void writeSteps(IEnumerable<Step> steps, IEnumerable<KeyWord> keyWords, StringBuilder sb)
    {
        // Steps are written in ascending Order, whatever their order in the input.
        foreach (Step step in steps.OrderBy(s => s.Order))
        {
            // First throws if a step's KeyWordId matches no keyword.
            sb.AppendLine($"     {keyWords.First(k => k.Id == step.KeyWordId).Description} {step.Description}");
        }
    }
}
