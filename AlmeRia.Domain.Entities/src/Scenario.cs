/*
 * A named scenario belonging to a feature through FeatureId; steps and executions refer back to it
 * by ScenarioId.
 */
using System;

namespace AlmeRia.Domain.Entities
{
    public class Scenario
    {
        public int Id { get; set; }
        public int FeatureId { get; set; }
        public string Name { get; set; }
        public DateTime CreationDate { get; set; }
    }
}
