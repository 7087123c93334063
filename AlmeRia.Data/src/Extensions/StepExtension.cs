/*
 * Helpers for steps: shifting Order values when a step is inserted or removed, pulling <name>
 * placeholders from a step's text as Variable records, and turning steps into new ExecutionStep
 * rows for an execution.
 */
using System.Text.RegularExpressions;

using AlmeRia.Domain.Entities;

namespace AlmeRia.Data.Extensions;

public static class StepExtension
{
    /// <summary>
    /// Moves the steps that sit around newStep.Order. When adding, each step at or after that order
    /// moves down one; when removing, each step after it moves up one. Example: orders 1,2,3 with
    /// an insert at 2 become 1,3,4.
    /// </summary>
    public static void ReorderSteps(this IList<Step> steps, Step newStep, bool isRemoving = false)
    {
        if (isRemoving)
        {
            steps.ToList().Where(s => s.Order > newStep.Order).ToList()
             .ForEach(s => s.Order = s.Order - 1);
        }else {
            steps.ToList().Where(s => s.Order >= newStep.Order).ToList()
             .ForEach(s => s.Order = s.Order + 1);
        }
    }

    public static IList<Variable> GetVariables(this Step step)
    {
        var toReturnVariebles = new List<Variable>();
        if (string.IsNullOrEmpty(step.Description)) return toReturnVariebles;

        var stepDescription = step.Description;

        var regex = new Regex(@"<(\w+)>", RegexOptions.IgnoreCase);

        // Each match gives group 0 with the brackets and group 1 with the bare name, and only the
        // bare name is kept. So "<user> e <senha>" yields KeyIds user and senha.
        for (Match match = regex.Match(stepDescription); match.Success; match = match.NextMatch()) {
            foreach(var item in match.Groups) {
                if(!item.ToString().StartsWith("<")) {
                    toReturnVariebles.Add(
                        new Variable() {
                            Id = 0,
                            KeyId = item.ToString(),
                            StepId = step.Id
                        }
                    );
                }
            }
        }

        return toReturnVariebles;
    }

    public static ExecutionStep TransformStepsInExecutionStep(this Step step, Execution execution)
    {
        // Id 0 lets the database assign the key; every new step starts as Undefined with no print.
        return new ExecutionStep () {
            Id = 0,
            ExecutionId = execution.Id,
            ExecutionStepStatus = ExecutionStepStatus.Undefined,
            PrintId = null,
            StepId = step.Id
        };
    }

    public static IList<ExecutionStep> TransformStepsInExecutionSteps(this IList<Step> steps, Execution execution){
        return steps.Select(step => step.TransformStepsInExecutionStep(execution)).ToList();
    }
}
