/*
 * Converts Folder, Feature and Scenario entities into RepositoryEntity records, tagging each with
 * its type and mapping its container id to ParentId. The generic overload picks one of the three
 * typed overloads by runtime type, which is how folders, features and scenarios nest as parent and
 * child.
 */
using AlmeRia.App.Models;
using AlmeRia.App.Models.Enums;
using AlmeRia.Domain.Entities;

namespace AlmeRia.App.Extensions;

public static class GaltaroClassExtension
{
    /// <summary>
    /// Only Folder, Scenario and Feature are accepted; any other type throws.
    /// </summary>
    public static RepositoryEntity TransformInRepositoryEntity<T>(this T galtaroClass)
    {
        // Matches on the runtime type, so a value declared as object still converts; null matches
        // no case and throws.
        switch (galtaroClass)
        {
            case Folder folder: return folder.TransformInRepositoryEntity();
            case Scenario scenario: return scenario.TransformInRepositoryEntity();
            case Feature feature: return feature.TransformInRepositoryEntity();
        }

        throw new Exception("Class is not valid to transform in RepositoryEntity.");
    }

    public static RepositoryEntity TransformInRepositoryEntity(this Folder folder)
    {
        // Only folders set IsRoot.
        return new RepositoryEntity { Id = folder.Id, ParentId = folder.ParentId, Name = folder.Name, IsRoot = folder.IsRoot, Type = RepositoryEntityTypes.Folder };
    }

    public static RepositoryEntity TransformInRepositoryEntity(this Feature feature)
    {
        // ParentId takes the folder id, so a feature hangs under its folder.
        return new RepositoryEntity { Id = feature.Id, ParentId = feature.FolderId, Name = feature.Name, Description = feature.Description, Type = RepositoryEntityTypes.Feature };
    }

    public static RepositoryEntity TransformInRepositoryEntity(this Scenario scenario)
    {
        // ParentId takes the feature id; unlike features, no Description is copied.
        return new RepositoryEntity { Id = scenario.Id, ParentId = scenario.FeatureId, Name = scenario.Name, Type = RepositoryEntityTypes.Scenario };
    }
}
