/*
 * ExtentReports Gherkin keyword model; ToString returns "Entao", written without an accent.
 */
using AventStack.ExtentReports.Gherkin.Model;

namespace AlmeRia.Data.Models.Gherkin;

[Serializable]
public class Entao : IGherkinFormatterModel
{
    public static string GherkinName { get; } = "Entao";

    public override string ToString()
    {
        return GherkinName;
    }
}
