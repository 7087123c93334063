using AlmeRia.App.Models;
using AlmeRia.Domain.Entities;

namespace AlmeRia.App.Extensions;

public static class GaltaroClassExtension
{
    /// <summary>
    /// Only Folder, Scenario and Feature are accepted; any other type throws.
    /// </summary>
    public static RepositoryEntity TransformInRepositoryEntity<T>(this T galtaroClass)
    {
        switch (galtaroClass)
        {
            case Folder folder: return folder.TransformInRepositoryEntity();
            case Scenario scenario: return scenario.TransformInRepositoryEntity();
            case Feature feature: return feature.TransformInRepositoryEntity();
        }

        throw new Exception("Class is not valid to transform in RepositoryEntity.");
    }
}
