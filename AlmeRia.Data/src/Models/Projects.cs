namespace AlmeRia.Data.Models;

/// <summary>
/// A named project with its position and its own connections.
/// </summary>
public class Projects
{
    public string NameProject { get; set; }
    public int IndexProject { get; set; }

    
    // Projeto possuirá lista de bancos de dados específicos (SQL Server, SQLite).
    public Connections Connections { get; set; }
}
