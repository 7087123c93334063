/*
 * Wraps the JIRA integration settings under a single configuration node.
 */
namespace AlmeRia.Data.Models;

public class Integrations
{
    public JIRA JIRA { get; set; }
}
