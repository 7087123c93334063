/*
 * The kinds of license; Trial comes first, so it gets the implicit default value 0.
 */
namespace AlmeRia.Domain.Entities
{
    public enum LicenseType
    {
        Trial,
        Regular
    }
}
