/*
 * Builds a new, unsaved ExecutionVariable with an empty value that links a Variable to an
 * execution step and to that step's execution.
 */
using AlmeRia.Domain.Entities;

namespace AlmeRia.Data.Extensions;

public static class VariableExtension
{
    public static ExecutionVariable TranformInExecutionVariable(this Variable variable, ExecutionStep executionStep)
    {
        return new ExecutionVariable()
        {
            Id = 0,
            ExecutionStepId = executionStep.Id,
            Value = "",
            VariableId = variable.Id,
            ExecutionId = executionStep.ExecutionId
        };
    }
}
