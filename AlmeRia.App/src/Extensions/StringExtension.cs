namespace AlmeRia.App.Extensions;

public static class StringExtension
{
    /// <summary>
    /// Expects names like "prefix_123"; the second underscore-separated part must parse as an int.
    /// A name with no underscore makes ElementAt throw.
    /// </summary>
    public static int GetEntityId(this string nodeName)
    {
        int id = 0;

        if (!int.TryParse(nodeName.Split('_').ElementAt(1), out id))
        {
            throw new Exception($"Node name '{nodeName}' is not in correct format");
        }

        return id;
    }

    /// <summary>
    /// Returns the text between the first strStart and the next strEnd after it, or an empty string
    /// when either marker is absent or no strEnd follows the strStart.
    /// </summary>
    public static string GetBetween(this string strSource, string strStart, string strEnd)
    {
        var Start = 0;
        var End = 0;

        if (strSource.Contains(strStart) && strSource.Contains(strEnd))
        {
            Start = strSource.IndexOf(strStart, 0) + strStart.Length;
            End = strSource.IndexOf(strEnd, Start);
            if (End >= 0)
                return strSource.Substring(Start, End - Start);
        }

        return "";
    }
}
