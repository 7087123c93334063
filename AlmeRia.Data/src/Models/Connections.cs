/*
 * Holds a project's connection settings under its single Homolog entry.
 */
namespace AlmeRia.Data.Models;

public class Connections
{
    public HomologConnect Homolog { get; set; }
}
