/*
 * Hands out a DataBaseAccess context through one parameterless method.
 */
using AlmeRia.Data.Infrastructure.DataAccess;

namespace AlmeRia.Data.Infrastructure.Configuration;

public interface IDataBaseAccess
{
    DataBaseAccess Context();
}
