/*
 * Pass/fail flag with a message, using lowercase property names.
 */
namespace AlmeRia.Data.Utils;

public class JsonReturnResults
{
    public bool isPassed { get; set; }
    public string message { get; set; }
}
