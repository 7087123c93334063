/*
 * Names the kinds of action taken on a repository entity.
 */
namespace AlmeRia.App.Models.Enums
{
    public enum RepositoryEntityActions
    {
        Add, Remove, Change, Move, None, GenerateEvidence, GenerateGherkin
    }
}
