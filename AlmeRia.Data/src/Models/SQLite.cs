/*
 * SQLite name and connection string, without SQLServer's password flag.
 */
namespace AlmeRia.Data.Models;


public class SQLite : IDatabaseProperties
{
    public string DatabaseName { get; set; }
    public string ConnectionString { get; set; }

}
