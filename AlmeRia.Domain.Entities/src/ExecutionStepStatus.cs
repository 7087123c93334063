/*
 * Possible outcomes of an execution step; Undefined is 0, which makes it the default.
 */
namespace AlmeRia.Domain.Entities
{
    public enum ExecutionStepStatus
    {
        Undefined = 0,
        Passed = 1,
        Fail = 2,
        NotExecuted = 3
    }
}
