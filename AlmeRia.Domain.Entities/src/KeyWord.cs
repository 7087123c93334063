/*
 * A keyword with a description and an active flag; steps refer to it through KeyWordId.
 */
namespace AlmeRia.Domain.Entities
{
   public class KeyWord
    {
        public int Id { get; set; }
         public string Description { get; set; }
        public bool IsActive { get; set; }
    }
}
