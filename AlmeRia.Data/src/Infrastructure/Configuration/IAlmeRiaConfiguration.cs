/*
 * Exposes one settable AppSettings object as the configuration contract.
 */
using System.Configuration;
using AlmeRia.Data.Models;

namespace AlmeRia.Data.Infrastructure.Configuration;

public interface IAlmeRiaConfiguration
{
    AppSettings AppSettings { get; set; }
}
