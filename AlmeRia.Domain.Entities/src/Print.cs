/*
 * Base64-encoded content with the time it was generated; execution steps refer to it through the
 * optional PrintId.
 */
using System;

namespace AlmeRia.Domain.Entities
{
   public class Print
    {
        public int Id { get; set; }
        public DateTime GeneratedAt { get; set; }
        public string Base64 { get; set; }
    }
}
