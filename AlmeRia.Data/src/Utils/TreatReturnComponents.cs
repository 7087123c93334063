/*
 * Turns a combo-box index into a database name: 0 reads nameSQLServer, 1 reads nameSQLite, other
 * indexes return empty, missing keys null.
 */
namespace AlmeRia.Data.Utils;

public class TreatReturnComponents
{
    public static string ComboBoxDatabases(int index, Dictionary<string, string> hash)
    {
        string? value = "";
        if (index == 0)
        {
            value = hash.GetValueOrDefault("nameSQLServer");
        }
        else if (index == 1)
        {
            value = hash.GetValueOrDefault("nameSQLite");
        }

        return value;
    }
}
