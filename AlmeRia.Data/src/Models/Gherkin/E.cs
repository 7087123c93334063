/*
 * ExtentReports Gherkin keyword model whose ToString returns the fixed label "E".
 */
using AventStack.ExtentReports.Gherkin.Model;

namespace AlmeRia.Data.Models.Gherkin;

[Serializable]
public class E : IGherkinFormatterModel
{
    public static string GherkinName { get; } = "E";

    public override string ToString()
    {
        return GherkinName;
    }
}
