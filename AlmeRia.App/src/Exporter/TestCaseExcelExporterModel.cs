/*
 * Holds one test-case row: feature, scenario and case text plus optional result and evidence.
 */
namespace AlmeRia.App.Exporter;

public class TestCaseExcelExporterModel
{
    public string Feature { get; set; }
    public string Scenario { get; set; }
    public string TestCase { get; set; }
    public string? Result { get; set; }
    public string? Evidence { get; set; }
}
