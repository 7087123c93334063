/*
 * A machine-bound license with a type, an expiry date and an optional limit on cases.
 */
using System;

namespace AlmeRia.Domain.Entities
{
    public class License
    {
        public string MachineId { get; set; }
        public DateTime ExpirationDate { get; set; }
        public LicenseType Type { get; set; }
        public int? MaxCases { get; set; }
        public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
        public bool IsActive { get; set; }

        /// <summary>
        /// A license is valid only while it is active and the current UTC time is at or before
        /// ExpirationDate.
        /// </summary>
        public bool IsValid => IsActive && DateTime.UtcNow <= ExpirationDate;

    }
}
