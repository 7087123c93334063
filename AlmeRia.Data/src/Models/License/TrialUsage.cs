namespace AlmeRia.Data.Models.License;

/// <summary>
/// Trial state for one machine; MaxScenarios defaults to 5 when not stored.
/// </summary>
public class TrialUsage
{
    public string? MachineId { get; set; }
    public DateTime CreatedAt { get; set; }
    public int ScenariosCreated { get; set; }
    public int MaxScenarios { get; set; } = 5; // Valor padrão
    // Armazena quando o arquivo foi modificado pela última vez
    public DateTime LastModifiedUtc { get; set; }
    /// <summary>
    /// Null until a value is stored.
    /// </summary>
    public string? Hmac { get; set; }
}
