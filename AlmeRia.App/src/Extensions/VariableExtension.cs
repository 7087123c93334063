using System.Windows.Forms;
using AlmeRia.Domain.Entities;

namespace AlmeRia.App.Extensions;

public static class VariableExtension
{
    /// <summary>
    /// Transforma a variável para uma coluna para ser renderizada no formato de grid.
    /// </summary>
    /// <returns>DataGridViewTextBoxColumn</returns>
    public static DataGridViewColumn TransformInDataGridTextBox(this Variable variable)
    {
        return new DataGridViewTextBoxColumn()
        {
            HeaderText = variable.KeyId,
            Name = variable.KeyId,
            ReadOnly = false
        };
    }

    /// <summary>
    /// Builds one grid row: four fixed execution cells first, then one value per column in column
    /// order. A column without a stored value gets an empty cell, so later values stay in their columns.
    /// </summary>
    public static object[] TransformArrayVariableValues(this IList<DataGridViewColumn> columns, Execution execution, IList<ExecutionVariable> executionVariables, IList<Variable> variables)
    {
        var result = new List<object>();
        result.Add(execution.IsCurrentExecution);
        result.Add(execution.Id);
        result.Add(execution.ExecutionDate);
        result.Add(execution.ExecutionStatus);

        columns.ToList().ForEach(element =>
        {
            // Columns are matched to variables by name, so the column Name must equal the variable
            // KeyId.
            var variable = variables.ToList().Where(b => b.KeyId == element.Name).FirstOrDefault();
            var value = executionVariables.ToList().Where(executionVariable => executionVariable.VariableId == variable?.Id).FirstOrDefault()?.Value;

            result.Add(value ?? "");
        });

        return result.ToArray();
    }

    /// <summary>
    /// Same column-to-value mapping as above but without the leading execution cells; missing
    /// values are likewise left blank.
    /// </summary>
    public static object[] TransformArrayVariableValuesForGherkinExporter(this IList<DataGridViewColumn> columns, Execution execution, IList<ExecutionVariable> executionVariables, IList<Variable> variables)
    {
        var result = new List<object>();

        columns.ToList().ForEach(element =>
        {
            var variable = variables.ToList().Where(b => b.KeyId == element.Name).FirstOrDefault();
            var value = executionVariables.ToList().Where(executionVariable => executionVariable.VariableId == variable?.Id).FirstOrDefault()?.Value;

            result.Add(value ?? "");
        });

        return result.ToArray();
    }
}
