/*
 * Holds a database name and a connection string as settable strings.
 */
using System.Security;

namespace AlmeRia.Data.Models;

public interface IDatabaseProperties
{
    string DatabaseName { get; set; }
    string ConnectionString {  get; set; }
}
