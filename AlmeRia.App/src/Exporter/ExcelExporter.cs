/*
 * Declares an exporter class whose only member is an empty constructor.
 */
namespace AlmeRia.App.Exporter;

public class ExcelExporter
{
    public ExcelExporter()
    {
    }
}
