/*
 * ExtentReports Gherkin keyword model whose ToString returns the fixed label "Cenário".
 */
using AventStack.ExtentReports.Gherkin.Model;

namespace AlmeRia.Data.Models.Gherkin;

[Serializable]
public class Cenario : IGherkinFormatterModel
{
    public static string GherkinName { get; } = "Cenário";

    public override string ToString()
    {
        return GherkinName;
    }
}
