namespace AlmeRia.Domain.Entities
{
    /// <summary>
    /// A folder of the repository tree; root folders are flagged IsRoot and have ParentId 0.
    /// </summary>
    public class Folder
    {
        public int Id { get; set; }
        public int ParentId { get; set; }
        public string Name { get; set; }
        public bool IsRoot { get; set; }
    }
}
