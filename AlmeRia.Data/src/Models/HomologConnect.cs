/*
 * Groups one environment's SQL Server, SQLite and integration settings together.
 */
namespace AlmeRia.Data.Models;

public class HomologConnect
{
    public SQLServer SQLServer { get; set; }
    public SQLite SQLite { get; set; }
    public Integrations Integrations { get; set; }
}
