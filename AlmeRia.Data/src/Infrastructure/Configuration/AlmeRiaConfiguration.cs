using AlmeRia.Data.Models;
namespace AlmeRia.Data.Infrastructure.Configuration;
public static class AppSettingsInfo
{
    public static AppSettings AppSettings {get; set; }
    public static Projects ProjectSelected {get; set; }

    /// <summary>
    /// Recupera a informação do arquivo AppSettings.json passando como parâmetro o nome que quer ser pesquisado.
    /// </summary>
    /// <param name="toSearch">Informação que quer ser pesquisado.</param>
    /// <returns></returns>
    public static string GetInformationsAppSettingsFile(string toSearch)
    {
        var toRetorn = "";
        var properties = AppSettings.GetType().GetProperties();
        foreach (var prop in properties)
        {
            if(prop.Name == toSearch)
            {
                toRetorn = prop.GetValue(AppSettings)?.ToString() ?? "";
                break;
            }
        }
        return toRetorn;
    }
}
public class AlmeRiaConfiguration : IAlmeRiaConfiguration
{
    public AlmeRiaConfiguration()
    {
    }
    public AppSettings AppSettings { get; set; }
}
