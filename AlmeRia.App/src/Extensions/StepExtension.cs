/*
 * Extracts angle-bracket placeholders from a step's description as unsaved Variable records with
 * Id 0. Also turns steps into new execution steps for a given execution id, one per step, in input
 * order.
 */
using System.Text.RegularExpressions;
using AlmeRia.Domain.Entities;

namespace AlmeRia.App.Extensions;

public static class StepExtension
{
    public static IList<Variable> GetVariables(this Step step)
    {
        var variables = new List<Variable>();

        if (string.IsNullOrEmpty(step.Description))
            return variables;

        // For example, "Digite <nome> e <idade>" yields the KeyIds "nome" then "idade"; a repeated
        // placeholder is added again.
        var regex = new Regex("<(\\w+)>", RegexOptions.IgnoreCase);
        var matches = regex.Match(step.Description);

        while (matches.Success)
        {
            // Drops group 0, the whole match with its brackets, so only the captured word is
            // added.
            matches.Groups.Cast<Group>().ToList().TakeLast(matches.Groups.Count - 1).ToList().ForEach(capture =>
            {
                variables.Add(new Variable { Id = 0, KeyId = capture.Value, StepId = step.Id });
            });

            matches = matches.NextMatch();
        }
        return variables;
    }

    public static ExecutionStep TransformStepsInExecutionStep(this Step step, int executionId)
    {
        var executionStep = new ExecutionStep();

        executionStep.ExecutionId = executionId;
        // Each new execution step starts Undefined, with no print and Id 0.
        executionStep.ExecutionStepStatus = ExecutionStepStatus.Undefined;
        executionStep.PrintId = null;
        executionStep.StepId = step.Id;
        executionStep.Id = 0;

        return executionStep;
    }

    public static IList<ExecutionStep> TransformStepsInExecutionSteps(this IList<Step> steps, int executionId)
    {
        return steps.Select(step => TransformStepsInExecutionStep(step, executionId)).ToList();
    }
}
