/*
 * Names the three kinds of repository entity: folder, feature, scenario.
 */
namespace AlmeRia.App.Models.Enums
{
    public enum RepositoryEntityTypes
    {
        Folder, Feature, Scenario
    }
}
