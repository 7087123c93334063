/*
 * Declares one report operation taking feature ids and two paths, returning a string.
 */
using System.Collections.Generic;

namespace AlmeRia.Data.Application;

public interface IReportApplication
{
    public string Execute(List<int> features, string destinationPath, string printsFolderPath);
}
