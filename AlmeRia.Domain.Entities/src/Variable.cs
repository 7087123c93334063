/*
 * A variable attached to a step and identified by KeyId; ExecutionVariable holds its values for
 * each execution.
 */
namespace AlmeRia.Domain.Entities
{
    public class Variable
    {
        public int Id { get; set; }
        public int StepId { get; set; }
        public string KeyId { get; set; }
    }
}
