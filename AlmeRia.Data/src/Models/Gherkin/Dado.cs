/*
 * ExtentReports Gherkin keyword model whose ToString returns the fixed label "Dado".
 */
using AventStack.ExtentReports.Gherkin.Model;

namespace AlmeRia.Data.Models.Gherkin;

[Serializable]
public class Dado : IGherkinFormatterModel
{
    public static string GherkinName { get; } = "Dado";

    public override string ToString()
    {
        return GherkinName;
    }
}
