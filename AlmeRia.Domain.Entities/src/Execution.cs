/*
 * Records of running a scenario. An Execution points to a scenario. Each ExecutionStep stores one
 * step's status, start and end times and an optional print within that execution.
 * ExecutionStepDetails holds text for a single execution step.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AlmeRia.Domain.Entities
{
    public class Execution
    {
        public int Id { get; set; }
        public int ScenarioId { get; set; }
        public bool IsCurrentExecution { get; set; }
        public DateTime ExecutionDate { get; set; }

        /// <summary>
        /// The database mapping excludes this property, so it is never loaded or saved and has to
        /// be filled in code.
        /// </summary>
        [NotMapped]
        public ExecutionStepStatus ExecutionStatus { get; set; }
    }

    public class ExecutionStep
    {
        public int Id { get; set; }
        public int StepId { get; set; }
        public int ExecutionId { get; set; }

        /// <summary>
        /// The status is stored as its integer code in the ExecutionStepStatusId column.
        /// </summary>
        [Column("ExecutionStepStatusId")]
        public ExecutionStepStatus ExecutionStepStatus { get; set; }
        public int? PrintId { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }

    public class ExecutionStepDetails
    {
        public int Id { get; set; }
        public int ExecutionStepId { get; set; }
        public string Description { get; set; }
    }
}
