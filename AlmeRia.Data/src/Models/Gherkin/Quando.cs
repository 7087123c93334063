/*
 * ExtentReports Gherkin keyword model whose ToString returns the fixed label "Quando".
 */
using AventStack.ExtentReports.Gherkin.Model;

namespace AlmeRia.Data.Models.Gherkin;

[Serializable]
public class Quando : IGherkinFormatterModel
{
    public static string GherkinName { get; } = "Quando";

    public override string ToString()
    {
        return GherkinName;
    }
}
