/*
 * Holds the string value of a variable within one execution, linked by id to that execution, the
 * variable and the execution step.
 */
namespace AlmeRia.Domain.Entities
{
   public class ExecutionVariable
    {
        public int Id { get; set; }
        public int ExecutionId { get; set; }
        public int VariableId { get; set; }
        public int ExecutionStepId { get; set; }
        public string Value { get; set; }
    }
}
