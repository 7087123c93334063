/*
 * Declares what callers can do with named repository entities: resolve an entity's type, ask which
 * actions and types apply, build the initial list, read, add, rename or delete entities, list
 * children, and reach features by name or id.
 */
namespace AlmeRia.App.Commands
{
    using System.Collections.Generic;
    using AlmeRia.App.Models.Enums;
    using Feature = Domain.Entities.Feature;
    using RepositoryEntity = Models.RepositoryEntity;

    public interface IRepositoryCommand
    {
        /// <summary>
        /// Both overloads give, for each action, a list of entity types; one starts from a type,
        /// the other from an entity name.
        /// </summary>
        IDictionary<RepositoryEntityActions, IList<RepositoryEntityTypes>> GetEntityOptions(RepositoryEntityTypes repositoryEntityType);

        IDictionary<RepositoryEntityActions, IList<RepositoryEntityTypes>> GetEntityOptions(string entityName);

        RepositoryEntityTypes GetRepositoryEntityTypeByName(string entityName);

        IList<RepositoryEntity> InitializeRepository();

        RepositoryEntity GetEntity(string entityName);

        Feature GetFeature(string entityName);

        IList<RepositoryEntity> GetChildren(string entityName);

        RepositoryEntity AddNewEntity(RepositoryEntityTypes entityType, string description, string parentNodeName, bool isRoot = false);

        void UpdateEntityInformation(string entityName, string name = null, string description = null);

        void DeleteEntity(string entityName);

        List<int> GetFeaturesIdFromEntity(string entityName);

        Feature GetFeatureById(int entityId);
    }
}
