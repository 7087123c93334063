namespace AlmeRia.Domain.Entities
{
    /// <summary>
    /// A feature belongs to a folder through FolderId and groups scenarios.
    /// </summary>
    public class Feature
    {
        public int Id { get; set; }
        public int FolderId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
