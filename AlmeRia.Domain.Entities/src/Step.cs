/*
 * One step of a scenario, placed by Order and tied to a keyword.
 */
using System;

namespace AlmeRia.Domain.Entities
{
    public class Step
    {
        public int Id { get; set; }
        public int ScenarioId { get; set; }
        public int Order { get; set; }
        public int KeyWordId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Defaults to local time at construction, unlike License.CreatedAt, which uses UTC.
        /// </summary>
        public DateTime CreationDate { get; set; } = DateTime.Now;
    }
}
