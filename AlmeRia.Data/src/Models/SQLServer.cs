/*
 * SQL Server settings; RequirePassword stays true when configuration omits it.
 */
namespace AlmeRia.Data.Models;

public class SQLServer : IDatabaseProperties
{
    public string DatabaseName { get; set; }
    public string ConnectionString { get; set; }

    
    // Default value
    public bool RequirePassword { get; set; } = true;
    
    
}
