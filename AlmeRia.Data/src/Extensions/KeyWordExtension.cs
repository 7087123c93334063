/*
 * Maps a stored KeyWord to the two values the ExtentReports Gherkin API needs: the keyword text
 * for a report node and the node model type. Ids 1 to 4 are fixed Portuguese keywords (Given, And,
 * When, Then), and any other id falls back to its description or to Given.
 */
using AventStack.ExtentReports.Gherkin;
using AventStack.ExtentReports.Gherkin.Model;

using AlmeRia.Domain.Entities;

namespace AlmeRia.Data.Extensions
{
    public static class KeyWordExtension
    {
        public static GherkinKeyword TranformInReportKeyWord(this KeyWord keyWord)
        {
            switch (keyWord.Id)
            {
                case 1:
                    return new GherkinKeyword("Dado ");
                case 2:
                    return new GherkinKeyword("E");
                case 3:
                    return new GherkinKeyword("Quando ");
                case 4:
                    return new GherkinKeyword("Então ");
                // Any other id passes its description plus a trailing space to GherkinKeyword. If
                // the constructor rejects that text, the failure is rethrown with the keyword
                // named.
                default:
                    try
                    {
                        return new GherkinKeyword(keyWord.Description + " ");
                    }
                    catch (Exception)
                    {
                        throw new Exception("KeyWord " + keyWord.Description + " is not mapped to transform in IGherkinFormatterModel");
                    }
            }
        }

        public static Type TranformInFormatterModel(this KeyWord keyWord)
        {
            switch (keyWord.Id)
            {
                case 1:
                    return typeof(Given);
                case 2:
                    return typeof(And);
                case 3:
                    return typeof(When);
                case 4:
                    return typeof(Then);
                // Unmapped ids become Given, so an id 5 keyword gets its own text from
                // TranformInReportKeyWord but a Given node type.
                default:
                    try
                    {
                        return typeof(Given);
                    }
                    catch (Exception)
                    {
                        throw new Exception("KeyWord " + keyWord.Description + " is not mapped to transform in IGherkinFormatterModel");
                    }
            }
        }
    }
}
