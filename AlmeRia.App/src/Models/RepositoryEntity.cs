using AlmeRia.App.Models.Enums;

namespace AlmeRia.App.Models
{
    /// <summary>
    /// A folder, feature or scenario as a node of the repository tree. UniqueName, such as
    /// "folder_3", is the node's name and carries its type and id.
    /// </summary>
    public class RepositoryEntity
    {
        public int Id { get; set; }
        public int ParentId { get; set; }
        public string? Name { get; set; }
        public string? Description { get; set; }
        public RepositoryEntityTypes Type { get; set; }
        public bool IsRoot { get; set; }
        public IList<RepositoryEntity> Children { get; set; } = new List<RepositoryEntity>();
        public string UniqueName => $"{Type.ToString().ToLower()}_{Id}";
    }
}
